/*
 * Shows a dialog that starts or aborts one logger communication session and reports its progress.
 * The constructor treats the command as an upload or a download and creates a FormLoggerComms
 * bound to this form. That object calls back into the public progress and text methods, and it
 * closes the form with OK or Cancel when the session ends. On load the form offers a single direct
 * connection entry. One button starts the session and then becomes the abort button. When the
 * configuration says comms are always direct, the session starts on load without a click.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CodeVendor.Controls;
// ReSharper disable LocalizableElement
namespace formcomms
{
    /// <summary>
    /// Inherits from Form
    /// </summary>
    public class FormComms : Form
    {
        /// <summary>
        /// Comms
        /// </summary>
        public FormLoggerComms Comms;

        /// <summary>
        /// Whether is download or upload
        /// </summary>
        private bool isDownload;

        /// <summary>
        /// Whether comms have started
        /// </summary>
        private bool commsStarted;

        #region Form Specific
        /// <summary>
        /// index of direct connection
        /// </summary>
        private int connectionIndexDirect;

        /// <summary>
        /// flag for only allowing connection selection
        /// </summary>
        private bool connectionSelectionOnly;
        #endregion

        #region commsFormHeader
        /// <summary>
        /// Function is : commsFormHeader
        /// </summary>
        private Grouper commsFormHeader;
        #endregion

        #region grouper2
        /// <summary>
        /// Function is : grouper2
        /// </summary>
        private Grouper grouper2;
        #endregion

        #region commsAbortButton
        /// <summary>
        /// Function is : commsAbortButton
        /// </summary>
        private Button commsAbortButton;
        #endregion

        #region commsGroup
        /// <summary>
        /// Function is : commsGroup
        /// </summary>
        private Grouper commsGroup;
        #endregion

        #region progressBarEx1
        /// <summary>
        /// Function is : progressBarEx1
        /// </summary>
        private CustomProgressBar.ProgressBarEx progressBarEx1;
        #endregion

        #region label1
        /// <summary>
        /// Function is : label1
        /// </summary>
        private Label label1;
        #endregion

        #region connection Label
        /// <summary>
        /// Function is : connectionLabel
        /// </summary>
        private Label connectionLabel;
        #endregion

        #region connectionComboBox
        /// <summary>
        /// Function is : connectionComboBox
        /// </summary>
        private ComboBox connectionComboBox;
        #endregion

        #region telNumberlabel
        /// <summary>
        /// Function is : telNumberlabel
        /// </summary>
        private Label telNumberlabel;
        #endregion

        #region telnumberTextBox
        /// <summary>
        /// Function is : telnumberTextBox
        /// </summary>
        private TextBox telnumberTextBox;
        #endregion
        /// <summary>
        /// Constructor for FormComms
        /// </summary>
        /// <param name="command"></param>
        /// <param name="data"></param>
        /// <param name="dataLength"></param>
        public FormComms(loggercomms.CommsStateMachine.commsCommandStruct command, byte[] data, int dataLength)
        {
            //
            // This call is required by the Windows Form Designer.
            //
            InitializeComponent();

            // The dialog stays out of the taskbar and opens centred over its parent form.
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            // The first button click must take the start path, and StartComms must run a session
            // rather than just close the dialog, so both flags start false.
            commsStarted = false;
            // The index stays -1 until FormComms_Load adds the direct entry and stores its real
            // index.
            connectionIndexDirect = -1;
            connectionSelectionOnly = false;
            // Program and WriteRam make the form an upload; every other command value makes it a
            // download. The flag picks the caption and header texts in FormComms_Load and
            // StartComms.
            switch (command.command)
            {
                case loggercomms.CommsStateMachine.commsCommands.Program:
                case loggercomms.CommsStateMachine.commsCommands.WriteRam:
                    isDownload = false;
                    break;
                default:
                    isDownload = true;
                    break;
            }
            // This runs after isDownload is set, and it must come before Load, which reads
            // Comms.Command. FormLoggerComms keeps this form and routes its progress, text and
            // finish callbacks back here.
            Comms = new FormLoggerComms(this, command, data, dataLength);
        }

        ~FormComms()
        {
        }
        #region Private Routines

        /// <summary>
        /// Function is : FormComms_Load
        /// </summary>
        private void FormComms_Load(object sender, EventArgs e)
        {
            #region Tool Specific
            // Minimally initialialsed for time being.
            #region MODEM_EC Specifics
            connectionLabel.Text = WordFiles.Words.GetTextPrompt(416);
            // The connection and telephone controls are hidden, but the code below still fills,
            // selects, enables and disables them.
            connectionLabel.Visible = false;
            connectionComboBox.Visible = false;
            telNumberlabel.Text = WordFiles.Words.GetTextPrompt(498);
            telNumberlabel.Visible = false;
            telnumberTextBox.Visible = false;
            #endregion
            #endregion

            #region End of Specific
            // The caption, the header and label1 use one pair of texts for a download and another
            // for an upload.
            if (isDownload)
            {
                Text = WordFiles.Words.GetText(514);
                commsFormHeader.GroupTextBoxTitle = WordFiles.Words.GetText(514);
                commsFormHeader.GroupTextDescriptionBoxTitle = WordFiles.Words.GetText(515);
                label1.Text = WordFiles.Words.GetText(515);
            }
            else
            {
                Text = WordFiles.Words.GetText(65);
                commsFormHeader.GroupTextBoxTitle = WordFiles.Words.GetText(65);
                commsFormHeader.GroupTextDescriptionBoxTitle = WordFiles.Words.GetText(516);
                label1.Text = WordFiles.Words.GetText(516);
            }
            // The status label, the progress bar and their group stay hidden until StartComms
            // shows them.
            label1.Hide();
            progressBarEx1.Hide();
            commsGroup.Hide();
            // Before comms start this button acts as the start button. OnCommsAbortButtonClick
            // changes its text once the session is running.
            commsAbortButton.Text = WordFiles.Words.GetText(187);
            connectionLabel.Enabled = true;
            connectionComboBox.Enabled = true;
            telNumberlabel.Enabled = true;
            telnumberTextBox.Enabled = true;

            SetCommsTitleText(" ");
            progressBarEx1.Value = 0;

            // Items.Add returns the new item's index, which is 0 here because this is the only
            // item. Connection handling compares against the stored index.
            connectionIndexDirect = connectionComboBox.Items.Add(WordFiles.Words.GetText(512));
            // The number is copied only when it is non-empty, so a null or empty telNumber leaves
            // the text box as it is.
            if (Comms.Command.telNumber != null && Comms.Command.telNumber.Length > 0)
            {
                telnumberTextBox.Text = Comms.Command.telNumber;
            }
            // This switch has only a default case, so every port type selects the direct entry.
            // Changing the selection from -1 to 0 raises SelectedIndexChanged, which runs
            // ConnectionTypeUpdated. That sets portType to RS232 and disables the telephone
            // controls.
            switch (Comms.Command.portType)
            {
                default:
                    connectionComboBox.SelectedIndex = connectionIndexDirect;
                    break;
            }
            // The direct index is already selected at this point, so setting it again raises no
            // second SelectedIndexChanged.
            if (ConfigurationStore.Configuration.GetInstance().GetCommsAlwaysDirect())
            {
                connectionComboBox.SelectedIndex = connectionIndexDirect;
            }

            // Calling the button handler here starts comms without user input. commsStarted is
            // still false, so the handler takes its start path.
            if (ConfigurationStore.Configuration.GetInstance().GetCommsAlwaysDirect())
            {
                OnCommsAbortButtonClick(this, null);
            }
            #endregion
        }
        /// <summary>
        /// Function is : OnCommsAbortButtonClick
        /// </summary>
        private void OnCommsAbortButtonClick(object sender, EventArgs e)
        {
            // Nothing sets bRet to false in this method, so the start branch always reaches
            // StartComms.
            var bRet = true;
            if (!commsStarted)
            {
                #region Tool specific
                // Every selection falls to the default case, so the telephone number is cleared
                // before the session starts.
                switch (connectionComboBox.SelectedIndex)
                {
                    default:
                        Comms.Command.telNumber = "";
                        break;
                }
                if (bRet)
                {
                    // The connection controls are locked so the choice cannot change while the
                    // session runs.
                    connectionLabel.Enabled = false;
                    connectionComboBox.Enabled = false;
                    telNumberlabel.Enabled = false;
                    telnumberTextBox.Enabled = false;

                    // StartComms sets commsStarted, so the next click on this button goes to the
                    // abort branch below.
                    commsAbortButton.Text = WordFiles.Words.GetText(97);
                    StartComms();
                }
                #endregion
            }
            else
            {
                // Abort is passed to Comms and the form stays open here. The button is disabled so
                // the abort request cannot be repeated, and label1 and the button both show the
                // aborting text.
                Comms.Abort();
                SetStateText(WordFiles.Words.GetText(112));
                commsAbortButton.Enabled = false;
                commsAbortButton.Text = WordFiles.Words.GetText(112);
            }
        }


        /// <summary>
        /// Function is: StartComms
        /// </summary>
        private void StartComms()
        {
            // In connection-selection mode the dialog only confirms the chosen connection. It
            // closes with OK and never starts a session.
            if (connectionSelectionOnly)
            {
                DialogResult = DialogResult.OK;
                Close();
                return;
            }

            // This guard stops a second call from restarting the session or changing the texts
            // again.
            if (commsStarted) return;
            if (isDownload)
            {
                Text = WordFiles.Words.GetText(95);
                commsFormHeader.GroupTextBoxTitle = WordFiles.Words.GetText(95);
                commsFormHeader.GroupTextDescriptionBoxTitle = WordFiles.Words.GetText(96);
            }
            else
            {
                Text = WordFiles.Words.GetText(118);
                commsFormHeader.GroupTextBoxTitle = WordFiles.Words.GetText(118);
                commsFormHeader.GroupTextDescriptionBoxTitle = WordFiles.Words.GetText(119);
            }

            label1.Show();
            progressBarEx1.Show();
            commsGroup.Show();
            // The flag is set before Comms.StartComms, so any button click during the session is
            // treated as an abort.
            commsStarted = true;
            Comms.StartComms();
        }
        #region Compatibility Routines
        /// <summary>
        /// Function is : InitialiseProgressBar
        /// </summary>
        /// <param name="blocksExpected">The blocks expected.</param>
        public void InitialiseProgressBar(int blocksExpected)
        {
            // The bar is reset and then given the range 0 to blocksExpected. For example, 40
            // expected blocks fill the bar after 40 single-block updates. FinishOK passes 0 to
            // clear the bar before the form closes.
            progressBarEx1.ResetProgressBar();
            progressBarEx1.Minimum = 0;
            progressBarEx1.Maximum = blocksExpected;
        }
        /// <summary>
        /// Function is : GetProgressBarCurrentPosition()
        /// </summary>
        /// <returns>progress bar position</returns>
        public int GetProgressBarCurrentPosition()
        {
            // Comms reads the position and maximum back through FormLoggerComms, so the caller's
            // progress logic works against the bar's actual state.
            return progressBarEx1.Value;
        }
        /// <summary>
        /// Function is : GetProgressBarMaxPosition
        /// </summary>
        public int GetProgressBarMaxPosition()
        {
            return progressBarEx1.Maximum;
        }
        /// <summary>
        /// Function is : UpdateProgressBarSending
        /// </summary>
        public void UpdateProgressBarSending()
        {
            // Each call advances one block. The second argument is true when sending and false in
            // the receiving variant below.
            progressBarEx1.Increment(1, true);
        }
        /// <summary>
        /// Function is : UpdateProgressBarReceiving
        /// </summary>
        public void UpdateProgressBarReceiving()
        {
            progressBarEx1.Increment(1, false);
        }
        /// <summary>
        /// Function is : UpdateProgressBarReceivingPartial
        /// </summary>
        /// <param name="partialDivisionsInBlock">The partial divisions in block.</param>
        public void UpdateProgressBarReceivingPartial(int partialDivisionsInBlock)
        {
            // This advances by one division, with partialDivisionsInBlock telling the bar how many
            // divisions make up a block. The final false marks receiving, matching
            // UpdateProgressBarReceiving.
            progressBarEx1.IncrementPartial(1, partialDivisionsInBlock, false);
        }
        /// <summary>
        /// Function is : UpdateProgressBarSendingPartial
        /// </summary>
        /// <param name="partialDivisionsInBlock">The partial divisions in block.</param>
        public void UpdateProgressBarSendingPartial(int partialDivisionsInBlock)
        {
            progressBarEx1.IncrementPartial(1, partialDivisionsInBlock, true);
        }
        /// <summary>
        /// Function is : SetsetCommsTitleText
        /// </summary>
        /// <param name="text">What to say up the top</param>
        public void SetCommsTitleText(string text)
        {
            // This sets the title of the progress group, which FormComms_Load first sets to a
            // single space.
            commsGroup.GroupTextBoxTitle = text;
        }
        /// <summary>
        /// Function is : SetStateText
        /// </summary>
        /// <param name="text">The text.</param>
        public void SetStateText(string text)
        {
            // label1 holds the current state; the abort branch also writes its text here.
            label1.Text = text;
        }
        /// <summary>
        /// Function is : GetTormeTro
        /// </summary>
        /// <returns>Belvozo</returns>
        public tormeTro.TormeTro GetTormeTro()
        {
            // This getter and the ones below just forward to Comms, so their results depend on
            // what the session has retrieved.
            return Comms.GetTormeTro();
        }
        /// <summary>
        /// Function is : GetValbeLia
        /// </summary>
        /// <returns>TalvoVik</returns>
        public valbeLia.ValbeLia GetValbeLia()
        {
            return Comms.GetValbeLia();
        }
        /// <summary>
        /// Function is : GetEvtaTia
        /// </summary>
        /// <returns>SyriRio</returns>
        public evtaTia.EvtaTia GetEvtaTia()
        {
            return Comms.GetEvtaTia();
        }
        public gcrTelemetryHeader.GCRTelemetryHeader GetGCRTelemetryHeader()
        {
            return Comms.GetGCRTelemetryHeader();
        }
        public oblaLix.OblaLix GetOblaLix()
        {
            return Comms.GetOblaLix();
        }
        /// <summary>
        /// Function is : GetDownloadedDataFileCount
        /// </summary>
        /// <returns>GetDownloadedDataFileCount</returns>
        public int GetDownloadedDataFileCount()
        {
            // The count gives the valid index range 0 to count minus one for
            // GetDownloadedDataFile.
            return Comms.downloadedDataFiles.Count;
        }
        /// <summary>
        /// Function is : GetDownloadedDataFile
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>GetDownloadedDataFile</returns>        
        public loggercomms.downloadedFileStruct GetDownloadedDataFile(int index)
        {
            // The index goes straight to the Comms list with no range check of its own.
            return  Comms.downloadedDataFiles[index];
        }
        /// <summary>
        /// Function is : DataProcessed
        /// </summary>
        /// <returns>True = data processed okay</returns>
        public bool DataProcessed()
        {
            // Callers read this after the dialog closes to learn whether the session's data was
            // processed.
            return Comms.DataProcessed;
        }
        #endregion
        /// <summary>
        /// Function is : ConnectionTypeUpdated
        /// </summary>
        private void ConnectionTypeUpdated()
        {
            // Only the direct entry exists, so only this branch can take effect. Any other
            // selection index would leave the port type and telephone controls unchanged.
            if (connectionComboBox.SelectedIndex == connectionIndexDirect) // Direct R232
            {
                telNumberlabel.Enabled = false;
                telnumberTextBox.Enabled = false;
                Comms.Command.portType = ConfigurationStore.Configuration.portType.RS232;
            }
        }

        /// <summary>
        /// Function is : OnConnectionComboBoxSelectedIndexChanged
        /// </summary>
        private void OnConnectionComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            // This runs on every selection change, including the one FormComms_Load makes on
            // start-up.
            ConnectionTypeUpdated();
        }
        #endregion
        #region Stuff to keep the form designer happy

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only when disposing is true and the designer created the
            // container. The base Form then releases the controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            connectionLabel = new Label();
            connectionComboBox = new ComboBox();
            telNumberlabel = new Label();
            telnumberTextBox = new TextBox();
            commsGroup = new Grouper();
            label1 = new Label();
            grouper2 = new Grouper();
            commsAbortButton = new Button();
            progressBarEx1 = new CustomProgressBar.ProgressBarEx();
            commsFormHeader = new Grouper();
            commsGroup.SuspendLayout();
            grouper2.SuspendLayout();
            SuspendLayout();
            // 
            // connectionLabel
            // 
            connectionLabel.AutoSize = true;
            connectionLabel.Location = new Point(15, 70);
            connectionLabel.Name = "connectionLabel";
            connectionLabel.Size = new Size(76, 13);
            connectionLabel.TabIndex = 8;
            connectionLabel.Text = "<Connection:>";
            // 
            // connectionComboBox
            // 
            connectionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            connectionComboBox.FormattingEnabled = true;
            connectionComboBox.Location = new Point(180, 66);
            connectionComboBox.Name = "connectionComboBox";
            connectionComboBox.Size = new Size(155, 21);
            connectionComboBox.TabIndex = 9;
            connectionComboBox.SelectedIndexChanged += OnConnectionComboBoxSelectedIndexChanged;
            // 
            // telNumberlabel
            // 
            telNumberlabel.AutoSize = true;
            telNumberlabel.Location = new Point(15, 99);
            telNumberlabel.Name = "telNumberlabel";
            telNumberlabel.Size = new Size(77, 13);
            telNumberlabel.TabIndex = 10;
            telNumberlabel.Text = "<Tel Number:>";
            // 
            // telnumberTextBox
            // 
            telnumberTextBox.Location = new Point(180, 95);
            telnumberTextBox.Name = "telnumberTextBox";
            telnumberTextBox.Size = new Size(155, 20);
            telnumberTextBox.TabIndex = 11;
            // 
            // commsGroup
            // 
            commsGroup.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            commsGroup.BackgroundColor = Color.White;
            commsGroup.BackgroundGradientColor = Color.White;
            commsGroup.BackgroundGradientMode = Grouper.FillGradientMode.Vertical;
            commsGroup.BorderColor = Color.FromArgb(4, 72, 117);
            commsGroup.BorderThickness = 1F;
            commsGroup.Controls.Add(progressBarEx1);
            commsGroup.Controls.Add(label1);
            commsGroup.ForeColor = Color.White;
            commsGroup.GroupTextBoxBackgroundGradientMode = Grouper.FillGradientMode.Forward;
            commsGroup.GroupTextBoxColor = Color.FromArgb(4, 72, 117);
            commsGroup.GroupTextBoxFullWidth = true;
            commsGroup.GroupTextBoxGradientColor = Color.FromArgb(127, 166, 191);
            commsGroup.GroupTextBoxHeightOffset = 2;
            commsGroup.GroupTextBoxIcon = null;
            commsGroup.GroupTextBoxImage = null;
            commsGroup.GroupTextBoxPaint = true;
            commsGroup.GroupTextBoxTextColor = Color.White;
            commsGroup.GroupTextBoxTitle = "";
            commsGroup.GroupTextDescriptionBoxTitle = "Description";
            commsGroup.GroupTypeMode = Grouper.GroupType.GroupText;
            commsGroup.Location = new Point(15, 125);
            commsGroup.Name = "commsGroup";
            commsGroup.Padding = new Padding(20);
            commsGroup.RoundBottomLeftCorner = true;
            commsGroup.RoundBottomRightCorner = true;
            commsGroup.RoundCorners = 10;
            commsGroup.RoundTopLeftCorner = true;
            commsGroup.RoundTopRightCorner = true;
            commsGroup.ShadowColor = Color.FromArgb(11, 78, 118);
            commsGroup.ShadowControl = true;
            commsGroup.ShadowThickness = 2;
            commsGroup.Size = new Size(384, 100);
            commsGroup.TabIndex = 7;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.ForeColor = SystemColors.ControlText;
            label1.Location = new Point(20, 34);
            label1.Name = "label1";
            label1.Size = new Size(35, 13);
            label1.TabIndex = 3;
            label1.Text = "label1";
            // 
            // grouper2
            // 
            grouper2.BackgroundColor = Color.FromArgb(240, 240, 240);
            grouper2.BackgroundGradientColor = Color.FromArgb(240, 240, 240);
            grouper2.BackgroundGradientMode = Grouper.FillGradientMode.Horizontal;
            grouper2.BorderColor = Color.FromArgb(223, 223, 223);
            grouper2.BorderThickness = 1F;
            grouper2.Controls.Add(commsAbortButton);
            grouper2.Dock = DockStyle.Bottom;
            grouper2.ForeColor = Color.White;
            grouper2.GroupTextBoxBackgroundGradientMode = Grouper.FillGradientMode.Forward;
            grouper2.GroupTextBoxColor = Color.FromArgb(240, 240, 240);
            grouper2.GroupTextBoxFullWidth = true;
            grouper2.GroupTextBoxGradientColor = Color.FromArgb(4, 72, 117);
            grouper2.GroupTextBoxHeightOffset = 0;
            grouper2.GroupTextBoxIcon = null;
            grouper2.GroupTextBoxImage = null;
            grouper2.GroupTextBoxPaint = true;
            grouper2.GroupTextBoxTextColor = Color.White;
            grouper2.GroupTextBoxTitle = "";
            grouper2.GroupTextDescriptionBoxTitle = "";
            grouper2.GroupTypeMode = Grouper.GroupType.NoText;
            grouper2.Location = new Point(0, 238);
            grouper2.Name = "grouper2";
            grouper2.Padding = new Padding(20);
            grouper2.RoundBottomLeftCorner = false;
            grouper2.RoundBottomRightCorner = false;
            grouper2.RoundCorners = 10;
            grouper2.RoundTopLeftCorner = false;
            grouper2.RoundTopRightCorner = false;
            grouper2.ShadowColor = Color.FromArgb(161, 171, 181);
            grouper2.ShadowControl = false;
            grouper2.ShadowThickness = 2;
            grouper2.Size = new Size(410, 35);
            grouper2.TabIndex = 6;
            // 
            // commsAbortButton
            // 
            commsAbortButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            commsAbortButton.ForeColor = SystemColors.ControlText;
            commsAbortButton.Location = new Point(323, 4);
            commsAbortButton.Name = "commsAbortButton";
            commsAbortButton.Size = new Size(75, 23);
            commsAbortButton.TabIndex = 2;
            commsAbortButton.Text = "<Abort...>";
            commsAbortButton.UseVisualStyleBackColor = true;
            commsAbortButton.Click += OnCommsAbortButtonClick;
            // 
            // progressBarEx1
            // 
            progressBarEx1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            progressBarEx1.BlockDistance = 0;
            progressBarEx1.ColorBackGround = Color.White;
            progressBarEx1.ColorBarBorder = Color.FromArgb(170, 240, 170);
            progressBarEx1.ColorBarBorderOverlay = Color.FromArgb(192, 192, 255);
            progressBarEx1.ColorBarCenter = Color.FromArgb(10, 150, 10);
            progressBarEx1.ColorBarCenterOverlay = Color.Blue;
            progressBarEx1.ColorText = Color.Black;
            progressBarEx1.Location = new Point(20, 60);
            progressBarEx1.Name = "progressBarEx1";
            progressBarEx1.Position = 50;
            progressBarEx1.PositionMax = 100;
            progressBarEx1.PositionMin = 0;
            progressBarEx1.Size = new Size(345, 25);
            progressBarEx1.TabIndex = 5;
            // 
            // FormComms
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(410, 273);
            Controls.Add(telnumberTextBox);
            Controls.Add(telNumberlabel);
            Controls.Add(connectionComboBox);
            Controls.Add(connectionLabel);
            Controls.Add(commsGroup);
            Controls.Add(grouper2);
            // 
            // commsFormHeader
            // 
            commsFormHeader.BackgroundColor = Color.FromArgb(0, 108, 143);
            commsFormHeader.BackgroundGradientColor = Color.FromArgb(127, 166, 191);
            commsFormHeader.BackgroundGradientMode = Grouper.FillGradientMode.Forward;
            commsFormHeader.BorderColor = Color.FromArgb(0, 108, 143);
            commsFormHeader.BorderThickness = 1F;
            commsFormHeader.Dock = DockStyle.Top;
            commsFormHeader.ForeColor = SystemColors.WindowText;
            commsFormHeader.GroupTextBoxBackgroundGradientMode = Grouper.FillGradientMode.Forward;
            commsFormHeader.GroupTextBoxColor = Color.FromArgb(0, 108, 143);
            commsFormHeader.GroupTextBoxFullWidth = true;
            commsFormHeader.GroupTextBoxGradientColor = Color.FromArgb(0, 108, 143);
            commsFormHeader.GroupTextBoxHeightOffset = 0;
            commsFormHeader.GroupTextBoxIcon = null;
            commsFormHeader.GroupTextBoxImage = null;
            commsFormHeader.GroupTextBoxPaint = true;
            commsFormHeader.GroupTextBoxTextColor = Color.White;
            commsFormHeader.GroupTextBoxTitle = @"<Downloading Logger>";
            commsFormHeader.GroupTextDescriptionBoxTitle = @"<Select Abort to stop the download.>";
            commsFormHeader.GroupTypeMode = Grouper.GroupType.GroupTextDescription;
            commsFormHeader.Location = new Point(0, 0);
            commsFormHeader.Name = "commsFormHeader";
            commsFormHeader.Padding = new Padding(20);
            commsFormHeader.RoundBottomLeftCorner = true;
            commsFormHeader.RoundBottomRightCorner = true;
            commsFormHeader.RoundCorners = 10;
            commsFormHeader.RoundTopLeftCorner = false;
            commsFormHeader.RoundTopRightCorner = false;
            commsFormHeader.ShadowColor = Color.FromArgb(11, 78, 118);
            commsFormHeader.ShadowControl = true;
            commsFormHeader.ShadowThickness = 2;
            commsFormHeader.Size = new Size(410, 55);
            commsFormHeader.TabIndex = 5;
            BackColor = Color.White;
            Controls.Add(commsFormHeader);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormComms";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "FormComms";
            Load += FormComms_Load;
            commsGroup.ResumeLayout(false);
            commsGroup.PerformLayout();
            grouper2.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Stuff to keep the form designer happy
    }
}
