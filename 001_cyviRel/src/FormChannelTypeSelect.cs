/*
 * Shows a modal dialog where the user picks a device type and a type for each of up to four logger
 * channels, and writes the choices into three header objects passed in by the caller. The
 * constructor fills the device list first; its selection handler at once rewrites the product code
 * and controller fields of the generic and controller headers. It then builds one combo row per
 * channel from the channel types stored in the logger header. On OK the rows are read back and the
 * channel list is cut at the first row without a valid type. The logger header then gets
 * SetDefaultHeader, UpdateDefaultHeaderChannelCount and the chosen types.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace cyviRel
{
    public class FormChannelTypeSelect : Form
    {
        /// <summary>
        /// Handles returned by CreateListComboSubItem, one per channel row. The OK handler uses
        /// them to read each row's selection back.
        /// </summary>
        private long[] cellChannelTypeCombo;
        /// <summary>
        /// Number of channel rows shown. The OK handler lowers it to the count of leading channels
        /// that have a valid type.
        /// </summary>
        private Int32 channelCount;
        /// <summary>
        /// Header objects shared with the caller. The device handler and the OK handler write into
        /// them directly.
        /// </summary>
        private tormeTro.TormeTro defaultGenericHeader;
        private valbeLia.ValbeLia defaultLoggerHeader;
        private evtaTia.EvtaTia defaultControllerHeader;

        private System.ComponentModel.IContainer components = null;
        private CodeVendor.Controls.Grouper ChannelTypesHeader;
        private System.Windows.Forms.Button channelTypesOKButton;
        private CodeVendor.Controls.Grouper channelTypesFooterGrouper;
        private System.Windows.Forms.Button channelTypesCancelButton;
        private CustomListView.ListViewEx channelTypesListViewEx;
        private System.Windows.Forms.Label devicePromptLabel;
        private System.Windows.Forms.ComboBox deviceComboBox;

        public FormChannelTypeSelect(ref tormeTro.TormeTro genericHeader,
                                     ref valbeLia.ValbeLia header,
                                     ref evtaTia.EvtaTia controllerHeader)
        {
            // Must run first: it creates the controls and wires
            // deviceComboBox_SelectedIndexChanged, which InitialiseLoggerTypeCombo below relies
            // on.
            InitializeComponent();

            // The headers must be stored before InitialiseLoggerTypeCombo, because the selection
            // it makes raises a handler that writes to them.
            this.defaultGenericHeader = genericHeader;
            this.defaultLoggerHeader = header;
            this.defaultControllerHeader = controllerHeader;

            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
            this.Text = WordFiles.Words.GetText(66);

            ChannelTypesHeader.GroupTextBoxTitle = WordFiles.Words.GetText(624);//"Channel Types";
            ChannelTypesHeader.GroupTextDescriptionBoxTitle = WordFiles.Words.GetText(625);//"Select/Confirm the channel types for the logger being configured";

            channelTypesOKButton.Text = WordFiles.Words.GetTextPrompt(90);//"OK";
            channelTypesCancelButton.Text = WordFiles.Words.GetTextPrompt(91);//"Cancel";
            devicePromptLabel.Text = WordFiles.Words.GetTextPrompt(627);//"Device:";

            InitialiseLoggerTypeCombo();

            channelTypesListViewEx.Items.Clear();
            channelTypesListViewEx.Groups.Clear();
            channelTypesListViewEx.Columns.Clear();

            channelTypesListViewEx.GridLines = false;

            channelTypesListViewEx.Columns.Add(WordFiles.Words.GetText(626), 200, HorizontalAlignment.Left);
            channelTypesListViewEx.Columns.Add(WordFiles.Words.GetText(627), 150, HorizontalAlignment.Left);

            // Must not exceed 4, because CreateChannelTypesList allocates cellChannelTypeCombo
            // with exactly four entries.
            this.channelCount = 4;
            CreateChannelTypesList();

        }

        /// <summary>
        /// Adds one list row per channel, each with a combo preset from the channel type stored in
        /// the logger header. The selectable values 1, 2 and 3 stand for voltage, current and
        /// thermocouple, matching the switch in the OK handler. Value 0 is only offered on rows
        /// after the first, so the first channel can never be left without a type.
        /// </summary>
        private void CreateChannelTypesList()
        {
            int i;

            string[] channelTypeComboString = {
                                                    WordFiles.Words.GetText(115),
                                                    WordFiles.Words.GetText(116),
                                                    WordFiles.Words.GetText(117)
                                              };

            int[] channelComboTypeValues = { 2, 1, 3 };

            string[] storedChannelTypeComboString = {
                                                    WordFiles.Words.GetText(623),
                                                    WordFiles.Words.GetText(115),
                                                    WordFiles.Words.GetText(116),
                                                    WordFiles.Words.GetText(117)
                                              };

            int[] storedChannelComboTypeValues = { 0, 2, 1, 3 };

            // Allocated anew on each call, so the handles always belong to the rows built here.
            cellChannelTypeCombo = new long[4];

            for (i = 0; i < this.channelCount; i++)
            {
                int channelTypeVal = 0;
                UInt16 checkChannelType = 0;

                // A channel missing from the stored header reads as type 0, which maps to value 0
                // below.
                if(defaultLoggerHeader.loggerChannelHeaders.Length > i )
                {
                    checkChannelType = defaultLoggerHeader.loggerChannelHeaders[i].channelType;
                }

                // An untyped first channel defaults to voltage, because its combo has no value 0
                // entry. For example, a header with no channels shows channel 1 as voltage and
                // channels 2 to 4 on the 623 entry.
                if(i == 0 && checkChannelType == 0)
                {
                    checkChannelType = belroRenDefinitions.CommonDefinitions.CHANNEL_BASE_VOLTAGE;
                }

                // Converts the stored channel type to the combo value. Unsupported and unknown
                // types both give 0.
                switch (checkChannelType)
                {
                    case(belroRenDefinitions.CommonDefinitions.CHANNEL_BASE_CURRENT):
                        {
                            channelTypeVal = 2;
                            break;
                        }
                    case (belroRenDefinitions.CommonDefinitions.CHANNEL_BASE_THERMOCOUPLE):
                        {
                            channelTypeVal = 3;
                            break;
                        }
                    case (belroRenDefinitions.CommonDefinitions.CHANNEL_BASE_VOLTAGE):
                        {
                            channelTypeVal = 1;
                            break;
                        }
                    case (belroRenDefinitions.CommonDefinitions.CHANNEL_BASE_UNSUPPORTED):
                    default:
                        {
                            channelTypeVal = 0;
                            break;
                        }
                }

                if(i == 0)
                { 
                    // Row label built from text 83 and the 1-based channel number.
                    ListViewItem item = this.channelTypesListViewEx.CreateListItem(WordFiles.Words.GetTextDPrompt(83, i + 1));

                    cellChannelTypeCombo[i] = this.channelTypesListViewEx.CreateListComboSubItem(ref item, channelTypeComboString,
                                                                                                channelComboTypeValues, channelTypeVal, 1, "");
                }
                else
                {
                    ListViewItem item = this.channelTypesListViewEx.CreateListItem(WordFiles.Words.GetTextDPrompt(83, i + 1));

                    cellChannelTypeCombo[i] = this.channelTypesListViewEx.CreateListComboSubItem(ref item, storedChannelTypeComboString,
                                                                                                storedChannelComboTypeValues, channelTypeVal, 1, "");
                }
            }

            
        }

        /// <summary>
        /// Only closes. Any device selection made in the combo has already been written into the
        /// headers, and nothing here restores it.
        /// </summary>
        private void channelTypesCancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Validates the rows, then rebuilds the logger header from them. If the first row has no
        /// valid type, channelCount becomes 0 and the dialog stays open with no result set,
        /// although SetDefaultHeader has already run.
        /// </summary>
        private void channelTypesOKButton_Click(object sender, EventArgs e)
        {
            string comboString;
            Int32 comboIndex;

            this.defaultLoggerHeader.SetDefaultHeader();

            //go through each channel type, check whether is a valid channel type
            for(Int32 chanLoop = 0; chanLoop < channelCount; chanLoop++)
            {
                channelTypesListViewEx.GetCellComboText(cellChannelTypeCombo[chanLoop], out comboString, out comboIndex);
                
                // Stops at the first row with no valid type and keeps only the rows before it. For
                // example, rows voltage, current, 0 and thermocouple give channelCount 2, so the
                // fourth row is dropped even though it is valid.
                if(comboIndex <= 0 || comboIndex > 3)
                {
                    channelCount = chanLoop;
                    break;
                }
            }

            if(channelCount > 0)
            {
                // Runs before the writes below, which index loggerChannelHeaders from 0 to
                // channelCount - 1.
                this.defaultLoggerHeader.UpdateDefaultHeaderChannelCount(channelCount);

                for(Int32 chanLoop = 0; chanLoop < channelCount; chanLoop++)
                {
                    channelTypesListViewEx.GetCellComboText(cellChannelTypeCombo[chanLoop], out comboString, out comboIndex);
                    // Same number-to-type mapping as the switch in CreateChannelTypesList, applied
                    // in reverse.
                    switch (comboIndex)
                    {
                        case (2):
                            {
                                this.defaultLoggerHeader.loggerChannelHeaders[chanLoop].channelType = belroRenDefinitions.CommonDefinitions.CHANNEL_BASE_CURRENT;
                                break;
                            }
                        case(3):
                            {
                                this.defaultLoggerHeader.loggerChannelHeaders[chanLoop].channelType = belroRenDefinitions.CommonDefinitions.CHANNEL_BASE_THERMOCOUPLE;
                                break;
                            }
                        case (1):
                            {
                                this.defaultLoggerHeader.loggerChannelHeaders[chanLoop].channelType = belroRenDefinitions.CommonDefinitions.CHANNEL_BASE_VOLTAGE;
                                break;
                            }
                        case (0):
                        default:
                            {
                                this.defaultLoggerHeader.loggerChannelHeaders[chanLoop].channelType = belroRenDefinitions.CommonDefinitions.CHANNEL_BASE_UNSUPPORTED;
                                break;
                            }
                    }

                }

                // Only the IXSAZA_EHD product gets the default transient file. The product code
                // here is the one left by the device selection.
                if(defaultGenericHeader.genericHeader.productCode == belroRenDefinitions.CommonDefinitions.GCRPRODUCTCODE_IXSAZA_EHD)
                {
                    this.defaultLoggerHeader.SetDefaultTransientFile();
                }

                this.DialogResult = DialogResult.OK;
                this.Close();
            }

        }

        private void FormChannelTypeSelect_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Fills the device list and selects the entry that matches the generic header's current
        /// state. Items.Clear leaves no selection, so each SelectedIndex assignment here changes
        /// the index and raises deviceComboBox_SelectedIndexChanged, which rewrites the header
        /// again.
        /// </summary>
        private void InitialiseLoggerTypeCombo()
        {
            deviceComboBox.Items.Clear();

            string[] deviceTypeComboString = {
                                                    WordFiles.Words.GetText(646),
                                                    WordFiles.Words.GetText(647),
                                                    WordFiles.Words.GetText(648),
                                                    WordFiles.Words.GetText(649),
                                              };

            for(Int32 compIndex = 0; compIndex < deviceTypeComboString.Length; compIndex++)
            {
                deviceComboBox.Items.Add(deviceTypeComboString[compIndex]);
            }

            // For a controller, the product code is first set to the controller code. It stays
            // that way only if controlHeaderType matches none of the cases below, in which case no
            // device entry is selected.
            if(defaultGenericHeader.IsController())
            {
                defaultGenericHeader.genericHeader.productCode = (byte)belroRenDefinitions.CommonDefinitions.GCRPRODUCTCODE_CONTROLLER;

                switch (defaultGenericHeader.genericHeader.controlHeaderType)
                {
                    case (belroRenDefinitions.CommonDefinitions.FP_W_CONTROLLER1):
                    case (belroRenDefinitions.CommonDefinitions.FP_W_CONTROLLER2):
                    case (belroRenDefinitions.CommonDefinitions.FP_W_CONTROLLER3):
                        {
                            // The handler for entry 2 sets controlHeaderType to FP_W_CONTROLLER3
                            // and the controller type to FPTYPE_W_CONTROLLER3. A header that
                            // started as FP_W_CONTROLLER1 or FP_W_CONTROLLER2 therefore ends up as
                            // controller 3.
                            deviceComboBox.SelectedIndex = 2;
                            defaultGenericHeader.genericHeader.productCode = belroRenDefinitions.CommonDefinitions.GCRPRODUCTCODE_FIELDPOINT_LOGGER;
                            break;
                        }
                    case (belroRenDefinitions.CommonDefinitions.FP_W_CONTROLLER4):
                        {
                            deviceComboBox.SelectedIndex = 3;
                            defaultGenericHeader.genericHeader.productCode = belroRenDefinitions.CommonDefinitions.GCRPRODUCTCODE_FIELDPOINT_LOGGER;
                            break;
                        }
                }
            }
            else
            {
                if(defaultGenericHeader.genericHeader.productCode == belroRenDefinitions.CommonDefinitions.GCRPRODUCTCODE_IXSAZA_EHD)
                {
                    // Selecting entry 1 raises the handler, which keeps the IXSAZA_EHD code and
                    // sets the logger header type.
                    deviceComboBox.SelectedIndex = 1;
                }
                else
                {
                    // Any product code other than IXSAZA_EHD is treated as a field point logger.
                    // Entry 0's handler also resets controlHeaderType to the logger type.
                    deviceComboBox.SelectedIndex = 0;

                    // Repeats the product code already set by the entry 0 handler.
                    defaultGenericHeader.genericHeader.productCode = belroRenDefinitions.CommonDefinitions.GCRPRODUCTCODE_FIELDPOINT_LOGGER;
                }
            }
        }

        /// <summary>
        /// Applies a device choice to the shared headers as soon as it is selected, not when OK is
        /// pressed. Entries 0 and 1 leave the controller header untouched. Entries 2 and 3 also set
        /// its controller type. An index outside 0 to 3 changes nothing.
        /// </summary>
        private void deviceComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (deviceComboBox.SelectedIndex)
            {
                case(0):
                {
                    defaultGenericHeader.genericHeader.productCode = belroRenDefinitions.CommonDefinitions.GCRPRODUCTCODE_FIELDPOINT_LOGGER;
                    defaultGenericHeader.genericHeader.controlHeaderType = belroRenDefinitions.CommonDefinitions.CTRLR_HDR_TYPE_LOGGER;
                    break;
                }
                case (1):
                {
                    defaultGenericHeader.genericHeader.productCode = belroRenDefinitions.CommonDefinitions.GCRPRODUCTCODE_IXSAZA_EHD;
                    defaultGenericHeader.genericHeader.controlHeaderType = belroRenDefinitions.CommonDefinitions.CTRLR_HDR_TYPE_LOGGER;
                    break;
                }
                case (2):
                {
                    defaultGenericHeader.genericHeader.productCode = belroRenDefinitions.CommonDefinitions.GCRPRODUCTCODE_FIELDPOINT_LOGGER;
                    defaultGenericHeader.genericHeader.controlHeaderType = belroRenDefinitions.CommonDefinitions.FP_W_CONTROLLER3;
                    defaultControllerHeader.controllerHeader.controllerType = belroRenDefinitions.CommonDefinitions.FPTYPE_W_CONTROLLER3;
                    break;
                }
                case(3):
                {
                    defaultGenericHeader.genericHeader.productCode = belroRenDefinitions.CommonDefinitions.GCRPRODUCTCODE_FIELDPOINT_LOGGER;
                    defaultGenericHeader.genericHeader.controlHeaderType = belroRenDefinitions.CommonDefinitions.FP_W_CONTROLLER4;
                    defaultControllerHeader.controllerHeader.controllerType = belroRenDefinitions.CommonDefinitions.FPTYPE_W_CONTROLLER4;

                    break;
                }

            }
        }

        /// <summary>
        /// Disposes the designer component container, if one was created, before the base form
        /// cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The angle-bracketed texts are placeholders that the constructor
        /// replaces with localised strings. This method also wires the Click, SelectedIndexChanged
        /// and Load handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.devicePromptLabel = new System.Windows.Forms.Label();
            this.deviceComboBox = new System.Windows.Forms.ComboBox();
            this.channelTypesListViewEx = new CustomListView.ListViewEx();
            this.channelTypesFooterGrouper = new CodeVendor.Controls.Grouper();
            this.channelTypesCancelButton = new System.Windows.Forms.Button();
            this.channelTypesOKButton = new System.Windows.Forms.Button();
            this.ChannelTypesHeader = new CodeVendor.Controls.Grouper();
            this.channelTypesFooterGrouper.SuspendLayout();
            this.SuspendLayout();
            // 
            // devicePromptLabel
            // 
            this.devicePromptLabel.AutoSize = true;
            this.devicePromptLabel.Location = new System.Drawing.Point(15, 74);
            this.devicePromptLabel.Name = "devicePromptLabel";
            this.devicePromptLabel.Size = new System.Drawing.Size(56, 13);
            this.devicePromptLabel.TabIndex = 4;
            this.devicePromptLabel.Text = "<Device:>";
            // 
            // deviceComboBox
            // 
            this.deviceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.deviceComboBox.FormattingEnabled = true;
            this.deviceComboBox.Location = new System.Drawing.Point(110, 70);
            this.deviceComboBox.Name = "deviceComboBox";
            this.deviceComboBox.Size = new System.Drawing.Size(195, 21);
            this.deviceComboBox.TabIndex = 5;
            this.deviceComboBox.SelectedIndexChanged += new System.EventHandler(this.deviceComboBox_SelectedIndexChanged);
            // 
            // channelTypesListViewEx
            // 
            this.channelTypesListViewEx.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F);
            this.channelTypesListViewEx.HideSelection = false;
            this.channelTypesListViewEx.Location = new System.Drawing.Point(10, 105);
            this.channelTypesListViewEx.Name = "channelTypesListViewEx";
            this.channelTypesListViewEx.OwnerDraw = true;
            this.channelTypesListViewEx.Size = new System.Drawing.Size(380, 135);
            this.channelTypesListViewEx.TabIndex = 3;
            this.channelTypesListViewEx.UseCompatibleStateImageBehavior = false;
            this.channelTypesListViewEx.View = System.Windows.Forms.View.Details;
            // 
            // channelTypesFooterGrouper
            // 
            this.channelTypesFooterGrouper.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.channelTypesFooterGrouper.BackgroundGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.channelTypesFooterGrouper.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Vertical;
            this.channelTypesFooterGrouper.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(223)))), ((int)(((byte)(223)))));
            this.channelTypesFooterGrouper.BorderThickness = 1F;
            this.channelTypesFooterGrouper.Controls.Add(this.channelTypesCancelButton);
            this.channelTypesFooterGrouper.Controls.Add(this.channelTypesOKButton);
            this.channelTypesFooterGrouper.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.channelTypesFooterGrouper.ForeColor = System.Drawing.Color.White;
            this.channelTypesFooterGrouper.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
            this.channelTypesFooterGrouper.GroupTextBoxColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.channelTypesFooterGrouper.GroupTextBoxFullWidth = true;
            this.channelTypesFooterGrouper.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(72)))), ((int)(((byte)(117)))));
            this.channelTypesFooterGrouper.GroupTextBoxHeightOffset = 0;
            this.channelTypesFooterGrouper.GroupTextBoxIcon = null;
            this.channelTypesFooterGrouper.GroupTextBoxImage = null;
            this.channelTypesFooterGrouper.GroupTextBoxPaint = true;
            this.channelTypesFooterGrouper.GroupTextBoxTextColor = System.Drawing.Color.White;
            this.channelTypesFooterGrouper.GroupTextBoxTitle = "";
            this.channelTypesFooterGrouper.GroupTextDescriptionBoxTitle = "";
            this.channelTypesFooterGrouper.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.Footer;
            this.channelTypesFooterGrouper.Location = new System.Drawing.Point(0, 249);
            this.channelTypesFooterGrouper.Name = "channelTypesFooterGrouper";
            this.channelTypesFooterGrouper.Padding = new System.Windows.Forms.Padding(20);
            this.channelTypesFooterGrouper.RoundBottomLeftCorner = false;
            this.channelTypesFooterGrouper.RoundBottomRightCorner = false;
            this.channelTypesFooterGrouper.RoundCorners = 10;
            this.channelTypesFooterGrouper.RoundTopLeftCorner = false;
            this.channelTypesFooterGrouper.RoundTopRightCorner = false;
            this.channelTypesFooterGrouper.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(78)))), ((int)(((byte)(118)))));
            this.channelTypesFooterGrouper.ShadowControl = false;
            this.channelTypesFooterGrouper.ShadowThickness = 2;
            this.channelTypesFooterGrouper.Size = new System.Drawing.Size(401, 35);
            this.channelTypesFooterGrouper.TabIndex = 2;
            // 
            // channelTypesCancelButton
            // 
            this.channelTypesCancelButton.ForeColor = System.Drawing.SystemColors.WindowText;
            this.channelTypesCancelButton.Location = new System.Drawing.Point(315, 5);
            this.channelTypesCancelButton.Name = "channelTypesCancelButton";
            this.channelTypesCancelButton.Size = new System.Drawing.Size(75, 23);
            this.channelTypesCancelButton.TabIndex = 1;
            this.channelTypesCancelButton.Text = "<Cancel>";
            this.channelTypesCancelButton.UseVisualStyleBackColor = true;
            this.channelTypesCancelButton.Click += new System.EventHandler(this.channelTypesCancelButton_Click);
            // 
            // channelTypesOKButton
            // 
            this.channelTypesOKButton.ForeColor = System.Drawing.SystemColors.WindowText;
            this.channelTypesOKButton.Location = new System.Drawing.Point(235, 5);
            this.channelTypesOKButton.Name = "channelTypesOKButton";
            this.channelTypesOKButton.Size = new System.Drawing.Size(75, 23);
            this.channelTypesOKButton.TabIndex = 0;
            this.channelTypesOKButton.Text = "<OK>";
            this.channelTypesOKButton.UseVisualStyleBackColor = true;
            this.channelTypesOKButton.Click += new System.EventHandler(this.channelTypesOKButton_Click);
            // 
            // ChannelTypesHeader
            // 
            this.ChannelTypesHeader.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
            this.ChannelTypesHeader.BackgroundGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(166)))), ((int)(((byte)(191)))));
            this.ChannelTypesHeader.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
            this.ChannelTypesHeader.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
            this.ChannelTypesHeader.BorderThickness = 1F;
            this.ChannelTypesHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.ChannelTypesHeader.ForeColor = System.Drawing.Color.White;
            this.ChannelTypesHeader.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
            this.ChannelTypesHeader.GroupTextBoxColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
            this.ChannelTypesHeader.GroupTextBoxFullWidth = true;
            this.ChannelTypesHeader.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(108)))), ((int)(((byte)(143)))));
            this.ChannelTypesHeader.GroupTextBoxHeightOffset = 0;
            this.ChannelTypesHeader.GroupTextBoxIcon = null;
            this.ChannelTypesHeader.GroupTextBoxImage = null;
            this.ChannelTypesHeader.GroupTextBoxPaint = true;
            this.ChannelTypesHeader.GroupTextBoxTextColor = System.Drawing.Color.White;
            this.ChannelTypesHeader.GroupTextBoxTitle = "<Channel Types>";
            this.ChannelTypesHeader.GroupTextDescriptionBoxTitle = "<Select/Confirm the channel types for the logger being configured>";
            this.ChannelTypesHeader.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.Header;
            this.ChannelTypesHeader.Location = new System.Drawing.Point(0, 0);
            this.ChannelTypesHeader.Name = "ChannelTypesHeader";
            this.ChannelTypesHeader.Padding = new System.Windows.Forms.Padding(20);
            this.ChannelTypesHeader.RoundBottomLeftCorner = true;
            this.ChannelTypesHeader.RoundBottomRightCorner = true;
            this.ChannelTypesHeader.RoundCorners = 10;
            this.ChannelTypesHeader.RoundTopLeftCorner = false;
            this.ChannelTypesHeader.RoundTopRightCorner = false;
            this.ChannelTypesHeader.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(161)))), ((int)(((byte)(171)))), ((int)(((byte)(181)))));
            this.ChannelTypesHeader.ShadowControl = true;
            this.ChannelTypesHeader.ShadowThickness = 2;
            this.ChannelTypesHeader.Size = new System.Drawing.Size(401, 55);
            this.ChannelTypesHeader.TabIndex = 1;
            // 
            // FormChannelTypeSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(401, 284);
            this.ControlBox = false;
            this.Controls.Add(this.deviceComboBox);
            this.Controls.Add(this.devicePromptLabel);
            this.Controls.Add(this.channelTypesListViewEx);
            this.Controls.Add(this.channelTypesFooterGrouper);
            this.Controls.Add(this.ChannelTypesHeader);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormChannelTypeSelect";
            this.Text = "FormChannelTypeSelect";
            this.Load += new System.EventHandler(this.FormChannelTypeSelect_Load);
            this.channelTypesFooterGrouper.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
