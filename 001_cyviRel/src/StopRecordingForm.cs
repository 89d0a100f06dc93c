/*
 * Dialog that lets the user pick which active recordings to stop, then sends all the stop commands
 * as one upload. StopRecordingForm_Load must run before OKButton_Click. It adds a row only for
 * recordings that are recording or waiting, and fills cellFileEnabled with each row's check-cell
 * id, or -1 where no row exists. OKButton_Click walks that array and, for every checked row,
 * appends a stop block built by the shared ValbeLia header. After a Yes to the confirmation it
 * terminates the string and passes it to a FormComms dialog. Only when that dialog returns OK are
 * the chosen recordings set to Stopped in the header and this form closed with OK.
 */
namespace cyviRel
{
    #region Using Directives

    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;

    using CodeVendor.Controls;

    using CustomListView;

    using formcomms;

    using valbeLia;

    using serialComms;

    using WordFiles;

    #endregion

    public class StopRecordingForm : System.Windows.Forms.Form
    {
        #region Fields

        /// <summary>
        /// Shared header object: it supplies the recording count and statuses, builds the stop and
        /// end-of-parameters blocks, and receives the Stopped status updates.
        /// </summary>
        private ValbeLia header;

        private System.ComponentModel.IContainer components = null;
        private ListViewEx stopRecordingFilesListViewEx;
        private System.Windows.Forms.Button cancelButton;
        private Grouper stopRecordingHeader;
        private Grouper stopRecordingFooterGrouper;
        private System.Windows.Forms.Button OKButton;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Only stores the header; nothing is read from it until the Load handler runs.
        /// </summary>
        public StopRecordingForm(ref ValbeLia loggerHeader)
        {
            this.InitializeComponent();
            this.header = loggerHeader;
        }

        #endregion

        #region Methods

        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Indexed by recording number. Each entry holds the list view id of that recording's STOP
        /// check cell, or -1 when the recording got no row. It is allocated in
        /// StopRecordingForm_Load, so OKButton_Click depends on Load having run first.
        /// </summary>
        private long[] cellFileEnabled;

        private void OKButton_Click(object sender, System.EventArgs e)
        {
            GCRUploadCommandStringBuilder StringBuilder = new GCRUploadCommandStringBuilder(true);
            bool isTestToBePerformed = false;
            byte[] CommandString;
            int arrayLength = 0;
            int buildStringIndex = 0;
            int commandArrayLength;
            byte recordingIndex;

            bool resultFound = false;

            byte[] testDataBlock;

            // Initialises CommandString with a size argument of 2500. The returned length,
            // together with buildStringIndex, is advanced by each later Update call and finally
            // passed to the terminate call.
            arrayLength = StringBuilder.InitGCRUploadString(out CommandString, 2500);

            bool cellCheck;
            int numberOfRecordings = header.GetLoggerDataHeaderCount();
            string recordingText = "";

            byte[] commandBuffer = null;

            for (recordingIndex = 0; recordingIndex < numberOfRecordings; ++recordingIndex)
            {
                // Recordings marked -1 have no row, so they are skipped without querying the list.
                if (cellFileEnabled[recordingIndex] != -1)
                {
                    this.stopRecordingFilesListViewEx.GetCellCheck((long)cellFileEnabled[recordingIndex], out cellCheck);
                    if (cellCheck == true)
                    {
                        // Builds the 1-based list shown in the confirmation prompt; for example,
                        // checked indices 0 and 2 give "1, 3".
                        if (recordingText.Length == 0)
                        {
                            recordingText = (recordingIndex + 1).ToString();
                        }
                        else
                        {
                            recordingText += ", ";
                            recordingText += (recordingIndex + 1).ToString();
                        }
                        // Every checked recording appends its stop block to the same
                        // CommandString, so a single upload carries all selected stops.
                        this.header.CreateUploadStopByteArray(out commandBuffer, recordingIndex);
                        StringBuilder.UpdateGCRUploadString(CommandString, ref arrayLength, commandBuffer, commandBuffer.Length, ref buildStringIndex);
                        isTestToBePerformed = true;
                    }
                }
            }

            // Nothing is sent unless at least one row was checked. Answering No discards the built
            // string and leaves the form open.
            if (isTestToBePerformed == true)
            {
                if (MessageBox.Show(Words.GetTextPrompt((int)textIndex.StopSelectedFilesConfirm) + " " + recordingText,
                        Words.GetText((int)textIndex.StopRecording),
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) ==
                    DialogResult.Yes)
                {
                    // The end-of-parameters block goes after all stop blocks. The string is then
                    // terminated with the EOPDataFile command, no data bytes and a zero value, and
                    // commandArrayLength receives the final length handed to the comms dialog.
                    this.header.CreateUploadEndOfParametersFileByteArray(out testDataBlock);
                    StringBuilder.UpdateGCRUploadString(
                        CommandString,
                        ref arrayLength,
                        testDataBlock,
                        testDataBlock.Length,
                        ref buildStringIndex);

                    StringBuilder.TerminateGCRUploadString(
                        (byte)GCRUploadCommandStringBuilder.GcrUploadCommand.EOPDataFile,
                        (byte)GCRUploadCommandStringBuilder.GcrCommandType.CommandWithoutDataBytes,
                        CommandString,
                        (uint)0,
                        arrayLength,
                        buildStringIndex,
                        out commandArrayLength);

                    // The comms dialog gets INVOKE_RECORDER_COMMS with logger type UNKNOWN, plus
                    // the finished buffer and its terminated length.
                    formcomms.FormComms commsSMForm = new formcomms.FormComms(
                        new loggercomms.CommsStateMachine.commsCommandStruct
                                    {
                                        command = loggercomms.CommsStateMachine.commsCommands.INVOKE_RECORDER_COMMS,
                                        loggerType = loggercomms.CommsStateMachine.loggerTypes.UNKNOWN
                                    },
                        CommandString,
                        commandArrayLength);

                    // Statuses change only after the comms dialog reports OK. The checks are read
                    // again from the list, which cannot change while the modal dialogs are open.
                    if (commsSMForm.ShowDialog() == DialogResult.OK)
                    {
                        // for each of the recordings stopped set status to STOPPED.
                        for (recordingIndex = 0; recordingIndex < numberOfRecordings; ++recordingIndex)
                        {
                            if (cellFileEnabled[recordingIndex] != -1)
                            {
                                this.stopRecordingFilesListViewEx.GetCellCheck((long)cellFileEnabled[recordingIndex], out cellCheck);
                                if (cellCheck == true)
                                {
                                    this.header.SetRecordingStatus(recordingIndex, RecordingStatus.Stopped);
                                }
                            }
                        }
                        resultFound = true;
                    }
                }
            }
            else
            {
                    // With no checked rows the user is told so, and the form stays open.
                    MessageBox.Show(Words.GetText((int)textIndex.NoFilesSelectedToStop),
                         Words.GetText((int)textIndex.StopRecording));
            }

            // The form closes only after a successful send; after a No or a non-OK comms dialog it
            // stays open so the user can retry or cancel.
            if (resultFound == true)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// Adds the three columns, allocates cellFileEnabled with one entry per recording, and adds
        /// a row only for recordings that can be stopped.
        /// </summary>
        private void StopRecordingForm_Load(object sender, System.EventArgs e)
        {
            this.CenterToParent();
            Text = Words.GetText((int)textIndex.StopRecording);
            this.stopRecordingHeader.GroupTextBoxTitle = Words.GetText((int)textIndex.StopRecording);
            this.stopRecordingHeader.GroupTextDescriptionBoxTitle = Words.GetText((int)textIndex.StopRecordingDescription);

            this.OKButton.Text = Words.GetText((int)textIndex.OK);
            this.cancelButton.Text = Words.GetText((int)textIndex.Cancel);

            int numberOfRecordings = this.header.GetLoggerDataHeaderCount();

            this.stopRecordingFilesListViewEx.ClearAllItems();
            this.stopRecordingFilesListViewEx.GridLines = false;

            this.stopRecordingFilesListViewEx.Columns.Add(Words.GetText((int)textIndex.Recordings), 100, HorizontalAlignment.Left);
            this.stopRecordingFilesListViewEx.Columns.Add(Words.GetText((int)textIndex.Status), 100, HorizontalAlignment.Left);
            this.stopRecordingFilesListViewEx.Columns.Add(Words.GetText((int)textIndex.StopRecording), 150, HorizontalAlignment.Left);

            this.cellFileEnabled = new long[numberOfRecordings];

            RecordingStatus recordingStatus = default(RecordingStatus);
            string statusText;
            ListViewItem fileItem;
            string itemText;

            for (int index = 0; index < numberOfRecordings; index++)
            {
                this.header.GetRecordingStatus(index, out recordingStatus);

                // Defaults to -1 so that a recording without a row is skipped in OKButton_Click.
                this.cellFileEnabled[index] = -1;

                // Waiting is shown with the same text as Recording; Disabled and any other status
                // show the Disabled text.
                switch (recordingStatus)
                {
                    case RecordingStatus.Stopped:
                        statusText = Words.GetText((int)textIndex.Stopped);
                        break;
                    case RecordingStatus.Recording:
                        statusText = Words.GetText((int)textIndex.Recording);
                        break;
                    case RecordingStatus.Waiting:
                        statusText = Words.GetText((int)textIndex.Recording);
                        break;
                    case RecordingStatus.Disabled:
                    default:
                        statusText = Words.GetText((int)textIndex.Disabled);
                        break;
                }

                // Only recordings that are recording or waiting get a row, so only they can be selected.
                // The label number is the index plus 1.
                if ((recordingStatus == RecordingStatus.Recording) || (recordingStatus == RecordingStatus.Waiting))
                {
                    itemText = Words.GetTextDPrompt((int)textIndex.Filed, (long)(index + 1));
                    fileItem = this.stopRecordingFilesListViewEx.CreateListItem(itemText);
                    // The status sub-item goes in column 1 and is made non-editable, so only the
                    // STOP check cell can be changed in a row.
                    long currentConfigCellIndex = this.stopRecordingFilesListViewEx.CreateListPromptSubItem(ref fileItem, statusText, 1, "");
                    this.stopRecordingFilesListViewEx.MakeCellEditable(currentConfigCellIndex, false);
                    string testingText = Words.GetText((int)textIndex.Stop);
                    testingText = testingText.ToUpper();
                    // The STOP check cell starts unchecked, so nothing is stopped unless the user
                    // ticks it. The returned id is what OKButton_Click later passes to
                    // GetCellCheck.
                    this.cellFileEnabled[index] = this.stopRecordingFilesListViewEx.CreateListCheckItem(ref fileItem, testingText, false);
                    if ((recordingStatus != RecordingStatus.Recording) &&
                        (recordingStatus != RecordingStatus.Waiting))
                    {
                        this.stopRecordingFilesListViewEx.MaskCell(this.cellFileEnabled[index], true);
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.stopRecordingFooterGrouper = new Grouper();
            this.OKButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.stopRecordingHeader = new Grouper();
            this.stopRecordingFilesListViewEx = new ListViewEx();
            this.stopRecordingFooterGrouper.SuspendLayout();
            this.SuspendLayout();
            // 
            // stopRecordingFooterGrouper
            // 
            this.stopRecordingFooterGrouper.BackgroundColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.stopRecordingFooterGrouper.BackgroundGradientColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.stopRecordingFooterGrouper.BackgroundGradientMode = Grouper.FillGradientMode.Vertical;
            this.stopRecordingFooterGrouper.BorderColor = System.Drawing.Color.FromArgb(223, 223, 223);
            this.stopRecordingFooterGrouper.BorderThickness = 1F;
            this.stopRecordingFooterGrouper.Controls.Add(this.OKButton);
            this.stopRecordingFooterGrouper.Controls.Add(this.cancelButton);
            this.stopRecordingFooterGrouper.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.stopRecordingFooterGrouper.ForeColor = System.Drawing.Color.White;
            this.stopRecordingFooterGrouper.GroupTextBoxBackgroundGradientMode = Grouper.FillGradientMode.Horizontal;
            this.stopRecordingFooterGrouper.GroupTextBoxColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.stopRecordingFooterGrouper.GroupTextBoxFullWidth = true;
            this.stopRecordingFooterGrouper.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(4, 72, 117);
            this.stopRecordingFooterGrouper.GroupTextBoxHeightOffset = 0;
            this.stopRecordingFooterGrouper.GroupTextBoxIcon = null;
            this.stopRecordingFooterGrouper.GroupTextBoxImage = null;
            this.stopRecordingFooterGrouper.GroupTextBoxPaint = true;
            this.stopRecordingFooterGrouper.GroupTextBoxTextColor = System.Drawing.Color.White;
            this.stopRecordingFooterGrouper.GroupTextBoxTitle = "";
            this.stopRecordingFooterGrouper.GroupTextDescriptionBoxTitle = "";
            this.stopRecordingFooterGrouper.GroupTypeMode = Grouper.GroupType.Footer;
            this.stopRecordingFooterGrouper.Location = new System.Drawing.Point(0, 277);
            this.stopRecordingFooterGrouper.Name = "stopRecordingFooterGrouper";
            this.stopRecordingFooterGrouper.Padding = new System.Windows.Forms.Padding(20);
            this.stopRecordingFooterGrouper.RoundBottomLeftCorner = false;
            this.stopRecordingFooterGrouper.RoundBottomRightCorner = false;
            this.stopRecordingFooterGrouper.RoundCorners = 10;
            this.stopRecordingFooterGrouper.RoundTopLeftCorner = false;
            this.stopRecordingFooterGrouper.RoundTopRightCorner = false;
            this.stopRecordingFooterGrouper.ShadowColor = System.Drawing.Color.FromArgb(11, 78, 118);
            this.stopRecordingFooterGrouper.ShadowControl = false;
            this.stopRecordingFooterGrouper.ShadowThickness = 2;
            this.stopRecordingFooterGrouper.Size = new System.Drawing.Size(403, 35);
            this.stopRecordingFooterGrouper.TabIndex = 4;
            // 
            // OKButton
            // 
            this.OKButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.OKButton.ForeColor = System.Drawing.SystemColors.WindowText;
            this.OKButton.Location = new System.Drawing.Point(235, 5);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 3;
            this.OKButton.Text = "<OK>";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.cancelButton.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cancelButton.Location = new System.Drawing.Point(315, 5);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "<Cancel>";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // stopRecordingHeader
            // 
            this.stopRecordingHeader.BackgroundColor = System.Drawing.Color.FromArgb(4, 72, 117);
            this.stopRecordingHeader.BackgroundGradientColor = System.Drawing.Color.FromArgb(127, 166, 191);
            this.stopRecordingHeader.BackgroundGradientMode = Grouper.FillGradientMode.Horizontal;
            this.stopRecordingHeader.BorderColor = System.Drawing.Color.FromArgb(4, 72, 117);
            this.stopRecordingHeader.BorderThickness = 1F;
            this.stopRecordingHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.stopRecordingHeader.ForeColor = System.Drawing.Color.White;
            this.stopRecordingHeader.GroupTextBoxBackgroundGradientMode = Grouper.FillGradientMode.Horizontal;
            this.stopRecordingHeader.GroupTextBoxColor = System.Drawing.Color.FromArgb(4, 72, 117);
            this.stopRecordingHeader.GroupTextBoxFullWidth = true;
            this.stopRecordingHeader.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(4, 72, 117);
            this.stopRecordingHeader.GroupTextBoxHeightOffset = 0;
            this.stopRecordingHeader.GroupTextBoxIcon = null;
            this.stopRecordingHeader.GroupTextBoxImage = null;
            this.stopRecordingHeader.GroupTextBoxPaint = true;
            this.stopRecordingHeader.GroupTextBoxTextColor = System.Drawing.Color.White;
            this.stopRecordingHeader.GroupTextBoxTitle = "<Stop Recording>";
            this.stopRecordingHeader.GroupTextDescriptionBoxTitle = "<Select the recordings to Stop>";
            this.stopRecordingHeader.GroupTypeMode = Grouper.GroupType.Header;
            this.stopRecordingHeader.Location = new System.Drawing.Point(0, 0);
            this.stopRecordingHeader.Name = "stopRecordingHeader";
            this.stopRecordingHeader.Padding = new System.Windows.Forms.Padding(20);
            this.stopRecordingHeader.RoundBottomLeftCorner = true;
            this.stopRecordingHeader.RoundBottomRightCorner = true;
            this.stopRecordingHeader.RoundCorners = 10;
            this.stopRecordingHeader.RoundTopLeftCorner = false;
            this.stopRecordingHeader.RoundTopRightCorner = false;
            this.stopRecordingHeader.ShadowColor = System.Drawing.Color.FromArgb(161, 171, 181);
            this.stopRecordingHeader.ShadowControl = true;
            this.stopRecordingHeader.ShadowThickness = 2;
            this.stopRecordingHeader.Size = new System.Drawing.Size(403, 55);
            this.stopRecordingHeader.TabIndex = 3;
            // 
            // stopRecordingFilesListViewEx
            // 
            this.stopRecordingFilesListViewEx.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.stopRecordingFilesListViewEx.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F);
            this.stopRecordingFilesListViewEx.Location = new System.Drawing.Point(10, 65);
            this.stopRecordingFilesListViewEx.Name = "stopRecordingFilesListViewEx";
            this.stopRecordingFilesListViewEx.OwnerDraw = true;
            this.stopRecordingFilesListViewEx.Size = new System.Drawing.Size(380, 200);
            this.stopRecordingFilesListViewEx.TabIndex = 0;
            this.stopRecordingFilesListViewEx.UseCompatibleStateImageBehavior = false;
            this.stopRecordingFilesListViewEx.View = System.Windows.Forms.View.Details;
            // 
            // StopRecordingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(403, 312);
            this.ControlBox = false;
            this.Controls.Add(this.stopRecordingFooterGrouper);
            this.Controls.Add(this.stopRecordingHeader);
            this.Controls.Add(this.stopRecordingFilesListViewEx);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StopRecordingForm";
            this.ShowInTaskbar = false;
            this.Text = "StopRecordingForm";
            this.Load += new System.EventHandler(this.StopRecordingForm_Load);
            this.stopRecordingFooterGrouper.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
