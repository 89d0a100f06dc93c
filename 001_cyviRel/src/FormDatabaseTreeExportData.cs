/*
 * Shows a modal dialog where the user picks the time period and export types for a data export,
 * then writes the choices back to the configuration store. The constructor loads the saved
 * settings into static fields only once per process, so later instances show whatever the last OK
 * stored. The Load handler builds a custom list view of prompt, combo, numeric, date, time and
 * check cells and keeps each cell's long reference in a field. The mask-update methods and the OK
 * handler use those references to hide cells and read values back. Changing either combo raises
 * ExportConfigUserEvent, which re-masks the dependent cells. OK checks that at least one export
 * type is chosen, stores everything and closes with DialogResult.OK.
 */
using System;

namespace cyviRel
{
	public class FormDatabaseTreeExportData : System.Windows.Forms.Form
	{
		private CodeVendor.Controls.Grouper grouper2;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private CodeVendor.Controls.Grouper exportDataHeaderGrouper;
		private CustomListView.ListViewEx listViewExExportPeriod;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Because every setting field is static and guarded by initialised, the configuration is
		/// read only on the first construction. Later dialogs reuse the static values, which
		/// OnButtonOKClick keeps in step with what it writes to the configuration.
		/// </summary>
		public FormDatabaseTreeExportData()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ShowInTaskbar = false;
			// set defaults
			if (initialised == false)
			{
				initialised = true;
				// The filename mode starts as useDatabase and all export types start unchecked.
				// These values are never read from the configuration here, so the first dialog
				// always shows them.
				exportTypeAndFilenameOverride.FilenameMode = 
					ConfigurationStore.Configuration.ExportFilenameModes.useDatabase;
				exportTypeAndFilenameOverride.UseFilenameSuffix = false;
				exportTypeAndFilenameOverride.LmarsExport = false;
				exportTypeAndFilenameOverride.CsvExport = false;
				exportTypeAndFilenameOverride.WesnetExport = false;
				exportTypeAndFilenameOverride.CsvMultipleFilesExport = false;
				dataSelectionMode = ConfigurationStore.Configuration.GetInstance().GetDataExportMode();
				exportDayCount = ConfigurationStore.Configuration.GetInstance().GetDataExportDayCount();
				ConfigurationStore.Configuration.GetInstance().GetDataExportFromDate(out exportFromDay, out exportFromMonth, out exportFromYear);
				ConfigurationStore.Configuration.GetInstance().GetDataExportStartDate(out exportStartDay, out exportStartMonth, out exportStartYear);
				ConfigurationStore.Configuration.GetInstance().GetDataExportEndDate(out exportEndDay, out exportEndMonth, out exportEndYear);
				// The time getters and setters take their parts in second, minute, hour order, not
				// hour first; the same order is kept when building and reading the time cells.
				ConfigurationStore.Configuration.GetInstance().GetDataExportStartTime(out exportStartSecond, out exportStartMinute, out exportStartHour);
				ConfigurationStore.Configuration.GetInstance().GetDataExportEndTime(out exportEndSecond, out exportEndMinute, out exportEndHour);
			}
		}

		/// <summary>
		/// Builds the whole editing grid each time the form loads, seeding every cell from the
		/// static fields. The mask-update calls come after the cells they mask exist, because they
		/// act on the stored cell references.
		/// </summary>
		private void OnFormDatabaseTreeExportDataLoad(object sender, System.EventArgs e)
		{
			this.buttonOK.Text = WordFiles.Words.GetText(90);
			this.buttonCancel.Text = WordFiles.Words.GetText(91);
            this.Text = WordFiles.Words.GetText(134);
			exportDataHeaderGrouper.GroupTextBoxTitle = WordFiles.Words.GetText(134);
			exportDataHeaderGrouper.GroupTextDescriptionBoxTitle = "";
			// Items, groups and columns are cleared so the grid is built from an empty list view.
			this.listViewExExportPeriod.Items.Clear();
			this.listViewExExportPeriod.Groups.Clear();
			this.listViewExExportPeriod.Columns.Clear();
			this.listViewExExportPeriod.GridLines = false;
			// set the up the columns
			this.listViewExExportPeriod.Columns.Add("Parameter", 100,  System.Windows.Forms.HorizontalAlignment.Left);
			// The columns have no visible header because the designer sets HeaderStyle to None.
			this.listViewExExportPeriod.Columns.Add("Value", 100,  System.Windows.Forms.HorizontalAlignment.Left);
			this.listViewExExportPeriod.Columns.Add("Value", 150,  System.Windows.Forms.HorizontalAlignment.Left);
			this.listViewExExportPeriod.Columns.Add("Value", 100,  System.Windows.Forms.HorizontalAlignment.Left);
			this.listViewExExportPeriod.Columns.Add("Value", 150, System.Windows.Forms.HorizontalAlignment.Left);
			// This subscription is the only route by which combo changes re-mask the dependent
			// cells.
			this.listViewExExportPeriod.OnUserEvent += 
				new CustomListView.ListViewEx.UserEvent(ExportConfigUserEvent);
			System.Windows.Forms.ListViewItem seperatorItem;
			seperatorItem = this.listViewExExportPeriod.CreateListSeperatorItem(WordFiles.Words.GetText(488), 2);
			this.listViewExExportPeriod.CreateListSeperatorItemSpacers(ref seperatorItem, 3);
			System.Windows.Forms.ListViewItem filenameModeItem;
			filenameModeItem = this.listViewExExportPeriod.CreateListItem(WordFiles.Words.GetTextPrompt(489));
			string[] filenameModes = {WordFiles.Words.GetText(490),
									   WordFiles.Words.GetText(491),
									   WordFiles.Words.GetText(492)};
			// These are the values the combo reports back for each entry, and
			// ExportConfigUserEvent and OnButtonOKClick cast them straight to ExportFilenameModes,
			// so they must match that enum's numbering.
			int[] filenameModeValues = {0, 1, 2};
			cellFilenameModeCombo = this.listViewExExportPeriod.CreateListComboSubItem(
				ref filenameModeItem,
				filenameModes, filenameModeValues,
				(int)exportTypeAndFilenameOverride.FilenameMode, 2, "");
			System.Windows.Forms.ListViewItem suffixItem;
			suffixItem = this.listViewExExportPeriod.CreateListItem("");
			cellSuffixCheck = this.listViewExExportPeriod.CreateListCheckItem(ref suffixItem,
				WordFiles.Words.GetText(493),
				exportTypeAndFilenameOverride.UseFilenameSuffix, 2, "");
			// Must run after the suffix check cell exists, because it masks or unmasks
			// cellSuffixCheck according to the current filename mode.
			this.UpdateFilenameModeFields(exportTypeAndFilenameOverride.FilenameMode);
			this.listViewExExportPeriod.CreateListItem("");
			seperatorItem = this.listViewExExportPeriod.CreateListSeperatorItem(WordFiles.Words.GetText(473), 2);
			this.listViewExExportPeriod.CreateListSeperatorItemSpacers(ref seperatorItem, 3);
			System.Windows.Forms.ListViewItem timePeriodItem;
			timePeriodItem = this.listViewExExportPeriod.CreateListItem(WordFiles.Words.GetTextPrompt(426));
			string[] timePeriodSelect = {WordFiles.Words.GetText(251),
										  WordFiles.Words.GetText(273),
										  WordFiles.Words.GetText(274),
										  WordFiles.Words.GetText(275),
										  WordFiles.Words.GetText(276),
										  WordFiles.Words.GetText(277),
										  WordFiles.Words.GetText(278),
										  WordFiles.Words.GetText(279),
										  WordFiles.Words.GetText(280),
										  WordFiles.Words.GetText(506),
										  WordFiles.Words.GetText(281)};
			// Display order and value order differ at the end: the tenth entry (text 506) reports
			// 10 and the last entry (text 281) reports 9. Choosing the tenth entry therefore gives
			// newSelection 10, which is cast to DataSelectionMethod.
			int[] timePeriodModeValues = {0, 1, 2, 3, 4, 5, 6, 7, 8, 10, 9};
			cellExportSelectionMode = this.listViewExExportPeriod.CreateListComboSubItem(
				ref timePeriodItem,
				timePeriodSelect, timePeriodModeValues,
				(int)dataSelectionMode, 2, "");
			System.Windows.Forms.ListViewItem exportOptionsItem;
			exportOptionsItem = this.listViewExExportPeriod.CreateListItem("");
			cellExportLastDaysPrompt = this.listViewExExportPeriod.CreateListPromptSubItem(
				ref exportOptionsItem,
				WordFiles.Words.GetTextPrompt(282), 1, "");
			// The label cells are made read-only so only the value cells beside them can be
			// edited.
			this.listViewExExportPeriod.MakeCellEditable(
				this.cellExportLastDaysPrompt, false);
			// The day count is edited as a number from 1 to 99999 and starts from the stored
			// exportDayCount.
			cellExportSelectionDayCount = this.listViewExExportPeriod.CreateListNumericSubItem(
				ref exportOptionsItem, exportDayCount, 1, 99999, "");
			cellExportFromDatePrompt = this.listViewExExportPeriod.CreateListPromptSubItem(
				ref exportOptionsItem,
				WordFiles.Words.GetTextPrompt(283), 1, "");
			this.listViewExExportPeriod.MakeCellEditable(
				this.cellExportFromDatePrompt, false);
			cellExportFromDate = this.listViewExExportPeriod.CreateListDateSubItem(
				ref exportOptionsItem, exportFromDay, exportFromMonth, exportFromYear);
            
			System.Windows.Forms.ListViewItem exportOptionsItem2;
			exportOptionsItem2 = this.listViewExExportPeriod.CreateListItem("");
			cellExportStartDatePrompt = this.listViewExExportPeriod.CreateListPromptSubItem(
				ref exportOptionsItem2,
				WordFiles.Words.GetTextPrompt(284), 1, "");
			this.listViewExExportPeriod.MakeCellEditable(
				this.cellExportStartDatePrompt, false);
			cellExportStartDate = this.listViewExExportPeriod.CreateListDateSubItem(
				ref exportOptionsItem2, 
				exportStartDay,
				exportStartMonth,
				exportStartYear);
			cellExportStartTimePrompt = this.listViewExExportPeriod.CreateListPromptSubItem(
				ref exportOptionsItem2,
				WordFiles.Words.GetTextPrompt(75), 1, "");
			this.listViewExExportPeriod.MakeCellEditable(
				this.cellExportStartTimePrompt, false);
			// The time is passed as second, minute, hour to match the configuration's order.
			cellExportStartTime = this.listViewExExportPeriod.CreateListTimeSubItem(
				ref exportOptionsItem2, 
				exportStartSecond, 
				exportStartMinute, 
				exportStartHour);

			System.Windows.Forms.ListViewItem exportOptionsItem3;
			exportOptionsItem3 = this.listViewExExportPeriod.CreateListItem("");
			cellExportEndDatePrompt = this.listViewExExportPeriod.CreateListPromptSubItem(
				ref exportOptionsItem3,
				WordFiles.Words.GetTextPrompt(285), 1, "");
			this.listViewExExportPeriod.MakeCellEditable(
				this.cellExportEndDatePrompt, false);
			cellExportEndDate = this.listViewExExportPeriod.CreateListDateSubItem(
				ref exportOptionsItem3,
				exportEndDay, exportEndMonth, exportEndYear);
			cellExportEndTimePrompt = this.listViewExExportPeriod.CreateListPromptSubItem(
				ref exportOptionsItem3,
				WordFiles.Words.GetTextPrompt(436), 1, "");
			this.listViewExExportPeriod.MakeCellEditable(
				this.cellExportEndTimePrompt, false);
			cellExportEndTime = this.listViewExExportPeriod.CreateListTimeSubItem(
				ref exportOptionsItem3, 
				exportEndSecond, 
				exportEndMinute, 
				exportEndHour);

			// Runs only once every period cell exists, because it masks or unmasks all twelve of
			// them for the stored selection mode.
			this.UpdateExportSelectionFields(dataSelectionMode);
			this.listViewExExportPeriod.CreateListItem("");
			// This separator row is kept in a field so UpdateExportTypeFields can find it again
			// and rewrite its heading text.
			exportTypeItem = this.listViewExExportPeriod.CreateListSeperatorItem(WordFiles.Words.GetText(494), 2);
			this.listViewExExportPeriod.CreateListSeperatorItemSpacers(ref exportTypeItem, 3);
			// Each check label is text 402 with a format suffix appended, for example text 402
			// followed by " - CSV".
			string exportName = WordFiles.Words.GetText(402);
			exportName += " - LMARS";
			System.Windows.Forms.ListViewItem enableLMARSImportItem;
			enableLMARSImportItem = this.listViewExExportPeriod.CreateListItem("");
			cellExportLMARSEnableCheck = this.listViewExExportPeriod.CreateListCheckItem(ref enableLMARSImportItem,
				exportName,
				exportTypeAndFilenameOverride.LmarsExport, 2, "");
			exportName = WordFiles.Words.GetText(402);
			exportName += " - CSV";
			System.Windows.Forms.ListViewItem enableCSVImportItem;
			enableCSVImportItem = this.listViewExExportPeriod.CreateListItem("");
			cellExportCSVEnableCheck = this.listViewExExportPeriod.CreateListCheckItem(ref enableCSVImportItem,
				exportName,
				exportTypeAndFilenameOverride.CsvExport, 2, "");
			exportName = WordFiles.Words.GetText(402);
			exportName += " - WESNET";
			System.Windows.Forms.ListViewItem enableWESNETImportItem;
			enableWESNETImportItem = this.listViewExExportPeriod.CreateListItem("");
			cellExportWESNETEnableCheck = this.listViewExExportPeriod.CreateListCheckItem(ref enableWESNETImportItem,
				exportName,
				exportTypeAndFilenameOverride.WesnetExport, 2, "");
			// Applies the export-type masking and heading text for the stored filename mode, now
			// that the three check cells and the separator exist.
			this.UpdateExportTypeFields(exportTypeAndFilenameOverride.FilenameMode);
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            listViewExExportPeriod = new CustomListView.ListViewEx();
            grouper2 = new CodeVendor.Controls.Grouper();
            buttonCancel = new System.Windows.Forms.Button();
            buttonOK = new System.Windows.Forms.Button();
            exportDataHeaderGrouper = new CodeVendor.Controls.Grouper();
            grouper2.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewExExportPeriod
            // 
            listViewExExportPeriod.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            listViewExExportPeriod.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F);
            listViewExExportPeriod.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            listViewExExportPeriod.HideSelection = false;
            listViewExExportPeriod.Location = new System.Drawing.Point(10, 70);
            listViewExExportPeriod.Name = "listViewExExportPeriod";
            listViewExExportPeriod.OwnerDraw = true;
            listViewExExportPeriod.Size = new System.Drawing.Size(629, 386);
            listViewExExportPeriod.TabIndex = 0;
            listViewExExportPeriod.UseCompatibleStateImageBehavior = false;
            listViewExExportPeriod.View = System.Windows.Forms.View.Details;
            // 
            // grouper2
            // 
            grouper2.BackgroundColor = System.Drawing.Color.FromArgb(240, 240, 240);
            grouper2.BackgroundGradientColor = System.Drawing.Color.FromArgb(240, 240, 240);
            grouper2.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Vertical;
            grouper2.BorderColor = System.Drawing.Color.FromArgb(223, 223, 223);
            grouper2.BorderThickness = 1F;
            grouper2.Controls.Add(buttonCancel);
            grouper2.Controls.Add(buttonOK);
            grouper2.Dock = System.Windows.Forms.DockStyle.Bottom;
            grouper2.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
            grouper2.GroupTextBoxColor = System.Drawing.Color.FromArgb(240, 240, 240);
            grouper2.GroupTextBoxFullWidth = true;
            grouper2.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(4, 72, 117);
            grouper2.GroupTextBoxHeightOffset = 0;
            grouper2.GroupTextBoxIcon = null;
            grouper2.GroupTextBoxImage = null;
            grouper2.GroupTextBoxPaint = true;
            grouper2.GroupTextBoxTextColor = System.Drawing.Color.White;
            grouper2.GroupTextBoxTitle = "";
            grouper2.GroupTextDescriptionBoxTitle = "";
            grouper2.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.NoBorder;
            grouper2.Location = new System.Drawing.Point(0, 465);
            grouper2.Name = "grouper2";
            grouper2.Padding = new System.Windows.Forms.Padding(20);
            grouper2.RoundBottomLeftCorner = false;
            grouper2.RoundBottomRightCorner = false;
            grouper2.RoundCorners = 10;
            grouper2.RoundTopLeftCorner = false;
            grouper2.RoundTopRightCorner = false;
            grouper2.ShadowColor = System.Drawing.Color.FromArgb(240, 240, 240);
            grouper2.ShadowControl = false;
            grouper2.ShadowThickness = 2;
            grouper2.Size = new System.Drawing.Size(648, 44);
            grouper2.TabIndex = 16;
            // 
            // buttonCancel
            // 
            buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            buttonCancel.Location = new System.Drawing.Point(561, 10);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(75, 23);
            buttonCancel.TabIndex = 2;
            buttonCancel.Text = "<Cancel>";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += new System.EventHandler(OnButtonCancelClick);
            // 
            // buttonOK
            // 
            buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            buttonOK.Location = new System.Drawing.Point(476, 10);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new System.Drawing.Size(75, 23);
            buttonOK.TabIndex = 3;
            buttonOK.Text = "<OK>";
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += new System.EventHandler(OnButtonOKClick);
            // 
            // exportDataHeaderGrouper
            // 
            exportDataHeaderGrouper.BackgroundColor = System.Drawing.Color.FromArgb(0, 108, 143);
            exportDataHeaderGrouper.BackgroundGradientColor = System.Drawing.Color.FromArgb(127, 166, 191);
            exportDataHeaderGrouper.BackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
            exportDataHeaderGrouper.BorderColor = System.Drawing.Color.FromArgb(0, 108, 143);
            exportDataHeaderGrouper.BorderThickness = 1F;
            exportDataHeaderGrouper.Dock = System.Windows.Forms.DockStyle.Top;
            exportDataHeaderGrouper.GroupTextBoxBackgroundGradientMode = CodeVendor.Controls.Grouper.FillGradientMode.Horizontal;
            exportDataHeaderGrouper.GroupTextBoxColor = System.Drawing.Color.FromArgb(0, 108, 143);
            exportDataHeaderGrouper.GroupTextBoxFullWidth = true;
            exportDataHeaderGrouper.GroupTextBoxGradientColor = System.Drawing.Color.FromArgb(0, 108, 143);
            exportDataHeaderGrouper.GroupTextBoxHeightOffset = 0;
            exportDataHeaderGrouper.GroupTextBoxIcon = null;
            exportDataHeaderGrouper.GroupTextBoxImage = null;
            exportDataHeaderGrouper.GroupTextBoxPaint = true;
            exportDataHeaderGrouper.GroupTextBoxTextColor = System.Drawing.Color.White;
            exportDataHeaderGrouper.GroupTextBoxTitle = "<Export Data>";
            exportDataHeaderGrouper.GroupTextDescriptionBoxTitle = "<graph title>";
            exportDataHeaderGrouper.GroupTypeMode = CodeVendor.Controls.Grouper.GroupType.LeaveGroupPaint;
            exportDataHeaderGrouper.Location = new System.Drawing.Point(0, 0);
            exportDataHeaderGrouper.Name = "exportDataHeaderGrouper";
            exportDataHeaderGrouper.Padding = new System.Windows.Forms.Padding(20);
            exportDataHeaderGrouper.RoundBottomLeftCorner = true;
            exportDataHeaderGrouper.RoundBottomRightCorner = true;
            exportDataHeaderGrouper.RoundCorners = 10;
            exportDataHeaderGrouper.RoundTopLeftCorner = false;
            exportDataHeaderGrouper.RoundTopRightCorner = false;
            exportDataHeaderGrouper.ShadowColor = System.Drawing.Color.FromArgb(127, 166, 191);
            exportDataHeaderGrouper.ShadowControl = true;
            exportDataHeaderGrouper.ShadowThickness = 2;
            exportDataHeaderGrouper.Size = new System.Drawing.Size(648, 60);
            exportDataHeaderGrouper.TabIndex = 15;
            // 
            // FormDatabaseTreeExportData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(648, 509);
            this.Controls.Add(listViewExExportPeriod);
            this.Controls.Add(grouper2);
            this.Controls.Add(exportDataHeaderGrouper);
            this.MinimizeBox = false;
            this.Name = "FormDatabaseTreeExportData";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "FormDatabaseTreeExportData";
            this.Load += new System.EventHandler(this.OnFormDatabaseTreeExportDataLoad);
            grouper2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
		#endregion

		/// <summary>
		/// The period settings are static, so they outlive any one dialog and are shared by every
		/// instance. They are filled from the configuration once and then overwritten by each OK.
		/// </summary>
		private static ConfigurationStore.Configuration.DataSelectionMethod dataSelectionMode;
		private static int exportDayCount = 0;
		private static int exportFromDay = 0;
		private static int exportFromMonth = 0;
		private static int exportFromYear = 0;

		private static int exportStartDay = 0;
		private static int exportStartMonth = 0;
		private static int exportStartYear = 0;

		private static int exportEndDay = 0;
		private static int exportEndMonth = 0;
		private static int exportEndYear = 0;

		/// <summary>
		/// The start and end times are stored in separate hour, minute and second fields. They are
		/// passed to the list view and the configuration in second, minute, hour order.
		/// </summary>
		private static int exportStartHour = 0;
		private static int exportStartMinute = 0;
		private static int exportStartSecond = 0;

		private static int exportEndHour = 0;
		private static int exportEndMinute = 0;
		private static int exportEndSecond = 0;

		/// <summary>
		/// Each long is a cell reference returned by a ListViewEx create call. It identifies the
		/// cell to MaskCell, the Get* readers and the user-event comparison.
		/// </summary>
		private long cellFilenameModeCombo;
		private long cellSuffixCheck;

		private long cellExportSelectionMode;
		private long cellExportSelectionDayCount;
		private long cellExportLastDaysPrompt;
		private long cellExportFromDatePrompt;
		private long cellExportFromDate;
		private long cellExportStartDatePrompt;
		private long cellExportStartDate;
		private long cellExportEndDatePrompt;
		private long cellExportEndDate;
		private long cellExportStartTimePrompt;
		private long cellExportStartTime;
		private long cellExportEndTimePrompt;
		private long cellExportEndTime;
		/// <summary>
		/// The export-type separator row, kept so its text can be changed when the filename mode
		/// changes.
		/// </summary>
		private System.Windows.Forms.ListViewItem exportTypeItem;
				

		private long cellExportLMARSEnableCheck;
		private long cellExportCSVEnableCheck;
		private long cellExportWESNETEnableCheck;

		/// <summary>
		/// Readonly fixes only the reference. The object's properties are changed in the
		/// constructor and on OK, and this same object is handed to SetExportOverride.
		/// </summary>
		private static readonly cyviRel.Configurations.ExportTypeAndFilenameOverride exportTypeAndFilenameOverride = new cyviRel.Configurations.ExportTypeAndFilenameOverride();

		/// <summary>
		/// Set by the first constructor, so the configuration defaults are loaded only once per
		/// process.
		/// </summary>
		private static bool initialised = false;

		/// <summary>
		/// With the database filename mode, all three export-type checks are masked and the heading
		/// reads prompt 494 plus the first filename-mode label (text 490). With any other mode, the
		/// checks are unmasked and the heading is plain text 494.
		/// </summary>
		private void UpdateExportTypeFields(ConfigurationStore.Configuration.ExportFilenameModes currentMode)
		{
			string tempString = "";
			switch (currentMode)
			{
				case ConfigurationStore.Configuration.ExportFilenameModes.useDatabase:
					this.listViewExExportPeriod.MaskCell(cellExportLMARSEnableCheck, true);
					this.listViewExExportPeriod.MaskCell(cellExportCSVEnableCheck, true);
					this.listViewExExportPeriod.MaskCell(cellExportWESNETEnableCheck, true);
					tempString = WordFiles.Words.GetTextPrompt(494);
					tempString += " ";
					tempString += WordFiles.Words.GetText(490);
					break;
				case ConfigurationStore.Configuration.ExportFilenameModes.LocationNameFileNumber:
				case ConfigurationStore.Configuration.ExportFilenameModes.SerialNumberFileNumber:
				default:
					this.listViewExExportPeriod.MaskCell(cellExportLMARSEnableCheck, false);
					this.listViewExExportPeriod.MaskCell(cellExportCSVEnableCheck, false);
					this.listViewExExportPeriod.MaskCell(cellExportWESNETEnableCheck, false);
					tempString = WordFiles.Words.GetText(494);
					break;
			}
			// Depends on exportTypeItem having been set and added by the Load handler, so this
			// method must not run before the grid is built.
			int seperatorPos = this.listViewExExportPeriod.Items.IndexOf(exportTypeItem);
			// move to cell
			this.listViewExExportPeriod.Items[seperatorPos].Text = tempString;
			this.listViewExExportPeriod.Refresh();
			return;
 
		}

		/// <summary>
		/// Handles edits from any cell but acts only on the two combos; all other cells are ignored
		/// here. Nothing is saved at this point: the changed values are only read back by
		/// OnButtonOKClick.
		/// </summary>
		private void ExportConfigUserEvent(object sender, System.EventArgs e)
		{
			// user event on cell
			long cell = this.listViewExExportPeriod.GetUserEventCellItemReference();
			int newSelection;
			string newText;

			if (cell == this.cellFilenameModeCombo)
			{
				// The selection is applied only when the list view reports a combo selection for
				// this event.
				if (this.listViewExExportPeriod.GetUserEventComboSelection(out newText, out newSelection))
				{
					// firstly update fields change
					ConfigurationStore.Configuration.ExportFilenameModes selection =
						(ConfigurationStore.Configuration.ExportFilenameModes)newSelection;
					// A filename mode change affects both the suffix check and the export-type
					// checks, so both mask updates run.
					this.UpdateFilenameModeFields(selection);
					this.UpdateExportTypeFields(selection);
				}
			}
			// user parameter check
			if (cell == this.cellExportSelectionMode)
			{
				if (this.listViewExExportPeriod.GetUserEventComboSelection(out newText, out newSelection))
				{
					this.UpdateExportSelectionFields(
						(ConfigurationStore.Configuration.DataSelectionMethod)newSelection);
				}
			}
		}

		/// <summary>
		/// Shows only the period cells the chosen method needs. Last days from end of file shows
		/// just the day count. Last days from a date adds the from-date. Start to end date shows
		/// the start and end dates. Start to end date and time also shows both times. Any other
		/// method masks all twelve cells.
		/// </summary>
		private void UpdateExportSelectionFields(
			ConfigurationStore.Configuration.DataSelectionMethod currentMode)
		{
			switch (currentMode)
			{
				case ConfigurationStore.Configuration.DataSelectionMethod.lastDaysFromEndOfFile:
					this.listViewExExportPeriod.MaskCell(this.cellExportLastDaysPrompt, false);
					this.listViewExExportPeriod.MaskCell(this.cellExportSelectionDayCount, false);
					this.listViewExExportPeriod.MaskCell(this.cellExportFromDatePrompt, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportFromDate, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportStartDatePrompt, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportStartDate, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportEndDatePrompt, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportEndDate, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportStartTimePrompt, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportStartTime, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportEndTimePrompt, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportEndTime, true);
					break;
				case ConfigurationStore.Configuration.DataSelectionMethod.lastDaysFromDate:
					this.listViewExExportPeriod.MaskCell(this.cellExportLastDaysPrompt, false);
					this.listViewExExportPeriod.MaskCell(this.cellExportSelectionDayCount, false);
					this.listViewExExportPeriod.MaskCell(this.cellExportFromDatePrompt, false);
					this.listViewExExportPeriod.MaskCell(this.cellExportFromDate, false);
					this.listViewExExportPeriod.MaskCell(this.cellExportStartDatePrompt, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportStartDate, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportEndDatePrompt, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportEndDate, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportStartTimePrompt, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportStartTime, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportEndTimePrompt, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportEndTime, true);
					break;

				case ConfigurationStore.Configuration.DataSelectionMethod.startDateToEndDate:
					this.listViewExExportPeriod.MaskCell(this.cellExportLastDaysPrompt, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportSelectionDayCount, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportFromDatePrompt, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportFromDate, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportStartDatePrompt, false);
					this.listViewExExportPeriod.MaskCell(this.cellExportStartDate, false);
					this.listViewExExportPeriod.MaskCell(this.cellExportEndDatePrompt, false);
					this.listViewExExportPeriod.MaskCell(this.cellExportEndDate, false);
					this.listViewExExportPeriod.MaskCell(this.cellExportStartTimePrompt, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportStartTime, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportEndTimePrompt, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportEndTime, true);
					break;

				case ConfigurationStore.Configuration.DataSelectionMethod.startDateTimeToEndDateTime:
					this.listViewExExportPeriod.MaskCell(this.cellExportLastDaysPrompt, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportSelectionDayCount, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportFromDatePrompt, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportFromDate, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportStartDatePrompt, false);
					this.listViewExExportPeriod.MaskCell(this.cellExportStartDate, false);
					this.listViewExExportPeriod.MaskCell(this.cellExportEndDatePrompt, false);
					this.listViewExExportPeriod.MaskCell(this.cellExportEndDate, false);
					this.listViewExExportPeriod.MaskCell(this.cellExportStartTimePrompt, false);
					this.listViewExExportPeriod.MaskCell(this.cellExportStartTime, false);
					this.listViewExExportPeriod.MaskCell(this.cellExportEndTimePrompt, false);
					this.listViewExExportPeriod.MaskCell(this.cellExportEndTime, false);
					break;

				default:
					this.listViewExExportPeriod.MaskCell(this.cellExportLastDaysPrompt, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportSelectionDayCount, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportFromDatePrompt, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportFromDate, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportStartDatePrompt, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportStartDate, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportEndDatePrompt, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportEndDate, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportStartTimePrompt, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportStartTime, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportEndTimePrompt, true);
					this.listViewExExportPeriod.MaskCell(this.cellExportEndTime, true);
					break;
			}
			// Refresh repaints the owner-drawn list so the new mask states are drawn.
			this.listViewExExportPeriod.Refresh();
		}

		/// <summary>
		/// The filename suffix check is masked only in the database filename mode; both named modes
		/// and any other value unmask it.
		/// </summary>
		private void UpdateFilenameModeFields(ConfigurationStore.Configuration.ExportFilenameModes currentMode)
		{
			switch (currentMode)
			{
				case ConfigurationStore.Configuration.ExportFilenameModes.useDatabase:
					this.listViewExExportPeriod.MaskCell(this.cellSuffixCheck, true);
					break;
				case ConfigurationStore.Configuration.ExportFilenameModes.LocationNameFileNumber:
				case ConfigurationStore.Configuration.ExportFilenameModes.SerialNumberFileNumber:
				default:
                    this.listViewExExportPeriod.MaskCell(this.cellSuffixCheck, false);
					break;
			}
			this.listViewExExportPeriod.Refresh();
		}

		/// <summary>
		/// Reads every cell back into the static fields and the configuration, then fills the
		/// export override object. The dialog closes only if at least one export type is checked or
		/// the filename mode is useDatabase.
		/// </summary>
		private void OnButtonOKClick(object sender, System.EventArgs e)
		{
			string unused;
			int value;

			// The combo reports the value from timePeriodModeValues, so the tenth display entry
			// yields 10 here.
			this.listViewExExportPeriod.GetCellComboText(this.cellExportSelectionMode,
				out unused, out value);
			dataSelectionMode = (ConfigurationStore.Configuration.DataSelectionMethod)value;
			ConfigurationStore.Configuration.GetInstance().SetDataExportMode(dataSelectionMode);

			long numberValue;
			this.listViewExExportPeriod.GetCellNumber(this.cellExportSelectionDayCount,
				out numberValue);
			// The number cell returns a long, which is cast to int. The cell's 1 to 99999 range
			// keeps it within int.
			exportDayCount = (int)numberValue;
			ConfigurationStore.Configuration.GetInstance().SetDataExportDayCount(exportDayCount);

			// The out arguments write the static fields directly, so later dialogs start from
			// these values.
			this.listViewExExportPeriod.GetCellDate(this.cellExportFromDate, out exportFromDay, out exportFromMonth, out exportFromYear);
			ConfigurationStore.Configuration.GetInstance().SetDataExportFromDate(exportFromDay, exportFromMonth, exportFromYear);

			this.listViewExExportPeriod.GetCellDate(this.cellExportStartDate, out exportStartDay, out exportStartMonth, out exportStartYear);
			ConfigurationStore.Configuration.GetInstance().SetDataExportStartDate(exportStartDay, exportStartMonth, exportStartYear);

			this.listViewExExportPeriod.GetCellDate(this.cellExportEndDate, out exportEndDay, out exportEndMonth, out exportEndYear);
			// The period settings are written to the configuration before the export-type check
			// below. They stay stored even if that check fails and the dialog remains open.
			ConfigurationStore.Configuration.GetInstance().SetDataExportEndDate(exportEndDay, exportEndMonth, exportEndYear);

			this.listViewExExportPeriod.GetCellTime(this.cellExportStartTime, out exportStartSecond, out exportStartMinute, out exportStartHour);
			ConfigurationStore.Configuration.GetInstance().SetDataExportStartTime(exportStartSecond, exportStartMinute, exportStartHour);

			this.listViewExExportPeriod.GetCellTime(this.cellExportEndTime, out exportEndSecond, out exportEndMinute, out exportEndHour);
			ConfigurationStore.Configuration.GetInstance().SetDataExportEndTime(exportEndSecond, exportEndMinute, exportEndHour);

			// OverrideEnable is set on the shared object before validation. As a result, the
			// object's properties change even when the check below fails.
			exportTypeAndFilenameOverride.OverrideEnable = true;
			int newSelection;
			this.listViewExExportPeriod.GetCellComboText(cellFilenameModeCombo, out unused, out newSelection);
			exportTypeAndFilenameOverride.FilenameMode = 
				(ConfigurationStore.Configuration.ExportFilenameModes)newSelection;

			bool checkValue;
			// The suffix check is read even while masked, so a stale tick is still copied into the
			// override.
			this.listViewExExportPeriod.GetCellCheck(this.cellSuffixCheck, out checkValue);
			exportTypeAndFilenameOverride.UseFilenameSuffix  = checkValue;
			
			// Each export-type check is ORed into oneExportEnabled. Ticking only WESNET, for
			// example, gives false, false, true, so the result is true.
			bool oneExportEnabled = false;
			this.listViewExExportPeriod.GetCellCheck(this.cellExportLMARSEnableCheck, out checkValue);
			oneExportEnabled |= checkValue;
			exportTypeAndFilenameOverride.LmarsExport = checkValue;

			this.listViewExExportPeriod.GetCellCheck(this.cellExportCSVEnableCheck, out checkValue);
			oneExportEnabled |= checkValue;
			exportTypeAndFilenameOverride.CsvExport = checkValue;

			this.listViewExExportPeriod.GetCellCheck(this.cellExportWESNETEnableCheck, out checkValue);
			oneExportEnabled |= checkValue;
			exportTypeAndFilenameOverride.WesnetExport = checkValue;

			// handling filename mode default, there are no options
			if (exportTypeAndFilenameOverride.FilenameMode ==
				ConfigurationStore.Configuration.ExportFilenameModes.useDatabase)
			{
				// In the database filename mode the export-type checks are masked, so no tick is
				// required to continue.
				oneExportEnabled = true;
			}
			if (oneExportEnabled)
			{
				// The override is saved to the configuration only on this success path, before the
				// dialog closes with OK.
				ConfigurationStore.Configuration.GetInstance().SetExportOverride(exportTypeAndFilenameOverride);
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
				this.Close();
			}
			else
			{
				// With no export type chosen, a stop message (text 507, caption text 92) is shown
				// and the dialog stays open for correction.
				System.Windows.Forms.MessageBox.Show(this, 
					WordFiles.Words.GetText(507),
					WordFiles.Words.GetText(92),
					System.Windows.Forms.MessageBoxButtons.OK,		// Box type
					System.Windows.Forms.MessageBoxIcon.Stop);		// Icon type
			}
		}
		
		/// <summary>
		/// Cancel writes nothing back. The static fields keep whatever the last successful or
		/// failed OK stored.
		/// </summary>
		private void OnButtonCancelClick(object sender, System.EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Close();
		}
	}
}
