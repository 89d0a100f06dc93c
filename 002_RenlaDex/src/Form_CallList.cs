/*
 * Shows the scheduler's call-out entries in two tabs, one for PSTN modem ports and one for direct
 * ports, and lets the user bring selected entries forward so they are called now. On load the form
 * localizes its captions, configures both list views and fills each one from
 * parentForm.callScheduler.callOutList, keeping only entries of that tab's port type. Force Call
 * stamps the current logging time as the next call time on every matching list entry. It does this
 * between the parent's ClearPortCallItems and SetPortCallItems calls, then closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ConfigurationStore;
using timeConvert;

namespace RenlaDex
{
	/// <summary>
	/// One call-out entry, read from the call list by GetAt and written back by UpdateCallItem.
	/// Because it is a struct, changing a local copy has no effect until that copy is passed to
	/// UpdateCallItem.
	/// </summary>
	public struct callListStruct
	{
		public Configuration.portType	portType;
		/// <summary>
		/// Shown in the first column and used by Force Call as the key to find the entry again, so
		/// every entry sharing this name is updated together.
		/// </summary>
		public string					locationName;
		public string					telNumber;
		public long						lastCallTimeTicks;
		public bool						callOutIsBeingCalled;
		public long						callOutDayStartTimeSeconds;
		public long						callOutFrequencySeconds;
		/// <summary>
		/// Shown as the next call time and overwritten with the current time by Force Call.
		/// </summary>
		public long						callOutNextCallTimeTicks;
		public long						callOutRetryCount;
	}

	public class FormCallList : System.Windows.Forms.Form
    {
        /// <summary>
        /// Holds callScheduler and the port call methods; the form reads and updates the call list
        /// only through this reference.
        /// </summary>
        private Form1 parentForm;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
		private CodeVendor.Controls.Grouper CallListHeader;
		private System.Windows.Forms.Button forceCallButton;
		private CodeVendor.Controls.Grouper aboutFooterGrouper;
		private CustomListView.ListViewEx pstnCallListListViewEx;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPagePSTNModem;
		private System.Windows.Forms.TabPage tabPageDirect;
		private CustomListView.ListViewEx directCallListListViewEx;
		private System.Windows.Forms.Button okbutton;

        /// <summary>
        /// parent must be non-null, because both loading and Force Call dereference it.
        /// </summary>
        public FormCallList(Form1 parent)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//
			// Center form
			//
			this.StartPosition = FormStartPosition.CenterParent;
			// Kept out of the taskbar so that it appears as a dialog of the parent rather than as
			// a separate window.
			this.ShowInTaskbar = false;

            parentForm = parent;
		}

		/// <summary>
		/// Captions come from the word file by text index and replace the placeholder texts set in
		/// InitializeComponent.
		/// </summary>
		private void FormCallList_Load(object sender, System.EventArgs e)
		{
			this.Text										= WordFiles.Words.GetText((int)textIndex.CallList);
			this.CallListHeader.GroupTextBoxTitle			= WordFiles.Words.GetText((int)textIndex.CallList);
            this.CallListHeader.GroupTextDescriptionBoxTitle = "";
            this.okbutton.Text								= WordFiles.Words.GetText((int)textIndex.OK);
			this.forceCallButton.Text						= WordFiles.Words.GetText((int)textIndex.ForceCall);
            this.tabPagePSTNModem.Text						= WordFiles.Words.GetText((int)textIndex.PSTNModem);
            this.tabPageDirect.Text							= WordFiles.Words.GetText((int)textIndex.Direct);

            // These settings override the designer's; in particular OwnerDraw is set back to false
            // here although InitializeComponent sets it to true.
            this.pstnCallListListViewEx.ShowItemToolTips = true;
            this.pstnCallListListViewEx.GridLines = true;
            this.pstnCallListListViewEx.FullRowSelect = true;
            this.pstnCallListListViewEx.Dock = DockStyle.Fill;
            this.pstnCallListListViewEx.View = System.Windows.Forms.View.Details;
            this.pstnCallListListViewEx.BorderStyle = BorderStyle.None;
            this.pstnCallListListViewEx.OwnerDraw = false;
            this.pstnCallListListViewEx.MultiSelect = true;

            // Filled after its view settings are applied, so the new columns use the Details view.
            LoadPSTNCallList();

            this.directCallListListViewEx.ShowItemToolTips = true;
            this.directCallListListViewEx.GridLines = true;
            this.directCallListListViewEx.FullRowSelect = true;
            this.directCallListListViewEx.Dock = DockStyle.Fill;
            this.directCallListListViewEx.View = System.Windows.Forms.View.Details;
            this.directCallListListViewEx.BorderStyle = BorderStyle.None;
            this.directCallListListViewEx.OwnerDraw = false;
            this.directCallListListViewEx.MultiSelect = true;

            LoadDirectCallList();
		}

        private void LoadPSTNCallList()
        {
            // Clear removes the columns as well as the items, so the three columns are added again
            // on every load.
            this.pstnCallListListViewEx.Clear();
            this.pstnCallListListViewEx.Columns.Add(WordFiles.Words.GetTextPrompt((int)textIndex.Location), 200, HorizontalAlignment.Left);
            this.pstnCallListListViewEx.Columns.Add(WordFiles.Words.GetTextPrompt((int)textIndex.Number), 150, HorizontalAlignment.Left);
            this.pstnCallListListViewEx.Columns.Add(WordFiles.Words.GetTextPrompt((int)textIndex.NextCallTime), 150, HorizontalAlignment.Left);

            this.pstnCallListListViewEx.ShowItemToolTips = true;
            this.pstnCallListListViewEx.GridLines = true;
            this.pstnCallListListViewEx.FullRowSelect = true;

            string dateString = null;
            string timeString = null;
            string dateTimeString;
            callListStruct listItem = new callListStruct();

            // Count is read again on each pass, and an entry for which GetAt returns false is
            // skipped rather than ending the loop.
            for (int index = 0; index < parentForm.callScheduler.callOutList.Count; index++)
            {
                if (parentForm.callScheduler.callOutList.GetAt(index, ref listItem) == true &&
                    listItem.portType == Configuration.portType.PSTNModem)
                {
                    ListViewItem item = this.pstnCallListListViewEx.Items.Add(listItem.locationName);
                    item.SubItems.Add(listItem.telNumber);

                    // The time is placed before the date, joined by a space; the three flags
                    // passed to TicksToTimeString choose its format.
                    TimeCoversions.TicksToDateString(listItem.callOutNextCallTimeTicks,out dateString);
                    TimeCoversions.TicksToTimeString(listItem.callOutNextCallTimeTicks,out timeString,true,false,true);
                    dateTimeString = timeString + " " + dateString;
                    item.SubItems.Add(dateTimeString);
                }
            }

        }

        /// <summary>
        /// Works like LoadPSTNCallList but keeps only Direct entries.
        /// </summary>
        private void LoadDirectCallList()
        {
            this.directCallListListViewEx.Clear();
            this.directCallListListViewEx.Columns.Add(WordFiles.Words.GetTextPrompt((int)textIndex.Location), 200, HorizontalAlignment.Left);
            this.directCallListListViewEx.Columns.Add(WordFiles.Words.GetTextPrompt((int)textIndex.Number), 150, HorizontalAlignment.Left);
            this.directCallListListViewEx.Columns.Add(WordFiles.Words.GetTextPrompt((int)textIndex.NextCallTime), 150, HorizontalAlignment.Left);

            this.directCallListListViewEx.ShowItemToolTips = true;
            this.directCallListListViewEx.GridLines = true;
            this.directCallListListViewEx.FullRowSelect = true;

            string dateString = null;
            string timeString = null;
            string dateTimeString;
            callListStruct listItem = new callListStruct();

            for (int index = 0; index < parentForm.callScheduler.callOutList.Count; index++)
            {
                if (parentForm.callScheduler.callOutList.GetAt(index, ref listItem) == true &&
                    listItem.portType == Configuration.portType.Direct)
                {
                    ListViewItem item = this.directCallListListViewEx.Items.Add(listItem.locationName);
                    item.SubItems.Add(listItem.telNumber);

                    TimeCoversions.TicksToDateString(listItem.callOutNextCallTimeTicks,out dateString);
                    TimeCoversions.TicksToTimeString(listItem.callOutNextCallTimeTicks,out timeString,true,false,true);
                    dateTimeString = timeString + " " + dateString;
                    item.SubItems.Add(dateTimeString);
                }
            }
        }

        private void forceCallButton_Click(object sender, System.EventArgs e)
		{
			callListStruct listItem = new callListStruct();
            long currentTimeTicks;
            int subindex;
            int index;

            // One timestamp is taken for all selected entries, so they all get the same next call
            // time.
            currentTimeTicks = TimeCoversionsLocal.GetCurrentLoggingTimeTicks();
            
			// The port call items are cleared before the list changes and set again afterwards, so
			// SetPortCallItems sees the updated times.
			parentForm.ClearPortCallItems();


            // Rows are matched to entries by location text only, not by port type. For example,
            // selecting PSTN row "A" also updates a Direct entry named "A".
            for (index = 0; index < pstnCallListListViewEx.Items.Count; index++)
            {
				if (pstnCallListListViewEx.Items[index].Selected == true)
				{
					for (subindex = 0; subindex < parentForm.callScheduler.callOutList.Count; subindex++)
					{
                        if (parentForm.callScheduler.callOutList.GetAt(subindex, ref listItem) == true &&
							listItem.locationName == pstnCallListListViewEx.Items[index].Text)
                        {
                            listItem.callOutNextCallTimeTicks = currentTimeTicks;
                            // listItem is a copy, so the new time is stored only through
                            // UpdateCallItem.
                            parentForm.callScheduler.callOutList.UpdateCallItem(listItem);
                        }
					}
				}
			}

            // The Direct tab is handled the same way; an entry selected on both tabs is updated
            // twice with the same time.
            for (index = 0; index < directCallListListViewEx.Items.Count; index++)
            {
                if (directCallListListViewEx.Items[index].Selected == true)
                {
                    for (subindex = 0; subindex < parentForm.callScheduler.callOutList.Count; subindex++)
                    {
                        if (parentForm.callScheduler.callOutList.GetAt(subindex, ref listItem) == true &&
                            listItem.locationName == directCallListListViewEx.Items[index].Text)
                        {
                            listItem.callOutNextCallTimeTicks = currentTimeTicks;
                            parentForm.callScheduler.callOutList.UpdateCallItem(listItem);
                        }
                    }
                }
            }

            parentForm.SetPortCallItems();

			this.Close();
		}

		/// <summary>
		/// Closes the form without changing any entry.
		/// </summary>
		private void okbutton_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components are disposed only on an explicit Dispose, not during finalization.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageDirect = new System.Windows.Forms.TabPage();
            this.directCallListListViewEx = new CustomListView.ListViewEx();
            this.tabPagePSTNModem = new System.Windows.Forms.TabPage();
            this.pstnCallListListViewEx = new CustomListView.ListViewEx();
            this.aboutFooterGrouper = new CodeVendor.Controls.Grouper();
            this.okbutton = new System.Windows.Forms.Button();
            this.forceCallButton = new System.Windows.Forms.Button();
            this.CallListHeader = new CodeVendor.Controls.Grouper();
            this.tabControl1.SuspendLayout();
            this.tabPageDirect.SuspendLayout();
            this.tabPagePSTNModem.SuspendLayout();
            this.aboutFooterGrouper.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPageDirect);
            this.tabControl1.Controls.Add(this.tabPagePSTNModem);
            this.tabControl1.Location = new System.Drawing.Point(5, 60);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(515, 180);
            this.tabControl1.TabIndex = 7;
            // 
            // tabPageDirect
            // 
            this.tabPageDirect.Controls.Add(this.directCallListListViewEx);
            this.tabPageDirect.Location = new System.Drawing.Point(4, 22);
            this.tabPageDirect.Name = "tabPageDirect";
            this.tabPageDirect.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageDirect.Size = new System.Drawing.Size(507, 154);
            this.tabPageDirect.TabIndex = 1;
            this.tabPageDirect.Text = "<Direct>";
            this.tabPageDirect.UseVisualStyleBackColor = true;
            // 
            // directCallListListViewEx
            // 
            this.directCallListListViewEx.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.directCallListListViewEx.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.directCallListListViewEx.Location = new System.Drawing.Point(3, 12);
            this.directCallListListViewEx.Name = "directCallListListViewEx";
            this.directCallListListViewEx.OwnerDraw = true;
            this.directCallListListViewEx.Size = new System.Drawing.Size(500, 130);
            this.directCallListListViewEx.TabIndex = 7;
            this.directCallListListViewEx.UseCompatibleStateImageBehavior = false;
            // 
            // tabPagePSTNModem
            // 
            this.tabPagePSTNModem.Controls.Add(this.pstnCallListListViewEx);
            this.tabPagePSTNModem.Location = new System.Drawing.Point(4, 22);
            this.tabPagePSTNModem.Name = "tabPagePSTNModem";
            this.tabPagePSTNModem.Padding = new System.Windows.Forms.Padding(3);
            this.tabPagePSTNModem.Size = new System.Drawing.Size(507, 154);
            this.tabPagePSTNModem.TabIndex = 0;
            this.tabPagePSTNModem.Text = "<PSTN Modem>";
            this.tabPagePSTNModem.UseVisualStyleBackColor = true;
            // 
            // pstnCallListListViewEx
            // 
            this.pstnCallListListViewEx.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pstnCallListListViewEx.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.pstnCallListListViewEx.Location = new System.Drawing.Point(5, 10);
            this.pstnCallListListViewEx.Name = "pstnCallListListViewEx";
            this.pstnCallListListViewEx.OwnerDraw = true;
            this.pstnCallListListViewEx.Size = new System.Drawing.Size(500, 130);
            this.pstnCallListListViewEx.TabIndex = 6;
            this.pstnCallListListViewEx.UseCompatibleStateImageBehavior = false;
            // 
            // aboutFooterGrouper
            // 
            this.aboutFooterGrouper.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.aboutFooterGrouper.BackgroundGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.aboutFooterGrouper.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Vertical;
            this.aboutFooterGrouper.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(223)))), ((int)(((byte)(223)))));
            this.aboutFooterGrouper.BorderThickness = 1F;
            this.aboutFooterGrouper.Controls.Add(this.okbutton);
            this.aboutFooterGrouper.Controls.Add(this.forceCallButton);
            this.aboutFooterGrouper.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.aboutFooterGrouper.ForeColor = System.Drawing.Color.White;
            this.aboutFooterGrouper.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.None;
            this.aboutFooterGrouper.GroupTextBoxColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.aboutFooterGrouper.GroupTextBoxFullWidth = true;
            this.aboutFooterGrouper.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(72)))), ((int)(((byte)(117)))));
            this.aboutFooterGrouper.GroupTextBoxHeightOffset = 0;
            this.aboutFooterGrouper.GroupTextBoxIcon = null;
            this.aboutFooterGrouper.GroupTextBoxImage = null;
            this.aboutFooterGrouper.GroupTextBoxPaint = true;
            this.aboutFooterGrouper.GroupTextBoxTextColor = System.Drawing.Color.White;
            this.aboutFooterGrouper.GroupTextBoxTitle = "";
            this.aboutFooterGrouper.GroupTextDescriptionBoxTitle = "";
            this.aboutFooterGrouper.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.GroupTextBox;
            this.aboutFooterGrouper.Location = new System.Drawing.Point(0, 248);
            this.aboutFooterGrouper.Name = "aboutFooterGrouper";
            this.aboutFooterGrouper.Padding = new System.Windows.Forms.Padding(20);
            this.aboutFooterGrouper.RoundBottomLeftCorner = false;
            this.aboutFooterGrouper.RoundBottomRightCorner = false;
            this.aboutFooterGrouper.RoundCorners = 10;
            this.aboutFooterGrouper.RoundTopLeftCorner = false;
            this.aboutFooterGrouper.RoundTopRightCorner = false;
            this.aboutFooterGrouper.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(78)))), ((int)(((byte)(118)))));
            this.aboutFooterGrouper.ShadowControl = false;
            this.aboutFooterGrouper.ShadowThickness = 2;
            this.aboutFooterGrouper.Size = new System.Drawing.Size(522, 35);
            this.aboutFooterGrouper.TabIndex = 5;
            // 
            // okbutton
            // 
            this.okbutton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okbutton.ForeColor = System.Drawing.SystemColors.WindowText;
            this.okbutton.Location = new System.Drawing.Point(440, 5);
            this.okbutton.Name = "okbutton";
            this.okbutton.Size = new System.Drawing.Size(75, 23);
            this.okbutton.TabIndex = 1;
            this.okbutton.Text = "<OK>";
            this.okbutton.UseVisualStyleBackColor = true;
            this.okbutton.Click += new System.EventHandler(this.okbutton_Click);
            // 
            // forceCallButton
            // 
            this.forceCallButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.forceCallButton.ForeColor = System.Drawing.SystemColors.WindowText;
            this.forceCallButton.Location = new System.Drawing.Point(10, 5);
            this.forceCallButton.Name = "forceCallButton";
            this.forceCallButton.Size = new System.Drawing.Size(75, 23);
            this.forceCallButton.TabIndex = 0;
            this.forceCallButton.Text = "<Force Call>";
            this.forceCallButton.UseVisualStyleBackColor = true;
            this.forceCallButton.Click += new System.EventHandler(this.forceCallButton_Click);
            // 
            // CallListHeader
            // 
            this.CallListHeader.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(72)))), ((int)(((byte)(117)))));
            this.CallListHeader.BackgroundGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(166)))), ((int)(((byte)(191)))));
            this.CallListHeader.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.None;
            this.CallListHeader.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(72)))), ((int)(((byte)(117)))));
            this.CallListHeader.BorderThickness = 1F;
            this.CallListHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.CallListHeader.ForeColor = System.Drawing.Color.White;
            this.CallListHeader.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.None;
            this.CallListHeader.GroupTextBoxColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(72)))), ((int)(((byte)(117)))));
            this.CallListHeader.GroupTextBoxFullWidth = true;
            this.CallListHeader.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(72)))), ((int)(((byte)(117)))));
            this.CallListHeader.GroupTextBoxHeightOffset = 0;
            this.CallListHeader.GroupTextBoxIcon = null;
            this.CallListHeader.GroupTextBoxImage = null;
            this.CallListHeader.GroupTextBoxPaint = true;
            this.CallListHeader.GroupTextBoxTextColor = System.Drawing.Color.White;
            this.CallListHeader.GroupTextBoxTitle = "<Call List>";
            this.CallListHeader.GroupTextDescriptionBoxTitle = "<>";
            this.CallListHeader.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.GroupBox;
            this.CallListHeader.Location = new System.Drawing.Point(0, 0);
            this.CallListHeader.Name = "CallListHeader";
            this.CallListHeader.Padding = new System.Windows.Forms.Padding(20);
            this.CallListHeader.RoundBottomLeftCorner = true;
            this.CallListHeader.RoundBottomRightCorner = true;
            this.CallListHeader.RoundCorners = 10;
            this.CallListHeader.RoundTopLeftCorner = false;
            this.CallListHeader.RoundTopRightCorner = false;
            this.CallListHeader.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(161)))), ((int)(((byte)(171)))), ((int)(((byte)(181)))));
            this.CallListHeader.ShadowControl = true;
            this.CallListHeader.ShadowThickness = 2;
            this.CallListHeader.Size = new System.Drawing.Size(522, 55);
            this.CallListHeader.TabIndex = 4;
            // 
            // FormCallList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(522, 283);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.aboutFooterGrouper);
            this.Controls.Add(this.CallListHeader);
            this.Name = "FormCallList";
            this.Text = "FormCallList";
            this.Load += new System.EventHandler(this.FormCallList_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPageDirect.ResumeLayout(false);
            this.tabPagePSTNModem.ResumeLayout(false);
            this.aboutFooterGrouper.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
