using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using loggercomms;
using WordFiles;
using ConfigurationStore;
using CustomListView;

namespace cyviRel
{
	/// <summary>
	/// Base class for the export tabs of the Configuration Tool
	/// </summary>
	public class ExportTabPageBase : TabPage
	{
		/// <summary>
		/// CustomListView that is added to each tab
		/// </summary>
		public ListViewEx locationPropertiesExportTabPageListViewEx;

		/// <summary>
		/// Reference to the parent Form1 class
		/// </summary>
        public Form1 parentForm;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="parent">MainForm</param>
		/// <param name="tabName">Tab name</param>
        public ExportTabPageBase(Form1 parent, string tabName)
            : base(tabName)
		{
 			//
            // Setup the parent and tabname
            //
            parentForm = parent;

			//
			// Now create the list view to be used
			//
			locationPropertiesExportTabPageListViewEx = new ListViewEx();

            // Anchored on all sides and docked to fill, so the list view follows the size of the
            // tab and the fixed size set below is only a starting value.
            locationPropertiesExportTabPageListViewEx.Anchor =
								((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
			locationPropertiesExportTabPageListViewEx.BackColor =
							System.Drawing.SystemColors.Window;
			locationPropertiesExportTabPageListViewEx.Font =
							new System.Drawing.Font("Microsoft Sans Serif", 10.25F);
			locationPropertiesExportTabPageListViewEx.FullRowSelect =
							true;
			locationPropertiesExportTabPageListViewEx.HeaderStyle =
							System.Windows.Forms.ColumnHeaderStyle.None;
			locationPropertiesExportTabPageListViewEx.Location =
							new System.Drawing.Point(0, 0);
			locationPropertiesExportTabPageListViewEx.Name =
							"locationPropertiesExportTabPageListViewEx";
			// Owner drawing is turned on so the ListViewEx can draw its own check, prompt and edit
			// cells. No column headers are shown.
			locationPropertiesExportTabPageListViewEx.OwnerDraw =
							true;
			locationPropertiesExportTabPageListViewEx.Size =
							new System.Drawing.Size(470, 92);
			locationPropertiesExportTabPageListViewEx.TabIndex =
							11;
			locationPropertiesExportTabPageListViewEx.UseCompatibleStateImageBehavior =
							false;
			locationPropertiesExportTabPageListViewEx.View =
							System.Windows.Forms.View.Details;
			locationPropertiesExportTabPageListViewEx.Dock = DockStyle.Fill;

            //
            // Clear away all the junk left from the winform designer
            //
			locationPropertiesExportTabPageListViewEx.Items.Clear();
			// The groups and columns are emptied so each derived tab starts with no columns and
			// adds its own set.
			locationPropertiesExportTabPageListViewEx.Groups.Clear();
			locationPropertiesExportTabPageListViewEx.Columns.Clear();
            locationPropertiesExportTabPageListViewEx.GridLines = false;

            //
            // Add the list view to the tab. Note that the tab will resize
            // the view as the list view has been docked and anchored.
            //
			this.Controls.Add(locationPropertiesExportTabPageListViewEx);
		}
	}

	/// <summary>
	/// Class for the CSV export tab. Inherits from the base tab class. This class
    /// handles the creation and updating of the export configuration for the
	/// given filetype.
	/// </summary>
	public class ExportCSVTabPage : ExportTabPageBase
    {
		/// <summary>
		/// Cells for the location export enabled check
		/// </summary>
		private long[] cellExportCSVEnableCheck;

		/// <summary>
		/// Cells for the filename to export to
		/// </summary>
		private long[] cellExportCSVFileName;

		/// <summary>
		/// Constructor; Call the parent's constructor, add the columns required
        /// and create the export configuration section.
		/// </summary>
		/// <param name="parent">MainWindow form</param>
		/// <param name="tabName">Tab name</param>
        public ExportCSVTabPage (Form1 parent, string tabName) : base(parent, tabName)
		{
			//
			// Lets add the columns required
			//
			locationPropertiesExportTabPageListViewEx.Columns.
                Add("Parameter",	1, HorizontalAlignment.Left);
			// The first column is one pixel wide and only acts as a hidden key column. The visible
			// cells are placed in the columns after it, so the cell column indexes used below
			// count from this one.
			locationPropertiesExportTabPageListViewEx.Columns.
                Add("Value",	150, HorizontalAlignment.Left);
			locationPropertiesExportTabPageListViewEx.Columns.
                Add("Value",	150, HorizontalAlignment.Left);
			locationPropertiesExportTabPageListViewEx.Columns.
                Add("Value",	200, HorizontalAlignment.Left);
			locationPropertiesExportTabPageListViewEx.Columns.
                Add("Value",	100, HorizontalAlignment.Left);

            //
            // Create the configuration now we have a valid control
            //
			CreateCSVExportConfig();
		}

		/// <summary>
		/// Create the tab configuration
		/// </summary>
		private void CreateCSVExportConfig()
		{
			// Rows are laid out in this order: a title separator, one row per CSV location, two
			// blank rows, a read-only export path row and a blank row.
			string promptText;
			long cell;

			//
			// Add the title which defines which location this is for...
			//
			promptText =  Words.GetText(402);
            // The format name is appended in English after the localized title text.
            promptText += " - CSV";
            		
			ListViewItem newItem = locationPropertiesExportTabPageListViewEx.CreateListSeperatorItem (promptText, 3);
			locationPropertiesExportTabPageListViewEx.CreateListSeperatorItemSpacers (ref newItem, 2);

            //
            // Create the events data
            //
			cellExportCSVEnableCheck = new long[parentForm.locationConfig.Csv.Length];
			// Both cell arrays are sized from the CSV location count, so
			// UpdateLocationExportConfiguration can index them the same way. If that count changes
			// after this runs, the arrays no longer match.
			cellExportCSVFileName = new long[parentForm.locationConfig.Csv.Length];

			promptText = "";
			// No location rows are added when there are no CSV locations. The title and path rows
			// are still shown.
			for (int loop = 0 ; loop < parentForm.locationConfig.Csv.Length ; loop++)
			{
				newItem = locationPropertiesExportTabPageListViewEx.CreateListItem ("");
				// Each location label is numbered from one, so location 0 shows as 1.
				cellExportCSVEnableCheck[loop] = locationPropertiesExportTabPageListViewEx.
                    CreateListCheckItem (ref newItem, Words.GetTextD(84,(long)loop+1), parentForm.locationConfig.Csv[loop].ExportData, 1, promptText);
				cell = locationPropertiesExportTabPageListViewEx.
                    CreateListPromptSubItem (ref newItem, Words.GetTextPrompt(488), 1, "");
				// The "file name" prompt is a label, so it is locked against editing. Only the
				// following cell takes input.
				locationPropertiesExportTabPageListViewEx.MakeCellEditable (cell, false);
				// The file name cell accepts up to 255 characters. Its id is stored so the typed
				// name can be read back later.
				cellExportCSVFileName[loop] = locationPropertiesExportTabPageListViewEx.
					CreateListEditSubItem (ref newItem, parentForm.locationConfig.Csv[loop].ExportFileFilename, 255 ,1, promptText);
			}
	
            //
            // Add an extra line of spacing
            //
			locationPropertiesExportTabPageListViewEx.CreateListItem ("");
            locationPropertiesExportTabPageListViewEx.CreateListItem("");
		
            //
            // Show this locations also
            //
			ListViewItem firmwareVersionItem = locationPropertiesExportTabPageListViewEx.CreateListItem("");
			// The path is read from the shared configuration only when the tab is built, so a
			// later change to the CSV export path does not show here.
			cell = locationPropertiesExportTabPageListViewEx.
				CreateListPromptSubItem (ref firmwareVersionItem, Words.GetTextPrompt(425) + " " + ConfigurationStore.Configuration.GetInstance().GetConfiguration().Export.CsvExportPath, 4, "");
			locationPropertiesExportTabPageListViewEx.MakeCellEditable (cell, false);

            locationPropertiesExportTabPageListViewEx.CreateListItem("");
		}

		/// <summary>
		/// Update the files to export to
		/// </summary>
        public void UpdateLocationExportConfiguration()
        {
            // The check and the text are written straight back into the location config through
            // out arguments, so the form's data changes as soon as this is called.
            for (int loop = 0; loop < parentForm.locationConfig.Csv.Length; loop++)
            {
                locationPropertiesExportTabPageListViewEx.GetCellCheck(cellExportCSVEnableCheck[loop],
                                    out parentForm.locationConfig.Csv[loop].ExportData);
                locationPropertiesExportTabPageListViewEx.GetCellText(cellExportCSVFileName[loop],
                                    out parentForm.locationConfig.Csv[loop].ExportFileFilename);
            }
        }
	}


	/// <summary>
	/// Class for the LMARS export tab. Inherits from the base tab class. This class
	/// handles the creation and updating of the export configuration for the
	/// given filetype.
	/// </summary>
    public class ExportLMARSTabPage : ExportTabPageBase
    {
        /// <summary>
        /// Cells for the location export enabled check
        /// </summary>
        private long[] cellExportLMARSEnableCheck;

        /// <summary>
        /// Cells for the filename to export to
        /// </summary>
        private long[] cellExportLMARSFileName;
		
        /// <summary>
        /// Constructor; Call the parent's constructor, add the columns required
		/// and create the export configuration section.
        /// </summary>
        /// <param name="parent">MainWindow form</param>
        /// <param name="tabName">Tab name</param>
        public ExportLMARSTabPage(Form1 parent, string tabName)
            : base(parent, tabName)
        {
            //
            // Lets add the columns required
            //
            locationPropertiesExportTabPageListViewEx.Columns.
                Add("Parameter", 1, HorizontalAlignment.Left);
            locationPropertiesExportTabPageListViewEx.Columns.
                Add("Value", 150, HorizontalAlignment.Left);
            locationPropertiesExportTabPageListViewEx.Columns.
                Add("Value", 150, HorizontalAlignment.Left);
            locationPropertiesExportTabPageListViewEx.Columns.
                Add("Value", 200, HorizontalAlignment.Left);
            locationPropertiesExportTabPageListViewEx.Columns.
                Add("Value", 100, HorizontalAlignment.Left);

            //
            // Create the configuration now we have a valid control
            //
            CreateLMARSExportConfig();
        }

        /// <summary>
        /// Create the tab configuration
        /// </summary>
        private void CreateLMARSExportConfig()
        {
            // Built the same way as the CSV tab, but from the LMARS locations and the LMARS export
            // path.
            string promptText;
            long cell;

            //
            // Add the title which defines which location this is for...
            //
            promptText = Words.GetText(402);
            promptText += " - LMARS";
            		
			ListViewItem newItem = locationPropertiesExportTabPageListViewEx.CreateListSeperatorItem (promptText, 3);
			locationPropertiesExportTabPageListViewEx.CreateListSeperatorItemSpacers (ref newItem, 2);

            //
            // Create the events data
            //
			cellExportLMARSEnableCheck = new long[parentForm.locationConfig.Lmars.Length];
			// Both cell arrays are sized from the LMARS location count so they stay in step with
			// the loop in UpdateLocationExportConfiguration.
			cellExportLMARSFileName = new long[parentForm.locationConfig.Lmars.Length];

            promptText = "";
            for (int loop = 0; loop < parentForm.locationConfig.Lmars.Length; loop++)
			{
				newItem = locationPropertiesExportTabPageListViewEx.CreateListItem ("");
				cellExportLMARSEnableCheck[loop] = locationPropertiesExportTabPageListViewEx.
					CreateListCheckItem (ref newItem, Words.GetTextD(84,(long)loop+1),
                                         parentForm.locationConfig.Lmars[loop].ExportData, 1, promptText);
				cell = locationPropertiesExportTabPageListViewEx.
					CreateListPromptSubItem (ref newItem, Words.GetTextPrompt(488), 1, "");
				// The prompt cell is read-only. Only the file name cell after it can be edited.
				locationPropertiesExportTabPageListViewEx.MakeCellEditable (cell, false);
				cellExportLMARSFileName[loop] = locationPropertiesExportTabPageListViewEx.
					CreateListEditSubItem (ref newItem, parentForm.locationConfig.Lmars[loop].ExportFileFilename, 255 ,1, promptText);
			}
	
            //
            // Add an extra line of spacing
            //
			locationPropertiesExportTabPageListViewEx.CreateListItem ("");
            locationPropertiesExportTabPageListViewEx.CreateListItem("");
		
            //
            // Show this locations also
            //
			ListViewItem firmwareVersionItem = locationPropertiesExportTabPageListViewEx.CreateListItem("");
			// The LMARS export path is read once when the tab is built and is not refreshed
			// afterwards.
			cell = locationPropertiesExportTabPageListViewEx.
				CreateListPromptSubItem (ref firmwareVersionItem, Words.GetTextPrompt(425) + " " + ConfigurationStore.Configuration.GetInstance().GetConfiguration().Export.LmarsExportPath, 4, "");
			locationPropertiesExportTabPageListViewEx.MakeCellEditable (cell, false);

            locationPropertiesExportTabPageListViewEx.CreateListItem("");
		}

		/// <summary>
		/// Update the files to export to
		/// </summary>
        public void UpdateLocationExportConfiguration()
        {
            // Writes the check state and file name for each LMARS location back into the form's
            // location config.
            for (int loop = 0; loop < parentForm.locationConfig.Lmars.Length; loop++)
            {
                locationPropertiesExportTabPageListViewEx.GetCellCheck(cellExportLMARSEnableCheck[loop],
                        out parentForm.locationConfig.Lmars[loop].ExportData);
                locationPropertiesExportTabPageListViewEx.GetCellText(cellExportLMARSFileName[loop],
                                    out parentForm.locationConfig.Lmars[loop].ExportFileFilename);
            }
        }

    }

    /// <summary>
    /// Class for the WESNET export tab. Inherits from the base tab class. This class
    /// handles the creation and updating of the export configuration for the
    /// given filetype.
    /// </summary>
    public class ExportWESNETTabPage : ExportTabPageBase
    {
        /// <summary>
        /// Cells for the location export enabled check
        /// </summary>
        private long[] cellExportWESNETEnableCheck;

        /// <summary>
        /// Cells for the filename to export to
        /// </summary>
        private long[] cellExportWESNETFileName;
		
        /// <summary>
        /// Constructor; Call the parent's constructor, add the columns required
		/// and create the export configuration section.
        /// </summary>
        /// <param name="parent">MainWindow form</param>
        /// <param name="tabName">Tab name</param>
        public ExportWESNETTabPage(Form1 parent, string tabName)
            : base(parent, tabName)
        {
            //
            // Lets add the columns required
            //
            locationPropertiesExportTabPageListViewEx.Columns.
                Add("Parameter", 1, HorizontalAlignment.Left);
            locationPropertiesExportTabPageListViewEx.Columns.
                Add("Value", 150, HorizontalAlignment.Left);
            locationPropertiesExportTabPageListViewEx.Columns.
                Add("Value", 150, HorizontalAlignment.Left);
            locationPropertiesExportTabPageListViewEx.Columns.
                Add("Value", 200, HorizontalAlignment.Left);
            locationPropertiesExportTabPageListViewEx.Columns.
                Add("Value", 100, HorizontalAlignment.Left);

            //
            // Create the configuration now we have a valid control
            //
            CreateWESNETExportConfig();
        }

        /// <summary>
        /// Create the tab configuration
        /// </summary>
        private void CreateWESNETExportConfig()
        {
            // Built the same way as the CSV tab, but from the WESNET locations and the WESNET
            // export path.
            string promptText;
            long cell;

            //
            // Add the title which defines which location this is for...
            //
            promptText = Words.GetText(402);
            promptText += " - WESNET";
            		
			ListViewItem newItem = locationPropertiesExportTabPageListViewEx.CreateListSeperatorItem (promptText, 3);
			locationPropertiesExportTabPageListViewEx.CreateListSeperatorItemSpacers (ref newItem, 2);

            //
            // Create the events data
            //
			cellExportWESNETEnableCheck = new long[parentForm.locationConfig.Wesnet.Length];
			// Both arrays follow the WESNET location count, which the update loop also uses for
			// its indexes.
			cellExportWESNETFileName = new long[parentForm.locationConfig.Wesnet.Length];

            promptText = "";
            for (int loop = 0; loop < parentForm.locationConfig.Wesnet.Length; loop++)
			{
				newItem = locationPropertiesExportTabPageListViewEx.CreateListItem ("");
				cellExportWESNETEnableCheck[loop] = locationPropertiesExportTabPageListViewEx.
					CreateListCheckItem (ref newItem, Words.GetTextD(84,(long)loop+1),
                                         parentForm.locationConfig.Wesnet[loop].ExportData, 1, promptText);
				cell = locationPropertiesExportTabPageListViewEx.
					CreateListPromptSubItem (ref newItem, Words.GetTextPrompt(488), 1, "");
				locationPropertiesExportTabPageListViewEx.MakeCellEditable (cell, false);
                cellExportWESNETFileName[loop] = locationPropertiesExportTabPageListViewEx.
                    CreateListEditSubItem(ref newItem, parentForm.locationConfig.Wesnet[loop].ExportFileFilename, 255, 1, promptText);
			}
	
            //
            // Add an extra line of spacing
            //
			locationPropertiesExportTabPageListViewEx.CreateListItem ("");
            locationPropertiesExportTabPageListViewEx.CreateListItem("");
		
            //
            // Show this locations also
            //
			ListViewItem firmwareVersionItem = locationPropertiesExportTabPageListViewEx.CreateListItem("");
			// The WESNET export path is read once when the tab is built and is not refreshed
			// afterwards.
			cell = locationPropertiesExportTabPageListViewEx.
				CreateListPromptSubItem (ref firmwareVersionItem, Words.GetTextPrompt(425) + " " + ConfigurationStore.Configuration.GetInstance().GetConfiguration().Export.WesnetExportPath, 4, "");
			locationPropertiesExportTabPageListViewEx.MakeCellEditable (cell, false);

            locationPropertiesExportTabPageListViewEx.CreateListItem("");
		}

		/// <summary>
		/// Update the files to export to
		/// </summary>
        public void UpdateLocationExportConfiguration()
		{
            // Writes the check state and file name for each WESNET location back into the form's
            // location config.
            for (int loop = 0; loop < parentForm.locationConfig.Wesnet.Length; loop++)
            {
                locationPropertiesExportTabPageListViewEx.GetCellCheck(cellExportWESNETEnableCheck[loop],
                                   out parentForm.locationConfig.Wesnet[loop].ExportData);
                locationPropertiesExportTabPageListViewEx.GetCellText(cellExportWESNETFileName[loop],
                                   out parentForm.locationConfig.Wesnet[loop].ExportFileFilename);
            }
		}

	}

    /// <summary>
    /// Class for the CSV multiple file export tab. Inherits from the base tab class. This class
	/// handles the creation and updating of the export configuration for the
	/// given filetype.
    /// </summary>
    public class ExportCSVMultipleFilesTabPage : ExportTabPageBase
    {
        /// <summary>
        /// Cells for the location export enabled check
        /// </summary>
        private long[] cellExportCSVMultipleFilesEnableCheck;

        /// <summary>
        /// Cells for the filename to export to
        /// </summary>
        private long cellExportCSVMultipleFilesFilename;

        /// <summary>
        /// Constructor; Call the parent's constructor, add the columns required
        /// and create the export configuration section.
        /// </summary>
        /// <param name="parent">MainWindow form</param>
        /// <param name="tabName">Tab name</param>
        public ExportCSVMultipleFilesTabPage(Form1 parent, string tabName)
            : base(parent, tabName)
        {
            //
            // Lets add the columns required
            //
            locationPropertiesExportTabPageListViewEx.Columns.
                Add("Parameter", 1, HorizontalAlignment.Left);
            // This tab has more columns than the others because its title separators use 4 spacers
            // instead of 2.
            locationPropertiesExportTabPageListViewEx.Columns.
                Add("Value", 150, HorizontalAlignment.Left);
            locationPropertiesExportTabPageListViewEx.Columns.
                Add("Value", 100, HorizontalAlignment.Left);
            locationPropertiesExportTabPageListViewEx.Columns.
                Add("Value", 100, HorizontalAlignment.Left);
            locationPropertiesExportTabPageListViewEx.Columns.
                Add("Value", 100, HorizontalAlignment.Left);
            locationPropertiesExportTabPageListViewEx.Columns.
                Add("Value", 100, HorizontalAlignment.Left);
            locationPropertiesExportTabPageListViewEx.Columns.
                Add("Value", 100, HorizontalAlignment.Left);

            //
            // Create the configuration now we have a valid control
            //
            CreateCSVMultipleFilesExportConfig();
        }

        /// <summary>
        /// Create the tab configuration
        /// </summary>
        private void CreateCSVMultipleFilesExportConfig()
        {
            // Unlike the other tabs, there is one file name shared by every location, shown above
            // the list of location checks.
            long cell;
            string promptText;

            // This heading is fixed English text, not taken from the word file.
            promptText = promptText = "CSVMultipleFiles Properties";
            ListViewItem Item = locationPropertiesExportTabPageListViewEx.
                CreateListSeperatorItem(promptText, 3);
            locationPropertiesExportTabPageListViewEx.CreateListSeperatorItemSpacers(ref Item, 4);

            ListViewItem newItem = locationPropertiesExportTabPageListViewEx.CreateListItem("");
            cell = locationPropertiesExportTabPageListViewEx.
                CreateListPromptSubItem(ref newItem, Words.GetTextPrompt(488), 1, "");
            locationPropertiesExportTabPageListViewEx.MakeCellEditable(cell, false);
            // The shared file name starts from the first location's entry, so at least one
            // CsvMultipleFiles location must exist or this line throws. It sits in column 2 where
            // the other tabs use column 1.
            cellExportCSVMultipleFilesFilename = locationPropertiesExportTabPageListViewEx.
                CreateListEditSubItem(ref newItem, parentForm.locationConfig.CsvMultipleFiles[0].ExportFileFilename, 255, 2, "");
                        
            //
            // Add an extra line of spacing
            //
            locationPropertiesExportTabPageListViewEx.CreateListItem("");

            //
            // Add the title which defines which location this is for...
            //
            promptText = Words.GetText(402);
            promptText += " - CSVMultipleFiles";

            newItem = locationPropertiesExportTabPageListViewEx.CreateListSeperatorItem(promptText, 3);
            locationPropertiesExportTabPageListViewEx.CreateListSeperatorItemSpacers(ref newItem, 4);

            //
            // Create the events data
            //
            cellExportCSVMultipleFilesEnableCheck = new long[parentForm.locationConfig.CsvMultipleFiles.Length];

            promptText = "";
            // Each location row has only an enable check here, with no file name cell of its own.
            for (int loop = 0; loop < parentForm.locationConfig.CsvMultipleFiles.Length; loop++)
            {
                newItem = locationPropertiesExportTabPageListViewEx.CreateListItem("");
                cellExportCSVMultipleFilesEnableCheck[loop] = locationPropertiesExportTabPageListViewEx.
                    CreateListCheckItem(ref newItem, Words.GetTextD(84, (long)loop + 1),
                                        parentForm.locationConfig.CsvMultipleFiles[loop].ExportData, 1, promptText);
            }

            //
            // Add an extra line of spacing
            //
            locationPropertiesExportTabPageListViewEx.CreateListItem("");
            locationPropertiesExportTabPageListViewEx.CreateListItem("");

            //
            // Show this locations also
            //
            ListViewItem firmwareVersionItem = locationPropertiesExportTabPageListViewEx.CreateListItem("");
            // The path prompt spans 5 columns here instead of 4, to match the wider layout of this
            // tab.
            cell = locationPropertiesExportTabPageListViewEx.
                CreateListPromptSubItem(ref firmwareVersionItem, Words.GetTextPrompt(425) + " " + ConfigurationStore.Configuration.GetInstance().GetConfiguration().Export.CsvMultipleFilesExportPath, 5, "");
            locationPropertiesExportTabPageListViewEx.MakeCellEditable(cell, false);

            locationPropertiesExportTabPageListViewEx.CreateListItem("");
        }

        /// <summary>
        /// Update the files to export to
        /// </summary>
        public void UpdateLocationExportConfiguration()
        {
            // Every location gets the same file name from the single shared cell, so all entries
            // end up holding one value.
            for (int loop = 0; loop < parentForm.locationConfig.CsvMultipleFiles.Length; loop++)
            {
                locationPropertiesExportTabPageListViewEx.GetCellCheck(cellExportCSVMultipleFilesEnableCheck[loop],
                                    out parentForm.locationConfig.CsvMultipleFiles[loop].ExportData);
                // The name is cleared before it is read back, so if the read does not assign it,
                // the entry is left empty and does not keep its old value.
                parentForm.locationConfig.CsvMultipleFiles[loop].ExportFileFilename = "";
                locationPropertiesExportTabPageListViewEx.GetCellText(cellExportCSVMultipleFilesFilename,
                                    out parentForm.locationConfig.CsvMultipleFiles[loop].ExportFileFilename);
            }
        }
    }
}
