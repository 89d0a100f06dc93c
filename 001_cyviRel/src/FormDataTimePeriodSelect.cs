/*
 * Runs a modal dialog where the user picks how graph data is selected by time period and edits the
 * matching day count and dates. The constructor keeps the caller's DataPeriodSelection. On Load
 * the editable list is built, its cell handles are stored in the long fields, and a user-event
 * hook is attached. Changing the mode combo re-runs UpdateGraphDataSelectionFields, which masks or
 * unmasks the eight prompt and value cells for that mode. The OK handler copies every cell back
 * into the kept selection and closes with DialogResult.OK, Cancel closes without writing, and
 * GetDataPeriod hands the result back to the caller.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using cyviRel.Configurations;
using WordFiles;
using CustomListView;
using ConfigurationStore;

namespace cyviRel
{
    public partial class FormDataTimePeriodSelect : Form
    {
        /// <summary>
        /// The selection handed in by the caller; it supplies the initial mode, and only the OK
        /// handler overwrites it with the edited values.
        /// </summary>
        DataPeriodSelection dataPeriod;
        /// <summary>
        /// Handles returned by the ListViewEx Create*SubItem calls, one per cell; they stay 0 until
        /// CreateGeneralConfigurationList runs on Load, and they are how later code addresses those
        /// cells.
        /// </summary>
        long cellGraphDataSelectionMode = 0;
        long cellGraphDataSelectionDayCount = 0;
        long cellGraphDataLastDaysPrompt = 0;
        long cellGraphDataFromDatePrompt = 0;
        long cellGraphDataFromDate = 0;
        long cellGraphDataStartDatePrompt = 0;
        long cellGraphDataStartDate = 0;
        long cellGraphDataEndDatePrompt = 0;
        long cellGraphDataEndDate = 0;

        /// <summary>
        /// Only stores the passed selection; nothing from it is shown until Load builds the list.
        /// </summary>
        public FormDataTimePeriodSelect(ref DataPeriodSelection dataTimePeriod)
        {
            InitializeComponent();
            // CenterParent centres the dialog over its owner when it is shown with
            // ShowDialog(owner).
            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
            this.dataPeriod = dataTimePeriod;
        }

        void OnFormDataTimePeriodSelectLoad(object sender, EventArgs e)
        {
            // Texts come from the Words table by numeric id; the same id titles both the window
            // and the header.
            Text = Words.GetText(643);
            this.dataTimePeriodSelectHeader.GroupTextBoxTitle = Words.GetText(643);
            this.dataTimePeriodSelectHeader.GroupTextDescriptionBoxTitle = Words.GetText(644);
            this.dataTimePeriodSelectOKButton.Text = Words.GetText(90); // <OK>
            this.dataTimePeriodSelectCancelButton.Text = Words.GetText(91); // <Cancel>

            CreateGeneralConfigurationList(); // Create: General Configuration Editable List...

            // Hooked after the list is built, so only events raised by later user edits reach
            // OnFormDataTimePeriodUserEvent.
            dataTimePeriodSelectListViewEx.OnUserEvent += new ListViewEx.UserEvent(OnFormDataTimePeriodUserEvent); // Edit: Specific hook handlers...

        } // OnFormDataTimePeriodSelectLoad.

        /// <summary>
        /// Reacts only to events whose cell is the mode combo; edits to other cells are ignored
        /// here and are read back only when OK is pressed.
        /// </summary>
        void OnFormDataTimePeriodUserEvent(object sender, EventArgs e)
        {
            ConfigurationStore.Configuration.DataSelectionMethod newValue;
            string comboString;
            int comboIndex;

            if (dataTimePeriodSelectListViewEx.GetUserEventCellItemReference() == cellGraphDataSelectionMode)
            {
                if (dataTimePeriodSelectListViewEx.GetUserEventComboSelection(out comboString,out comboIndex))
                {
                    // The combo index is cast straight to the enum, the same conversion the OK
                    // handler uses, so the masking matches the mode that will be saved.
                    newValue = (ConfigurationStore.Configuration.DataSelectionMethod)comboIndex;
                    this.UpdateGraphDataSelectionFields(newValue);
                }
            } // Needs: Enabled - Disabled fields...
        }

        void CreateGeneralConfigurationList()
        {
            ConfigurationStore.Configuration.DataSelectionMethod dataSelectionMode; // Single file - Last n days - Date range.
            int dateDay;
            int dateMonth;
            int dateYear;

            // The initial mode comes from the caller's selection, while the day count and dates
            // below come from the Configuration singleton.
            dataSelectionMode = dataPeriod.DataSelectionMode;
            Cursor = Cursors.WaitCursor;
            // Clearing items, groups and columns first rebuilds the list from scratch with no
            // leftover rows.
            this.dataTimePeriodSelectListViewEx.Items.Clear();
            this.dataTimePeriodSelectListViewEx.Groups.Clear();
            this.dataTimePeriodSelectListViewEx.Columns.Clear();
            this.dataTimePeriodSelectListViewEx.GridLines = false; // No Grid Lines.
            // Five headerless columns: a wide label column followed by four value columns for the
            // prompt/value pairs.
            this.dataTimePeriodSelectListViewEx.Columns.Add("", 150, HorizontalAlignment.Left);
            this.dataTimePeriodSelectListViewEx.Columns.Add("", 100, HorizontalAlignment.Left);
            this.dataTimePeriodSelectListViewEx.Columns.Add("", 100, HorizontalAlignment.Left);
            this.dataTimePeriodSelectListViewEx.Columns.Add("", 100, HorizontalAlignment.Left);
            this.dataTimePeriodSelectListViewEx.Columns.Add("", 100, HorizontalAlignment.Left);
            this.dataTimePeriodSelectListViewEx.HeaderStyle = ColumnHeaderStyle.None;

            // Area: General Graphing...
            ListViewItem item = dataTimePeriodSelectListViewEx.CreateListItem(Words.GetTextPrompt(250));
            // Nine localized mode names are paired with the values 1 to 9; the mode from
            // dataPeriod, cast to int, sets the initial choice.
            string[] dataTimePeriodCategoryStrings = { Words.GetText(273), Words.GetText(274), Words.GetText(275), Words.GetText(276), Words.GetText(277), Words.GetText(278), Words.GetText(279), Words.GetText(280), Words.GetText(281) };
            int[] dataTimePeriodCategoryValues = { 1, 2, 3, 4, 5, 6, 7, 8, 9 };
            cellGraphDataSelectionMode = dataTimePeriodSelectListViewEx.CreateListComboSubItem(ref item, dataTimePeriodCategoryStrings, dataTimePeriodCategoryValues, (int)dataSelectionMode, 2, "");

            // The second row holds two prompt/value pairs: the last-days count and the from-date.
            ListViewItem item0 = dataTimePeriodSelectListViewEx.CreateListItem("");
            cellGraphDataLastDaysPrompt = dataTimePeriodSelectListViewEx.CreateListPromptSubItem(ref item0, Words.GetTextPrompt(282), 1, "");
            // Prompt cells are labels, so each one is made non-editable right after it is created.
            dataTimePeriodSelectListViewEx.MakeCellEditable(cellGraphDataLastDaysPrompt, false);
            // The day count starts from the stored configuration value and is limited to 1 through
            // 99999, which also keeps the later cast to int in range.
            cellGraphDataSelectionDayCount = dataTimePeriodSelectListViewEx.CreateListNumericSubItem(ref item0, ConfigurationStore.Configuration.GetInstance().GetGraphFileSelectionDayCount(), 1, 99999, "");

            ConfigurationStore.Configuration.GetInstance().GetGraphFileSelectionFromDate(out dateDay, out dateMonth, out dateYear);
            cellGraphDataFromDatePrompt = dataTimePeriodSelectListViewEx.CreateListPromptSubItem(ref item0, Words.GetTextPrompt(283), 1, "");
            dataTimePeriodSelectListViewEx.MakeCellEditable(cellGraphDataFromDatePrompt, false);
            cellGraphDataFromDate = dataTimePeriodSelectListViewEx.CreateListDateSubItem(ref item0, dateDay, dateMonth, dateYear);

            ConfigurationStore.Configuration.GetInstance().GetGraphFileSelectionStartDate(out dateDay, out dateMonth, out dateYear);
            // The third row holds the start-date and end-date pairs used by the date-range modes.
            ListViewItem item1 = dataTimePeriodSelectListViewEx.CreateListItem("");
            cellGraphDataStartDatePrompt = dataTimePeriodSelectListViewEx.CreateListPromptSubItem(ref item1, Words.GetTextPrompt(284), 1, "");
            dataTimePeriodSelectListViewEx.MakeCellEditable(cellGraphDataStartDatePrompt, false);
            cellGraphDataStartDate = dataTimePeriodSelectListViewEx.CreateListDateSubItem(ref item1, dateDay, dateMonth, dateYear);

            ConfigurationStore.Configuration.GetInstance().GetGraphFileSelectionEndDate(out dateDay, out dateMonth, out dateYear);
            cellGraphDataEndDatePrompt = dataTimePeriodSelectListViewEx.CreateListPromptSubItem(ref item1, Words.GetTextPrompt(285), 1, "");
            dataTimePeriodSelectListViewEx.MakeCellEditable(cellGraphDataEndDatePrompt, false);
            cellGraphDataEndDate = dataTimePeriodSelectListViewEx.CreateListDateSubItem(ref item1, dateDay, dateMonth, dateYear);

            // This first call masks by the configured mode. The call after the blank row repeats
            // it with the caller's mode, and because every case sets all eight cells, that second
            // call decides the final state. Example: configured lastDaysFromEndOfFile and caller
            // startDateToEndDate leave only the start and end date cells unmasked.
            UpdateGraphDataSelectionFields(ConfigurationStore.Configuration.GetInstance().GetGraphFileSelectionMode());

            // Appends an empty trailing row.
            dataTimePeriodSelectListViewEx.CreateListItem("");
            UpdateGraphDataSelectionFields(dataSelectionMode);

            Cursor = Cursors.Arrow;
        } // CreateGeneralConfigurationList.

        /// <summary>
        /// Every branch sets the mask flag of all eight prompt and value cells, so the outcome
        /// depends only on currentMode and not on what was masked before.
        /// </summary>
        void UpdateGraphDataSelectionFields(ConfigurationStore.Configuration.DataSelectionMethod currentMode)
        {
            switch (currentMode)
            {
                // Only the day count pair is left unmasked.
                case ConfigurationStore.Configuration.DataSelectionMethod.lastDaysFromEndOfFile:
                    dataTimePeriodSelectListViewEx.MaskCell(cellGraphDataLastDaysPrompt,false);
                    dataTimePeriodSelectListViewEx.MaskCell(cellGraphDataSelectionDayCount, false);
                    dataTimePeriodSelectListViewEx.MaskCell(cellGraphDataFromDatePrompt, true);
                    dataTimePeriodSelectListViewEx.MaskCell(cellGraphDataFromDate, true);
                    dataTimePeriodSelectListViewEx.MaskCell(cellGraphDataStartDatePrompt, true);
                    dataTimePeriodSelectListViewEx.MaskCell(cellGraphDataStartDate, true);
                    dataTimePeriodSelectListViewEx.MaskCell(cellGraphDataEndDatePrompt, true);
                    dataTimePeriodSelectListViewEx.MaskCell(cellGraphDataEndDate, true);
                    break;
                // The day count and the from-date it counts from are unmasked; start and end dates
                // stay masked.
                case ConfigurationStore.Configuration.DataSelectionMethod.lastDaysFromDate:
                    dataTimePeriodSelectListViewEx.MaskCell(cellGraphDataLastDaysPrompt, false);
                    dataTimePeriodSelectListViewEx.MaskCell(cellGraphDataSelectionDayCount, false);
                    dataTimePeriodSelectListViewEx.MaskCell(cellGraphDataFromDatePrompt, false);
                    dataTimePeriodSelectListViewEx.MaskCell(cellGraphDataFromDate, false);
                    dataTimePeriodSelectListViewEx.MaskCell(cellGraphDataStartDatePrompt, true);
                    dataTimePeriodSelectListViewEx.MaskCell(cellGraphDataStartDate, true);
                    dataTimePeriodSelectListViewEx.MaskCell(cellGraphDataEndDatePrompt, true);
                    dataTimePeriodSelectListViewEx.MaskCell(cellGraphDataEndDate, true);
                    break;
                // The two date-range modes share one layout.
                case ConfigurationStore.Configuration.DataSelectionMethod.startDateToEndDate:
                case ConfigurationStore.Configuration.DataSelectionMethod.startDateTimeToEndDateTime:
                    dataTimePeriodSelectListViewEx.MaskCell(cellGraphDataLastDaysPrompt, true);
                    dataTimePeriodSelectListViewEx.MaskCell(cellGraphDataSelectionDayCount, true);
                    dataTimePeriodSelectListViewEx.MaskCell(cellGraphDataFromDatePrompt, true);
                    dataTimePeriodSelectListViewEx.MaskCell(cellGraphDataFromDate, true);
                    dataTimePeriodSelectListViewEx.MaskCell(cellGraphDataStartDatePrompt, false);
                    dataTimePeriodSelectListViewEx.MaskCell(cellGraphDataStartDate, false);
                    dataTimePeriodSelectListViewEx.MaskCell(cellGraphDataEndDatePrompt, false);
                    dataTimePeriodSelectListViewEx.MaskCell(cellGraphDataEndDate, false);
                    break;
                // Any other mode, including values not listed above, masks every cell, leaving
                // just the mode combo untouched by this method.
                default:
                    dataTimePeriodSelectListViewEx.MaskCell(cellGraphDataLastDaysPrompt, true);
                    dataTimePeriodSelectListViewEx.MaskCell(cellGraphDataSelectionDayCount, true);
                    dataTimePeriodSelectListViewEx.MaskCell(cellGraphDataFromDatePrompt, true);
                    dataTimePeriodSelectListViewEx.MaskCell(cellGraphDataFromDate, true);
                    dataTimePeriodSelectListViewEx.MaskCell(cellGraphDataStartDatePrompt, true);
                    dataTimePeriodSelectListViewEx.MaskCell(cellGraphDataStartDate, true);
                    dataTimePeriodSelectListViewEx.MaskCell(cellGraphDataEndDatePrompt, true);
                    dataTimePeriodSelectListViewEx.MaskCell(cellGraphDataEndDate, true);
                    break;
            } // switch.

            // Repaint so the new mask state shows at once.
            dataTimePeriodSelectListViewEx.Refresh();
        }


        void OnDataTimePeriodSelectOKButtonClick(object sender, EventArgs e)
        {
            string dataTimePeriodSelectedText;
            int dataTimePeriodSelectedIndex;
            int dataDay;
            int dataMonth;
            int dataYear;

            // The mode is rebuilt from the combo's index by the same cast used in the user-event
            // handler.
            dataTimePeriodSelectListViewEx.GetCellComboText(cellGraphDataSelectionMode,out dataTimePeriodSelectedText,out dataTimePeriodSelectedIndex);
            dataPeriod.DataSelectionMode = (ConfigurationStore.Configuration.DataSelectionMethod)dataTimePeriodSelectedIndex;
            long usageCount;
            // GetCellNumber returns a long, which is narrowed to int for the selection.
            dataTimePeriodSelectListViewEx.GetCellNumber(cellGraphDataSelectionDayCount, out usageCount);
            dataPeriod.DataSelectionDayCount = (int)usageCount;

            // All three dates are copied whatever the mode, so masked cells still overwrite the
            // stored dates with the values they hold.
            dataTimePeriodSelectListViewEx.GetCellDate(cellGraphDataFromDate, out dataDay, out dataMonth, out dataYear);
            dataPeriod.FromDateDay = dataDay;
            dataPeriod.FromDateMonth = dataMonth;
            dataPeriod.FromDateYear = dataYear;

            dataTimePeriodSelectListViewEx.GetCellDate(cellGraphDataStartDate, out dataDay, out dataMonth, out dataYear);
            dataPeriod.StartDateDay = dataDay;
            dataPeriod.StartDateMonth = dataMonth;
            dataPeriod.StartDateYear = dataYear;

            dataTimePeriodSelectListViewEx.GetCellDate(cellGraphDataEndDate, out dataDay, out dataMonth, out dataYear);
            dataPeriod.EndDateDay = dataDay;
            dataPeriod.EndDateMonth = dataMonth;
            dataPeriod.EndDateYear = dataYear;

            // Setting DialogResult before Close lets the caller of ShowDialog tell OK from Cancel.
            DialogResult = DialogResult.OK; // Set OK...
            this.Close();
        } // OnDataTimePeriodSelectOKButtonClick.

        void OnDataTimePeriodSelectCancelButtonClick(object sender, EventArgs e)
        {
            // dataPeriod is left as passed in, because only the OK handler writes to it.
            DialogResult = DialogResult.Cancel; // Set Cancel...
            this.Close();
        } // OnDataTimePeriodSelectCancelButtonClick.

        /// <summary>
        /// Returns the kept selection, which holds the edited values only after OK.
        /// </summary>
        public DataPeriodSelection GetDataPeriod() { return dataPeriod; }
    }
}
