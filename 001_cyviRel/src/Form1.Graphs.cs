/*
 * Builds the graph family of the main window and routes every File and Graph menu action, dialog
 * and print job to whichever work page is in front. InitialiseGraphs runs once to load the graph
 * and report settings, build the menus, create the print document and hook the tab control and
 * closing events. Most actions go through GetCurrentGraphView or GetPageGraph, which dispatch on
 * the four page types (graph, compare, cross-correlation, pipe test) and return null for any other
 * page. Menu items are enabled only when their menu opens, judged from the selected page. Graph
 * text saving shares one yes/no answer (saveTextAnswer), which must be reset with
 * InitialiseSaveText before each batch of saves.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

using ConfigurationStore;
using WordFiles;
using gcrdatabase;
using norvetor;

namespace cyviRel
{
	/// <summary>
	/// The graph family of the main window: the graph, compare, cross-correlation and pipe-test
	/// pages of the work tab control, the dialogs those pages open through the form, and the File
	/// and Graph menus that export, copy and print the current page.
	/// </summary>
	public partial class Form1
	{
		/// <summary>
		/// Built in InitialiseGraphs. Their Enabled state is set by the DropDownOpening handlers
		/// each time a menu opens, not when the selected page changes.
		/// </summary>
		public ToolStripMenuItem newGraphPageMenuItem;
		public ToolStripMenuItem openSLIMenuItem;
		public ToolStripMenuItem closeTabMenuItem;
		public ToolStripMenuItem exportDataMenuItem;
		public ToolStripMenuItem openDataFileMenuItem;
		public ToolStripMenuItem exportDataFileMenuItem;
		public ToolStripMenuItem exportAsciiLmarsMenuItem;
		public ToolStripMenuItem exportCsvMenuItem;
		public ToolStripMenuItem exportWesnetMenuItem;
		public ToolStripMenuItem saveAsMenuItem;
		public ToolStripMenuItem saveAsAsciiLmarsMenuItem;
		public ToolStripMenuItem saveAsCsvMenuItem;
		public ToolStripMenuItem saveAsWesnetMenuItem;
		public ToolStripMenuItem pageSetupMenuItem;
		public ToolStripMenuItem printPreviewMenuItem;
		public ToolStripMenuItem printMenuItem;
		public ToolStripMenuItem graphMenuItem;
		public ToolStripMenuItem deriveGraphMenuItem;
		public ToolStripMenuItem copyGraphMenuItem;
		public ToolStripMenuItem zoomTimePeriodMenuItem;
		public ToolStripMenuItem removeGraphMenuItem;
		public ToolStripMenuItem autoHideMenuItem;

		/// <summary>
		/// One document serves page setup, preview and print, so settings chosen in the page setup
		/// dialog carry over to the next preview or print.
		/// </summary>
		public PrintDocument printDocument;
		/// <summary>
		/// Fixed at BeginPrint so that every PrintPage event of one job goes to the same page, even
		/// if the selection changes while the job runs.
		/// </summary>
		private TabPage printingPage;

		// Pages are numbered in the order they are made: Graph 1, Graph 2, ...
		private int graphPageCount;
		/// <summary>
		/// Incremented only when a compare page has to be created, because
		/// DisplayCurrentGraphCompare reuses an existing one. Like graphPageCount it never
		/// decreases, so closing a page does not free its number.
		/// </summary>
		private int comparePageCount;

		// The answer to "save the updated graph text?", asked once after InitialiseSaveText.
		private DialogResult saveTextAnswer;

		// Shown at the left edge while the database panel is auto-hidden; the mouse over it brings
		// the panel back.
		private Panel databasePanelRevealStrip;

		/// <summary>
		/// The current graph of the selected work page and the update methods of the page that
		/// shows it; the update members stay null where the page has none.
		/// </summary>
		private class CurrentGraphView
		{
			/// <summary>
			/// Filled by GetCurrentGraphView from one of the four page types. Callers check data
			/// for null before use, because the page may hold no current graph.
			/// </summary>
			public NorveTor graph;
			public NorveTorData data;
			public string title;
			/// <summary>
			/// Arguments are (sample interval, start time), in the order
			/// DisplayCurrentGraphTimeProperties passes the dialog's values.
			/// </summary>
			public Action<long, long> updateTimes;
			public Action<int, string, double, double> updateDigitalCalibration;
			public Action<int, string, int, int, double> updateAnalogueCalibration;
			public Action<int, string, double, double, int, int> update420mACalibration;
			/// <summary>
			/// Only graph pages set this. For compare, correlation and pipe-test pages it stays
			/// null, and the digital calibration path checks for that before calling it.
			/// </summary>
			public Action<long, long> updateMeterRead;
		}

		/// <summary>
		/// Partial method called once by the form. The configuration must be loaded before any page
		/// is made, because SetGraphColours and SetGraphLineTypeDefaults read from it.
		/// </summary>
		partial void InitialiseGraphs()
		{
			// Line types, colours and exceedance lines of the graphs; levels and colours of the
			// reports.
			Configuration.GetInstance().LoadGraphConfiguration();
			Configuration.GetInstance().LoadReportsConfiguration();

			// Each item's text comes from the Words table, and its click handler is passed to the
			// constructor.
			newGraphPageMenuItem = new ToolStripMenuItem(Words.GetText((int)textIndex.MenuNew), null, newGraphPageMenuItem_Click);
			openSLIMenuItem = new ToolStripMenuItem(Words.GetText((int)textIndex.MenuOpenSLI), null, openSLIMenuItem_Click);
			closeTabMenuItem = new ToolStripMenuItem(Words.GetText((int)textIndex.CloseTab), null, closeTabMenuItem_Click);

			openDataFileMenuItem = new ToolStripMenuItem(Words.GetText((int)textIndex.OpenDataFile), null, openDataFileMenuItem_Click);
			exportDataFileMenuItem = new ToolStripMenuItem(Words.GetText((int)textIndex.ExportDataFile), null, exportDataFileMenuItem_Click);
			// The three analysis export items share one handler, which tells them apart by sender.
			// The Save As items below follow the same pattern.
			exportAsciiLmarsMenuItem = new ToolStripMenuItem(Words.GetText((int)textIndex.MenuAsciiLmars), null, exportAnalysisMenuItem_Click);
			exportCsvMenuItem = new ToolStripMenuItem(Words.GetText((int)textIndex.MenuCsv), null, exportAnalysisMenuItem_Click);
			exportWesnetMenuItem = new ToolStripMenuItem(Words.GetText((int)textIndex.MenuWesnet), null, exportAnalysisMenuItem_Click);
			exportDataMenuItem = new ToolStripMenuItem(Words.GetText((int)textIndex.MenuExportData));
			exportDataMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				openDataFileMenuItem, exportDataFileMenuItem, new ToolStripSeparator(),
				exportAsciiLmarsMenuItem, exportCsvMenuItem, exportWesnetMenuItem });
			// Lets the submenu choose between the file items and the analysis items according to
			// the page in front.
			exportDataMenuItem.DropDownOpening += exportDataMenuItem_DropDownOpening;

			saveAsAsciiLmarsMenuItem = new ToolStripMenuItem(Words.GetText((int)textIndex.MenuAsciiLmars), null, saveAsMenuItem_Click);
			saveAsCsvMenuItem = new ToolStripMenuItem(Words.GetText((int)textIndex.MenuCsv), null, saveAsMenuItem_Click);
			saveAsWesnetMenuItem = new ToolStripMenuItem(Words.GetText((int)textIndex.MenuWesnet), null, saveAsMenuItem_Click);
			saveAsMenuItem = new ToolStripMenuItem(Words.GetText((int)textIndex.MenuSaveAs));
			saveAsMenuItem.DropDownItems.AddRange(new ToolStripItem[] { saveAsAsciiLmarsMenuItem, saveAsCsvMenuItem, saveAsWesnetMenuItem });

			pageSetupMenuItem = new ToolStripMenuItem(Words.GetText((int)textIndex.MenuPageSetup), null, pageSetupMenuItem_Click);
			printPreviewMenuItem = new ToolStripMenuItem(Words.GetText((int)textIndex.MenuPrintPreview), null, printPreviewMenuItem_Click);
			printMenuItem = new ToolStripMenuItem(Words.GetText((int)textIndex.MenuPrint), null, printMenuItem_Click);

			// Before Exit, in the order of the menu text ids.
			ToolStripItem[] fileItems = new ToolStripItem[] {
				newGraphPageMenuItem, openSLIMenuItem, closeTabMenuItem, new ToolStripSeparator(),
				exportDataMenuItem, saveAsMenuItem, new ToolStripSeparator(),
				pageSetupMenuItem, printPreviewMenuItem, printMenuItem, new ToolStripSeparator() };
			// Inserting item i at index i places the whole block, in order, ahead of whatever
			// fileMenuItem already held, so the existing items (such as Exit) end up after the
			// final separator.
			for (int i = 0; i < fileItems.Length; i++)
			{
				fileMenuItem.DropDownItems.Insert(i, fileItems[i]);
			}
			fileMenuItem.DropDownOpening += fileMenuItem_DropDownOpening;

			// This item's text comes from GetTextButton, unlike the others.
			deriveGraphMenuItem = new ToolStripMenuItem(Words.GetTextButton((int)textIndex.DeriveGraph), null, deriveGraphMenuItem_Click);
			copyGraphMenuItem = new ToolStripMenuItem(Words.GetText((int)textIndex.CopyGraphToClipboard), null, copyGraphMenuItem_Click);
			// Only the displayed shortcut text is set. No ShortcutKeys value is assigned here, so
			// the menu item itself does not catch Ctrl+C.
			copyGraphMenuItem.ShortcutKeyDisplayString = "Ctrl+C";
			zoomTimePeriodMenuItem = new ToolStripMenuItem(Words.GetText((int)textIndex.MenuZoomTimePeriod), null, zoomTimePeriodMenuItem_Click);
			removeGraphMenuItem = new ToolStripMenuItem(Words.GetText((int)textIndex.MenuRemoveGraph), null, removeGraphMenuItem_Click);
			graphMenuItem = new ToolStripMenuItem(Words.GetText((int)textIndex.Graph));
			graphMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				deriveGraphMenuItem, new ToolStripSeparator(), zoomTimePeriodMenuItem, copyGraphMenuItem, new ToolStripSeparator(), removeGraphMenuItem });
			graphMenuItem.DropDownOpening += graphMenuItem_DropDownOpening;
			// Places the Graph menu directly to the right of File.
			menuStrip1.Items.Insert(menuStrip1.Items.IndexOf(fileMenuItem) + 1, graphMenuItem);

			autoHideMenuItem = new ToolStripMenuItem(Words.GetText((int)textIndex.AutoHide), null, autoHideMenuItem_Click);
			// Auto-hide is the opposite of the stored pinned flag. autoHideMenuItem_Click keeps
			// the two in step.
			autoHideMenuItem.Checked = !Configuration.GetInstance().GetConfiguration().Layout.isPinned;
			configurationMenuItem.DropDownItems.Add(autoHideMenuItem);

			// A 6-pixel strip docked at the left edge, hidden until DoMouseLeave collapses the
			// database panel.
			databasePanelRevealStrip = new Panel();
			databasePanelRevealStrip.Dock = DockStyle.Left;
			databasePanelRevealStrip.Width = 6;
			databasePanelRevealStrip.BackColor = SystemColors.ControlDark;
			databasePanelRevealStrip.Visible = false;
			databasePanelRevealStrip.MouseEnter += databasePanelRevealStrip_MouseEnter;
			Controls.Add(databasePanelRevealStrip);

			printDocument = new PrintDocument();
			// BeginPrint chooses the page and PrintPage hands each page to it. Both must be hooked
			// before any print or preview runs.
			printDocument.BeginPrint += printDocument_BeginPrint;
			printDocument.PrintPage += printDocument_PrintPage;

			// Hooked last, after the menus and print document exist, since the handlers reach into
			// page objects and menu fields.
			workTabControl.SelectedIndexChanged += workTabControl_SelectedIndexChanged;
			workTabControl.Resize += workTabControl_Resize;
			FormClosing += Form1Graphs_FormClosing;
		}

		/// <summary>
		/// Tells the newly selected page it is in front. Pages of any other type get no call.
		/// </summary>
		private void workTabControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			TabPage page = workTabControl.SelectedTab;
			if (page is GraphTabPage) ((GraphTabPage)page).PageSelected();
			else if (page is CompareGraphTabPage) ((CompareGraphTabPage)page).PageSelected();
			else if (page is CrossCorrelationTabPage) ((CrossCorrelationTabPage)page).PageSelected();
			else if (page is PipeTestTabPage) ((PipeTestTabPage)page).PageSelected();
		}

		/// <summary>
		/// Every page of the graph family is adjusted, not just the visible one, so hidden pages
		/// have the right splitter position when they are selected later.
		/// </summary>
		private void workTabControl_Resize(object sender, EventArgs e)
		{
			foreach (TabPage page in workTabControl.TabPages)
			{
				if (page is GraphTabPage) ((GraphTabPage)page).FixGraphStatsSplitter();
				else if (page is CompareGraphTabPage) ((CompareGraphTabPage)page).FixGraphStatsSplitter();
				else if (page is CrossCorrelationTabPage) ((CrossCorrelationTabPage)page).FixGraphStatsSplitter();
				else if (page is PipeTestTabPage) ((PipeTestTabPage)page).FixGraphStatsSplitter();
			}
		}

		/// <summary>
		/// Resets the shared answer first so that one question covers the changed text of all
		/// pages, then walks every page. Pages outside the graph family are skipped inside
		/// SavePageGraphText.
		/// </summary>
		private void Form1Graphs_FormClosing(object sender, FormClosingEventArgs e)
		{
			InitialiseSaveText();
			foreach (TabPage page in workTabControl.TabPages)
			{
				SavePageGraphText(page);
			}
		}

		// ---------- graph pages ----------

		/// <summary>
		/// Adds a page of the graph family to the work pages. Its inner pages made their windows
		/// before the page had one; under Mono such windows stay under the hidden window they were
		/// made in until the pages are set into their tab control again, once it has a window.
		/// </summary>
		private void AddGraphWorkPage(TabPage page)
		{
			// The page must be added to the work tab control before the inner pages are re-seated,
			// so that the tab control has a window by then.
			AddWorkPage(page);
			foreach (Control control in page.Controls)
			{
				TabControl innerTabControl = control as TabControl;
				if (innerTabControl != null)
				{
					// The pages are copied out first because Clear empties the collection they are
					// read from. AddRange then restores them in the same order. Only TabControls
					// that are direct children of the page are re-seated.
					TabPage[] innerPages = new TabPage[innerTabControl.TabPages.Count];
					for (int i = 0; i < innerPages.Length; i++)
					{
						innerPages[i] = innerTabControl.TabPages[i];
					}
					innerTabControl.TabPages.Clear();
					innerTabControl.TabPages.AddRange(innerPages);
				}
			}
		}

		/// <summary>
		/// A new graph page, named Graph n, brought to the front.
		/// </summary>
		public GraphTabPage CreateGraphTabPage()
		{
			// Counted before the page is made, so the first page is Graph 1. The counter never
			// goes back, so after closing Graph 2 the next page is still Graph 3.
			graphPageCount++;
			GraphTabPage page = new GraphTabPage(this, Words.GetTextD((int)textIndex.Graphd, graphPageCount));
			// Colours are set before the page is added, so the first graph drawn already uses the
			// configured colours.
			SetGraphColours(page.graphViewTabPage.dataGraph);
			AddGraphWorkPage(page);
			return page;
		}

		/// <summary>
		/// Files opened from the database go to the graph page in front, or to a new one when the
		/// page in front is not a graph page; the files of one recording thus share a page.
		/// </summary>
		private GraphTabPage GetGraphTabPageForLoad()
		{
			// The as-cast gives null for the compare, correlation and pipe-test pages as well as
			// for other pages, so each of those cases gets a new graph page.
			GraphTabPage page = workTabControl.SelectedTab as GraphTabPage;
			if (page == null)
			{
				page = CreateGraphTabPage();
			}
			return page;
		}

		/// <summary>
		/// Used by the database side. The file goes onto the graph page chosen by
		/// GetGraphTabPageForLoad, and this form does no other work.
		/// </summary>
		public void LoadDataFile(string title, string fileName, string databasePath, string siteName)
		{
			GetGraphTabPageForLoad().LoadDataFile(title, fileName, databasePath, siteName);
		}

		public void LoadDataFileByTime(string title, string fileName, string databasePath, string siteName, cyviRel.Configurations.DataPeriodSelection dataPeriod)
		{
			GetGraphTabPageForLoad().LoadDataFileByTime(title, fileName, databasePath, siteName, dataPeriod);
		}

		public void LoadSYBEVANUserDataFile(string title, string fileName, string databasePath, string siteName)
		{
			GetGraphTabPageForLoad().LoadSYBEVANUserDataFile(title, fileName, databasePath, siteName);
		}

		/// <summary>
		/// The line colours of GraphConfig.xml, by graph number.
		/// </summary>
		private void SetGraphColours(NorveTor graph)
		{
			// Graph numbers 0 to 9, so ten line colours are set whatever the number of graphs the
			// control can hold.
			for (int graphNumber = 0; graphNumber < 10; graphNumber++)
			{
				graph.SetLineColour(graphNumber, Configuration.GetInstance().GetGraphColor(graphNumber));
			}
		}

		/// <summary>
		/// The line type GraphConfig.xml gives the graph's unit; a graph of no unit (a correlation)
		/// keeps its own.
		/// </summary>
		public void SetGraphLineTypeDefaults(NorveTorData graphData)
		{
			// Correlation data made by CreateCrossCorrelationData has sensorTypeCode -1, so it
			// fails this test and keeps its Ribbon line type. A null argument is ignored.
			if (graphData != null && graphData.graphData.dataCalibration.sensorTypeCode >= 0)
			{
				graphData.graphData.graphLineType = (NorveTorData.GraphLineType)Configuration.GetInstance().GetBaseUnitLineType(graphData.graphData.dataCalibration.sensorTypeCode);
			}
		}

		/// <summary>
		/// Returns null when the page in front is not one of the four graph page types. Every
		/// caller checks for that. The delegates are bound to the page object, so invoking them
		/// later acts on that page's current graph.
		/// </summary>
		private CurrentGraphView GetCurrentGraphView()
		{
			CurrentGraphView view = null;
			TabPage page = workTabControl.SelectedTab;
			if (page is GraphTabPage)
			{
				GraphViewTabPage graphPage = ((GraphTabPage)page).graphViewTabPage;
				view = new CurrentGraphView();
				view.graph = graphPage.dataGraph;
				view.data = graphPage.GetCurrentGraphData();
				view.title = graphPage.GetCurrentGraphTitle();
				view.updateTimes = graphPage.UpdateCurrentGraphTimes;
				view.updateDigitalCalibration = graphPage.UpdateCurrentDigitalCalibration;
				view.updateAnalogueCalibration = graphPage.UpdateCurrentAnalogueCalibration;
				view.update420mACalibration = graphPage.UpdateCurrent420mACalibration;
				// Only the graph page supplies a meter-read update. The other branches leave
				// updateMeterRead null.
				view.updateMeterRead = graphPage.UpdateCurrentMeterRead;
			}
			else if (page is CompareGraphTabPage)
			{
				CompareGraphViewTabPage comparePage = ((CompareGraphTabPage)page).graphViewTabPage;
				view = new CurrentGraphView();
				view.graph = comparePage.dataGraph;
				view.data = comparePage.GetCurrentGraphData();
				view.title = comparePage.GetCurrentGraphTitle();
				view.updateTimes = comparePage.UpdateCurrentGraphTimes;
				view.updateDigitalCalibration = comparePage.UpdateCurrentDigitalCalibration;
				view.updateAnalogueCalibration = comparePage.UpdateCurrentAnalogueCalibration;
				view.update420mACalibration = comparePage.UpdateCurrent420mACalibration;
			}
			else if (page is CrossCorrelationTabPage)
			{
				CrossCorrelationGraphViewTabPage correlationPage = ((CrossCorrelationTabPage)page).graphViewTabPage;
				view = new CurrentGraphView();
				view.graph = correlationPage.dataGraph;
				view.data = correlationPage.GetCurrentGraphData();
				view.title = correlationPage.GetCurrentGraphTitle();
				view.updateTimes = correlationPage.UpdateCurrentGraphTimes;
				view.updateDigitalCalibration = correlationPage.UpdateCurrentDigitalCalibration;
				view.updateAnalogueCalibration = correlationPage.UpdateCurrentAnalogueCalibration;
				view.update420mACalibration = correlationPage.UpdateCurrent420mACalibration;
			}
			else if (page is PipeTestTabPage)
			{
				PipeTestGraphViewTabPage pipeTestPage = ((PipeTestTabPage)page).graphViewTabPage;
				view = new CurrentGraphView();
				view.graph = pipeTestPage.dataGraph;
				view.data = pipeTestPage.GetCurrentGraphData();
				view.title = pipeTestPage.GetCurrentGraphTitle();
				view.updateTimes = pipeTestPage.UpdateCurrentGraphTimes;
				view.updateDigitalCalibration = pipeTestPage.UpdateCurrentDigitalCalibration;
				view.updateAnalogueCalibration = pipeTestPage.UpdateCurrentAnalogueCalibration;
				view.update420mACalibration = pipeTestPage.UpdateCurrent420mACalibration;
			}
			return view;
		}

		/// <summary>
		/// Start time and sample interval of the current graph.
		/// </summary>
		public void DisplayCurrentGraphTimeProperties()
		{
			// The dialog is shown only when there is a current graph. Cancel leaves the graph as
			// it was.
			CurrentGraphView view = GetCurrentGraphView();
			if (view != null && view.data != null)
			{
				using (DataPropertiesForm form = new DataPropertiesForm(view.title, view.data))
				{
					if (form.ShowDialog(this) == DialogResult.OK)
					{
						// Passes the interval before the start time, matching the updateTimes
						// signature.
						view.updateTimes(form.userSampleRate, form.userStartTime);
					}
				}
			}
		}

		/// <summary>
		/// The calibration dialog of the current graph's calibration type. OK applies the change to
		/// the graph; Save also writes it into the data file as its user calibration.
		/// </summary>
		public void DisplayCurrentGraphCalibrationProperties()
		{
			CurrentGraphView view = GetCurrentGraphView();
			if (view == null || view.data == null)
			{
				return;
			}

			NorveTorData data = view.data;
			DialogResult result;
			// Created up front but used only on the Save (Yes) paths. OK changes the graph in
			// memory and leaves the file untouched.
			GCRDataFileModifier modifier = new GCRDataFileModifier();
			// The dialog shown depends on calMode: digital, analogue and 4-20 mA. Any other mode,
			// such as none, shows nothing.
			switch (data.graphData.dataCalibration.calMode)
			{
				case NorveTorData.GraphCalibrationType.digital:
					using (DataPropertiesCalibrationForm form = new DataPropertiesCalibrationForm(view.title, data))
					{
						result = form.ShowDialog(this);
						if (result == DialogResult.OK || result == DialogResult.Yes)
						{
							// Runs before the file is written, because the values saved below are
							// read back from data.graphData.dataCalibration after this call.
							view.updateDigitalCalibration(form.userSensor.sensorTypeCode, form.userSensor.sensorTypeName, form.userUnitsPulse, form.userOffset);

							// The register reading is kept as pulses: the reading in units back
							// through the unit factors and the units per pulse.
							long meterPulses = data.graphData.dataInfo.meterReadPulses;
							// Pulses are recalculated only when the register value or its time
							// differs from the stored one. Otherwise meterPulses keeps the stored
							// pulse count, which the Yes path then writes back unchanged.
							if (form.userRegisterValue != data.graphData.dataInfo.meterRead || form.userRegisterTimeTicks != data.graphData.dataInfo.meterReadPulsesTimeUTCTicks)
							{
								// Worked example: register 1234.5, both unit factors 1 and
								// transducerDigitalUnitsPulseThousandths 10000 give 1234.5 ×
								// 1,000,000 ÷ 10,000 = 123,450 pulses, which is then rounded to
								// the nearest whole number.
								double pulses = form.userRegisterValue * data.graphData.dataUnits.unitFactorX / data.graphData.dataUnits.unitFactorY;
								pulses *= 1000000d;
								pulses /= data.graphData.dataCalibration.transducerDigitalUnitsPulseThousandths;
								meterPulses = (long)Math.Round(pulses);
								if (view.updateMeterRead != null)
								{
									view.updateMeterRead(meterPulses, form.userRegisterTimeTicks);
								}
							}

							if (result == DialogResult.Yes)
							{
								// Fills the six-element array from the user's register time ticks,
								// in the order the conversion's name gives, for the file's meter
								// read entry.
								int[] meterTime = new int[6];
								timeConvert.TimeCoversions.TicksToTimeArraySMHDMY(form.userRegisterTimeTicks, meterTime);
								// Load, update and save run in this order on one modifier. The
								// sensor, transducer and offset values written are those now held
								// in the graph's calibration, not the raw dialog fields.
								modifier.LoadFile(data.graphData.filename);
								modifier.UpdateSensor(form.userSensor.sensorTypeCode, form.userSensor.sensorTypeName);
								modifier.UpdateDigitalTransducer(data.graphData.dataCalibration.transducerDigitalUnitsPulseThousandths);
								modifier.UpdateTransducerOffset(data.graphData.dataCalibration.transducerOffsetThousandths);
								modifier.UpdateMeterRead(meterPulses, meterTime);
								modifier.SaveFile();
							}
						}
					}
					break;

				case NorveTorData.GraphCalibrationType.analogue:
					using (DataPropertiesCalibrationXYForm form = new DataPropertiesCalibrationXYForm(view.title, data))
					{
						result = form.ShowDialog(this);
						if (result == DialogResult.OK || result == DialogResult.Yes)
						{
							// The X and Y calibration values are cast to int here, so any
							// fractional part from the dialog is cut off.
							view.updateAnalogueCalibration(form.userSensor.sensorTypeCode, form.userSensor.sensorTypeName, (int)form.userCalX, (int)form.userCalY, form.userOffset);
							if (result == DialogResult.Yes)
							{
								modifier.LoadFile(data.graphData.filename);
								modifier.UpdateSensor(form.userSensor.sensorTypeCode, form.userSensor.sensorTypeName);
								modifier.UpdateAnalogTransducer(data.graphData.dataCalibration.transducerAnalogX, data.graphData.dataCalibration.transducerAnalogY);
								modifier.UpdateTransducerOffset(data.graphData.dataCalibration.transducerOffsetThousandths);
								modifier.SaveFile();
							}
						}
					}
					break;

				case NorveTorData.GraphCalibrationType.ma420:
					using (DataPropertiesCalibrationFSDForm form = new DataPropertiesCalibrationFSDForm(view.title, data))
					{
						result = form.ShowDialog(this);
						if (result == DialogResult.OK || result == DialogResult.Yes)
						{
							view.update420mACalibration(form.userSensor.sensorTypeCode, form.userSensor.sensorTypeName, form.usermAmVEngUnitsValueHigh, form.usermAmVEngUnitsValueLow, form.usermAmVRawValueHigh, form.usermAmVRawValueLow);
							if (result == DialogResult.Yes)
							{
								modifier.LoadFile(data.graphData.filename);
								modifier.UpdateSensor(form.userSensor.sensorTypeCode, form.userSensor.sensorTypeName);
								// Engineering values high and low come from the graph's
								// calibration after the update, while the units and raw values
								// come straight from the dialog.
								modifier.UpdatemAmVTransducer(data.graphData.dataCalibration.transducermAmVEngUnitsValueHighThousandths, data.graphData.dataCalibration.transducermAmVEngUnitsValueLowThousandths,
									form.usermAmVEngUnits, form.usermAmVRawValueHigh, form.usermAmVRawValueLow);
								modifier.SaveFile();
							}
						}
					}
					break;
			}
		}

		/// <summary>
		/// Zooms the current graph's page to the period chosen, keeping the visible Y range.
		/// </summary>
		public void DisplayZoomTimePeriodSelect()
		{
			// Also reachable from the Graph menu, whose item is enabled only for graph and compare
			// pages.
			CurrentGraphView view = GetCurrentGraphView();
			if (view != null && view.data != null)
			{
				using (FormZoomTimeRegion form = new FormZoomTimeRegion(view.graph, view.title, view.data))
				{
					if (form.ShowDialog(this) == DialogResult.OK)
					{
						// The new period is read from static members of FormZoomTimeRegion after
						// the dialog closes. The Y limits are the graph's current visible range,
						// so only the time axis changes.
						view.graph.ZoomIn(FormZoomTimeRegion.startTime, FormZoomTimeRegion.endTime,
							view.data.mGraphDataStatus.graphYVisible.yVisibleMin, view.data.mGraphDataStatus.graphYVisible.yVisibleMax);
					}
				}
			}
		}

		/// <summary>
		/// The site of the current graph on the map page, at the site's position.
		/// </summary>
		public void DisplayCurrentGraphMap()
		{
			// Shows the map only when there is a current graph. The map key comes from the
			// configuration, and the position and name come from the graph data.
			CurrentGraphView view = GetCurrentGraphView();
			if (view != null && view.data != null)
			{
				using (FormGMap form = new FormGMap())
				{
					form.DisplayMap(Configuration.GetInstance().GetConfiguration().CyvirelMode.googleMapsKey,
						view.data.graphData.latitude, view.data.graphData.longitude,
						view.data.graphData.locationName, view.title);
					form.ShowDialog(this);
				}
			}
		}

		public void RemoveCurrentGraph()
		{
			// Removes the current graph from the control of the page in front, then repaints it.
			// It does nothing when there is no current graph.
			CurrentGraphView view = GetCurrentGraphView();
			if (view != null && view.data != null)
			{
				view.graph.RemoveCurrentGraph();
				view.graph.Refresh();
			}
		}

		// ---------- analysis pages ----------

		/// <summary>
		/// Adds a copy of the current graph to the compare page in front of the others, or to a new
		/// one, so graphs of several files and sites can be laid over one time axis.
		/// </summary>
		public void DisplayCurrentGraphCompare()
		{
			CurrentGraphView view = GetCurrentGraphView();
			if (view == null || view.data == null)
			{
				return;
			}

			CompareGraphTabPage comparePage = null;
			// The loop does not stop at the first match, so when several compare pages exist the
			// one last in tab order receives the graph.
			foreach (TabPage page in workTabControl.TabPages)
			{
				if (page is CompareGraphTabPage)
				{
					comparePage = (CompareGraphTabPage)page;
				}
			}
			if (comparePage == null)
			{
				comparePageCount++;
				// A new page is brought in through AddGraphWorkPage. An existing one is only
				// selected, so either way the compare page ends up in front.
				comparePage = new CompareGraphTabPage(this, Words.GetText((int)textIndex.Compare) + " " + comparePageCount.ToString());
				SetGraphColours(comparePage.graphViewTabPage.dataGraph);
				AddGraphWorkPage(comparePage);
			}
			else
			{
				workTabControl.SelectedTab = comparePage;
			}

			// The compare page gets its own copy of the data, made by Copy with true, rather than
			// the graph page's object.
			NorveTorData compareData = new NorveTorData(NorveTorData.GraphDataType.TimeSeries, "");
			compareData.Copy(view.data, true);
			comparePage.AddCompareGraphData(ref compareData);
		}

		/// <summary>
		/// Cross-correlates the current graph with the secondary one (the graph current before it)
		/// over the samples they share, on a new correlation page.
		/// </summary>
		public void DisplayCurrentGraphCrossCorrelation()
		{
			// Works only from a graph page. On compare or other pages nothing happens.
			GraphTabPage graphPage = workTabControl.SelectedTab as GraphTabPage;
			if (graphPage == null)
			{
				return;
			}
			NorveTorData graph1 = graphPage.graphViewTabPage.GetCurrentGraphData();
			NorveTorData graph2 = graphPage.graphViewTabPage.GetSecondaryGraphData();
			// Needs two distinct graphs. When no secondary graph exists, or it is the same object
			// as the current one, no page is made.
			if (graph1 == null || graph2 == null || graph1 == graph2)
			{
				return;
			}

			NorveTorData correlation = CreateCrossCorrelationData(graph1, graph2);
			CrossCorrelationTabPage correlationPage = new CrossCorrelationTabPage(this, Words.GetText((int)textIndex.CrossCorrelation));
			SetGraphColours(correlationPage.graphViewTabPage.dataGraph);
			AddGraphWorkPage(correlationPage);
			// The correlation and both source graphs go to the page, which can show the inputs
			// next to the result.
			correlationPage.LoadData(ref correlation, ref graph1, ref graph2);
		}

		/// <summary>
		/// The correlation of two graphs as a series of 2N points, N the number of samples they
		/// share: point N + j holds Rxy[j] (the second graph j samples later), point N - j holds
		/// Ryx[j], and point 0, the lag of N samples with no overlap, is 0. The middle point is
		/// thus zero lag, as the correlation page reads it.
		/// </summary>
		public static NorveTorData CreateCrossCorrelationData(NorveTorData graph1, NorveTorData graph2)
		{
			// The step of graph1 is taken as the common step. Alignment happens only when both
			// graphs share that step and it is positive; otherwise both series start at their
			// first sample.
			long sampleTime = graph1.graphData.dataInfo.sampleTimeTicks;
			long start1 = 0;
			long start2 = 0;
			long length1 = graph1.graphData.dataInfo.length;
			long length2 = graph2.graphData.dataInfo.length;
			if (sampleTime == graph2.graphData.dataInfo.sampleTimeTicks && sampleTime > 0)
			{
				// Start both at the later of the two start times.
				long offset = (graph2.graphData.dataInfo.startTimeUTCTicks - graph1.graphData.dataInfo.startTimeUTCTicks) / sampleTime;
				if (offset > 0)
				{
					start1 = offset;
				}
				else
				{
					start2 = -offset;
				}
			}
			// The overlap length, never below zero. Example: lengths 100 and 90 with start1 = 3
			// give min(97, 90) = 90 samples. Graphs with no overlap give 0, which leaves every
			// array below empty.
			long samples = Math.Max(0, Math.Min(length1 - start1, length2 - start2));

			float[] data1 = new float[samples];
			float[] data2 = new float[samples];
			for (long i = 0; i < samples; i++)
			{
				data1[i] = graph1.GetGraphDataValue(start1 + i).yValue;
				data2[i] = graph2.GetGraphDataValue(start2 + i).yValue;
			}

			float[] rxy;
			float[] ryx;
			// Reads rxy[j] and ryx[j] for j from 0 to samples − 1 in the loop below.
			new correlator.CrossCorrelator().DoCorrelation(ref data1, ref data2, out rxy, out ryx);

			// A DataSeries rather than a TimeSeries, so its x axis counts points, not time.
			NorveTorData correlation = new NorveTorData(NorveTorData.GraphDataType.DataSeries, "");
			correlation.graphData.graphTitle = Words.GetText((int)textIndex.Correlation) + " (" + graph1.graphData.graphTitle + ", " + graph2.graphData.graphTitle + ")";
			correlation.graphData.locationName = graph1.graphData.locationName;
			correlation.graphData.dataSource = NorveTorData.GraphDataSource.DerivedUnitData;
			correlation.graphData.dataCalibration.calMode = NorveTorData.GraphCalibrationType.none;
			// A sensor code of −1 keeps SetGraphLineTypeDefaults from replacing the Ribbon type
			// set below.
			correlation.graphData.dataCalibration.sensorTypeCode = -1;
			// On a data axis the graph control draws ribbons, filled lines and bars, not plain lines.
			correlation.graphData.graphLineType = NorveTorData.GraphLineType.Ribbon;
			// Unit factors of 1 keep the values as they come from the correlator.
			correlation.graphData.dataUnits.unitFactorX = 1f;
			correlation.graphData.dataUnits.unitFactorY = 1f;
			correlation.graphData.dataBlocks = new NorveTorData.graphDataBlock[1];
			correlation.graphData.dataBlocks[0].data = new NorveTorData.graphDataValue[samples * 2];
			// With 90 samples the array has 180 points. Index 90 holds rxy[0] (zero lag), 91 to
			// 179 hold rxy[1..89], and 89 down to 1 hold ryx[1..89]. ryx[0] is skipped because
			// index 90 already has the zero-lag value.
			for (long j = 0; j < samples; j++)
			{
				correlation.graphData.dataBlocks[0].data[samples + j].yRawValue = rxy[j];
				if (j > 0)
				{
					correlation.graphData.dataBlocks[0].data[samples - j].yRawValue = ryx[j];
				}
			}
			// Copies raw into scaled values and finds the y range in one pass. Point 0 seeds both
			// the minimum and the maximum, so the default 0 at index 0 always takes part in the
			// range.
			for (long i = 0; i < samples * 2; i++)
			{
				float value = correlation.graphData.dataBlocks[0].data[i].yRawValue;
				correlation.graphData.dataBlocks[0].data[i].yValue = value;
				if (i == 0 || value < correlation.graphData.dataInfo.yDataMinValue) correlation.graphData.dataInfo.yDataMinValue = value;
				if (i == 0 || value > correlation.graphData.dataInfo.yDataMaxValue) correlation.graphData.dataInfo.yDataMaxValue = value;
			}
			correlation.graphData.dataInfo.length = samples * 2;
			// Start 0 and a step of 1 tick make the time axis equal to the point index, from 0 to
			// 2N.
			correlation.graphData.dataInfo.startTimeUTCTicks = 0;
			correlation.graphData.dataInfo.sampleTimeTicks = 1;
			correlation.graphData.dataInfo.graphEndTimeUTCTicks = samples * 2;
			correlation.graphData.xDataMinValue = 0f;
			correlation.graphData.xDataMaxValue = samples * 2;
			return correlation;
		}

		/// <summary>
		/// The pipe pressure test of the current graph on a new page, the pressurisation found from
		/// the first visible sample on.
		/// </summary>
		public void DisplayCurrentGraphPipeTest()
		{
			// Pipe tests can start from graph and compare pages only. For any other page data
			// stays null and no page is made.
			NorveTorData data = null;
			long visibleStartIndex = 0;
			long visibleEndIndex;
			string title = "";
			TabPage page = workTabControl.SelectedTab;
			if (page is GraphTabPage)
			{
				data = ((GraphTabPage)page).graphViewTabPage.GetCurrentGraphData();
				title = ((GraphTabPage)page).graphViewTabPage.GetCurrentGraphTitle();
				((GraphTabPage)page).graphViewTabPage.GetCurrentGraphVisibleDataIndex(out visibleStartIndex, out visibleEndIndex);
			}
			else if (page is CompareGraphTabPage)
			{
				data = ((CompareGraphTabPage)page).graphViewTabPage.GetCurrentGraphData();
				title = ((CompareGraphTabPage)page).graphViewTabPage.GetCurrentGraphTitle();
				((CompareGraphTabPage)page).graphViewTabPage.GetCurrentGraphVisibleDataIndex(out visibleStartIndex, out visibleEndIndex);
			}

			if (data != null)
			{
				PipeTestTabPage pipeTestPage = new PipeTestTabPage(this, Words.GetText((int)textIndex.PipeTest) + " - " + title);
				SetGraphColours(pipeTestPage.graphViewTabPage.dataGraph);
				AddGraphWorkPage(pipeTestPage);
				// The test on the new page starts at the first sample visible on the source graph.
				// It is 0 if nothing was read.
				pipeTestPage.LoadData(ref data, visibleStartIndex);
			}
		}

		// ---------- derive ----------

		/// <summary>
		/// Every graph of the graph and compare pages as "[page:graph] title", page being the
		/// position in the work tab control.
		/// </summary>
		public void PopulateGraphCombo(ref ComboBox comboBox)
		{
			// The list is rebuilt from scratch, and only graph and compare pages contribute. The
			// text before the title has the form "[2:0]", which is the page index and graph number
			// that GetGraphData takes back.
			comboBox.Items.Clear();
			// Page indexes are positions in the tab control, so closing or moving a page changes
			// which page an entry refers to.
			for (int pageIndex = 0; pageIndex < workTabControl.TabPages.Count; pageIndex++)
			{
				NorveTor graph = GetPageGraph(workTabControl.TabPages[pageIndex]);
				if (graph != null)
				{
					// Every slot up to the control's maximum is checked, and empty slots are
					// skipped, so graph numbers in the list can have gaps.
					for (int graphNumber = 0; graphNumber < graph.GetMaxGraphCount(); graphNumber++)
					{
						NorveTorData data = graph.GetGraphData(graphNumber);
						if (data != null)
						{
							comboBox.Items.Add("[" + pageIndex.ToString() + ":" + graphNumber.ToString() + "] " + data.graphData.graphTitle);
						}
					}
				}
			}
			if (comboBox.Items.Count > 0)
			{
				// Selects the first entry when there is one. An empty list is left with no
				// selection.
				comboBox.SelectedIndex = 0;
			}
		}

		public bool GetGraphData(int pageIndex, int graphNumber, ref NorveTorData graphData)
		{
			// Cleared first, so the caller sees null whenever the page index is out of range or
			// the page has no graph control. The return value is true exactly when data was found.
			graphData = null;
			if (pageIndex >= 0 && pageIndex < workTabControl.TabPages.Count)
			{
				NorveTor graph = GetPageGraph(workTabControl.TabPages[pageIndex]);
				if (graph != null)
				{
					graphData = graph.GetGraphData(graphNumber);
				}
			}
			return graphData != null;
		}

		/// <summary>
		/// Only graph and compare pages count here. Correlation and pipe-test pages give null, so
		/// their graphs are left out of derive lists and text saving.
		/// </summary>
		private static NorveTor GetPageGraph(TabPage page)
		{
			NorveTor graph = null;
			if (page is GraphTabPage) graph = ((GraphTabPage)page).graphViewTabPage.dataGraph;
			else if (page is CompareGraphTabPage) graph = ((CompareGraphTabPage)page).graphViewTabPage.dataGraph;
			return graph;
		}

		/// <summary>
		/// The derived graph joins the graph page in front, or a new one.
		/// </summary>
		public void DisplayDeriveGraph()
		{
			// Copied into a local because the dialog's constructor takes the form by ref, and this
			// cannot be passed by ref.
			Form1 parent = this;
			using (FormDeriveGraph form = new FormDeriveGraph(ref parent))
			{
				// A result is used only when the dialog returns OK and actually produced data.
				if (form.ShowDialog(this) == DialogResult.OK && form.derivedGraphData != null)
				{
					NorveTorData derivedGraphData = form.derivedGraphData;
					GetGraphTabPageForLoad().AddDerivedGraphData(ref derivedGraphData);
				}
			}
		}

		// ---------- graph text ----------

		public void InitialiseSaveText()
		{
			// Clears the shared answer so that the next SaveGraphText with changed text asks
			// again. Without this reset, an earlier Yes or No would apply silently.
			saveTextAnswer = DialogResult.None;
		}

		/// <summary>
		/// Saves the text of the current graph of the page in front into its .dtx file when the text
		/// was changed and the user agrees (asked once after InitialiseSaveText).
		/// </summary>
		public void SaveCurrentGraphText()
		{
			// Only the current graph of the page in front is considered. Pages without a graph
			// control are ignored.
			NorveTor graph = GetPageGraph(workTabControl.SelectedTab);
			if (graph != null)
			{
				SaveGraphText(graph.GetGraphData(graph.GetCurrentGraph()));
			}
		}

		private void SavePageGraphText(TabPage page)
		{
			NorveTor graph = GetPageGraph(page);
			if (graph != null)
			{
				// Every graph slot of the page is offered. Empty or unchanged slots return at once
				// inside SaveGraphText.
				for (int graphNumber = 0; graphNumber < graph.GetMaxGraphCount(); graphNumber++)
				{
					SaveGraphText(graph.GetGraphData(graphNumber));
				}
			}
		}

		private void SaveGraphText(NorveTorData data)
		{
			// Nothing is asked or saved unless the graph exists, its text was changed and there is
			// a text list to write.
			if (data == null || !data.TextUpdated || data.graphData.graphText == null)
			{
				return;
			}
			// Asks only for the first changed graph after a reset. Later graphs reuse the same
			// answer, so one question covers a whole page or the whole closing form.
			if (saveTextAnswer == DialogResult.None)
			{
				saveTextAnswer = MessageBox.Show(this,
					Words.GetText((int)textIndex.GraphTextHasBeenUpdated) + "\n" + Words.GetText((int)textIndex.DoYouWishToSaveTheUpdates),
					Words.GetText((int)textIndex.SaveGraphText), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			}
			if (saveTextAnswer == DialogResult.Yes)
			{
				// Converts each graph text into the database's text record. Point texts and region
				// texts are told apart by their mode, and the position fields are copied across
				// one by one.
				GCRDatabase.dataTextStruct[] dataText = new GCRDatabase.dataTextStruct[data.graphData.graphText.Count];
				for (int i = 0; i < dataText.Length; i++)
				{
					GraphTextStruct text = data.graphData.graphText[i];
					dataText[i].text = text.text;
					dataText[i].textMode = (uint)(text.isPointText ? GCRDatabase.dataTextEntryTypes.dataTextTypePoint : GCRDatabase.dataTextEntryTypes.dataTextTypeRegion);
					dataText[i].textPointTime = text.regionXCentreTime;
					dataText[i].textPointValue = text.regionYCentreValue;
					dataText[i].pointTime = text.pointTime;
					dataText[i].regionWidth = text.regionWidth;
					dataText[i].regionHeight = text.regionHeight;
				}
				string fileName = data.graphData.filename;
				// The folder of the data file, ending before the last slash or backslash. Example:
				// "C:\data\site\0001.gcr" gives "C:\data\site". A name with no separator gives
				// index −1, clamped to 0, which leaves an empty string.
				string locationPath = fileName.Substring(0, Math.Max(0, fileName.LastIndexOfAny(new char[] { '\\', '/' })));
				GCRDatabase.SaveGCRXMLDataText(locationPath, data.graphData.locationName, data.graphData.reportConfig.hardwareChannel, data.graphData.fileNumber, dataText);
			}
			// Cleared after a No as well, so a declined change is not offered again for that
			// graph.
			data.TextUpdated = false;
		}

		// ---------- database panel ----------

		/// <summary>
		/// Called as the mouse enters a graph: the database panel gives way to the work pages
		/// unless it is pinned.
		/// </summary>
		public void DoMouseLeave()
		{
			// Does nothing when the panel is pinned or already collapsed. Otherwise it collapses
			// the panel and shows the strip, which is then the only way back apart from turning
			// auto-hide off.
			if (!Configuration.GetInstance().GetConfiguration().Layout.isPinned && !splitContainer1.Panel1Collapsed)
			{
				splitContainer1.Panel1Collapsed = true;
				databasePanelRevealStrip.Visible = true;
			}
		}

		private void databasePanelRevealStrip_MouseEnter(object sender, EventArgs e)
		{
			// Reverses DoMouseLeave: the strip is hidden and the database panel is shown again.
			databasePanelRevealStrip.Visible = false;
			splitContainer1.Panel1Collapsed = false;
		}

		private void autoHideMenuItem_Click(object sender, EventArgs e)
		{
			autoHideMenuItem.Checked = !autoHideMenuItem.Checked;
			Configuration.GetInstance().GetConfiguration().Layout.isPinned = !autoHideMenuItem.Checked;
			// Turning auto-hide off also brings the panel back at once, in case it is collapsed at
			// the moment.
			if (!autoHideMenuItem.Checked)
			{
				databasePanelRevealStrip_MouseEnter(sender, e);
			}
		}

		// ---------- menus ----------

		private void fileMenuItem_DropDownOpening(object sender, EventArgs e)
		{
			TabPage page = workTabControl.SelectedTab;
			// Only graph-family pages can be closed, exported or printed from this menu. Save As
			// further needs a correlation or pipe-test page.
			bool printable = page is GraphTabPage || page is CompareGraphTabPage || page is CrossCorrelationTabPage || page is PipeTestTabPage;
			closeTabMenuItem.Enabled = printable;
			exportDataMenuItem.Enabled = printable;
			saveAsMenuItem.Enabled = page is CrossCorrelationTabPage || page is PipeTestTabPage;
			pageSetupMenuItem.Enabled = printable;
			printPreviewMenuItem.Enabled = printable;
			printMenuItem.Enabled = printable;
		}

		private void exportDataMenuItem_DropDownOpening(object sender, EventArgs e)
		{
			TabPage page = workTabControl.SelectedTab;
			// File-level items apply to graph and compare pages. The analysis formats apply
			// otherwise, and since this submenu is enabled only for graph-family pages, that means
			// correlation and pipe-test pages.
			bool graphPage = page is GraphTabPage || page is CompareGraphTabPage;
			openDataFileMenuItem.Enabled = graphPage;
			exportDataFileMenuItem.Enabled = graphPage;
			exportAsciiLmarsMenuItem.Enabled = !graphPage;
			exportCsvMenuItem.Enabled = !graphPage;
			exportWesnetMenuItem.Enabled = !graphPage;
		}

		private void graphMenuItem_DropDownOpening(object sender, EventArgs e)
		{
			TabPage page = workTabControl.SelectedTab;
			// Copy, zoom and remove are enabled only for graph and compare pages. Derive stays
			// enabled on every page.
			copyGraphMenuItem.Enabled = page is GraphTabPage || page is CompareGraphTabPage;
			zoomTimePeriodMenuItem.Enabled = page is GraphTabPage || page is CompareGraphTabPage;
			removeGraphMenuItem.Enabled = page is GraphTabPage || page is CompareGraphTabPage;
		}

		private void newGraphPageMenuItem_Click(object sender, EventArgs e)
		{
			CreateGraphTabPage();
		}

		private void openSLIMenuItem_Click(object sender, EventArgs e)
		{
			// The chosen SLI file is loaded onto the graph page in front, or onto a new one.
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Title = Words.GetText((int)textIndex.SLIImportData);
				dialog.Filter = "SLI files (*.sli)|*.sli|All files (*.*)|*.*";
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					GetGraphTabPageForLoad().LoadSLIDataFile(dialog.FileName);
				}
			}
		}

		private void closeTabMenuItem_Click(object sender, EventArgs e)
		{
			TabPage page = workTabControl.SelectedTab;
			// Asks first. No means the page stays and no text is saved.
			if (page != null && MessageBox.Show(this, Words.GetText((int)textIndex.DoYouWantToCloseThisTab), Words.GetText((int)textIndex.CloseTab),
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				// Graph text is saved before the page is removed, with a fresh answer so the user
				// is asked about this page's changes. The page is disposed only after it has left
				// the tab control.
				InitialiseSaveText();
				SavePageGraphText(page);
				workTabControl.TabPages.Remove(page);
				page.Dispose();
			}
		}

		private void openDataFileMenuItem_Click(object sender, EventArgs e)
		{
			TabPage page = workTabControl.SelectedTab;
			// Only graph and compare pages handle this. Other pages do nothing.
			if (page is GraphTabPage) ((GraphTabPage)page).OpenExportCurrentGraph();
			else if (page is CompareGraphTabPage) ((CompareGraphTabPage)page).OpenExportCurrentGraph();
		}

		private void exportDataFileMenuItem_Click(object sender, EventArgs e)
		{
			TabPage page = workTabControl.SelectedTab;
			if (page is GraphTabPage) ((GraphTabPage)page).ExportCurrentGraph();
			else if (page is CompareGraphTabPage) ((CompareGraphTabPage)page).ExportCurrentGraph();
		}

		private void exportAnalysisMenuItem_Click(object sender, EventArgs e)
		{
			TabPage page = workTabControl.SelectedTab;
			// The clicked item, passed as sender, chooses the format.
			if (page is CrossCorrelationTabPage)
			{
				CrossCorrelationTabPage correlationPage = (CrossCorrelationTabPage)page;
				if (sender == exportAsciiLmarsMenuItem) correlationPage.ExportCurrentGraphASCII();
				else if (sender == exportCsvMenuItem) correlationPage.ExportCurrentGraphCSV();
				else if (sender == exportWesnetMenuItem) correlationPage.ExportCurrentGraphWESNET();
			}
			else if (page is PipeTestTabPage)
			{
				PipeTestTabPage pipeTestPage = (PipeTestTabPage)page;
				if (sender == exportAsciiLmarsMenuItem) pipeTestPage.ExportCurrentGraphASCII();
				else if (sender == exportCsvMenuItem) pipeTestPage.ExportCurrentGraphCSV();
				else if (sender == exportWesnetMenuItem) pipeTestPage.ExportCurrentGraphWESNET();
			}
		}

		/// <summary>
		/// Same shape as the analysis export handler, but calls each page's Open methods for the
		/// format picked.
		/// </summary>
		private void saveAsMenuItem_Click(object sender, EventArgs e)
		{
			TabPage page = workTabControl.SelectedTab;
			if (page is CrossCorrelationTabPage)
			{
				CrossCorrelationTabPage correlationPage = (CrossCorrelationTabPage)page;
				if (sender == saveAsAsciiLmarsMenuItem) correlationPage.OpenCurrentGraphASCII();
				else if (sender == saveAsCsvMenuItem) correlationPage.OpenCurrentGraphCSV();
				else if (sender == saveAsWesnetMenuItem) correlationPage.OpenCurrentGraphWESNET();
			}
			else if (page is PipeTestTabPage)
			{
				PipeTestTabPage pipeTestPage = (PipeTestTabPage)page;
				if (sender == saveAsAsciiLmarsMenuItem) pipeTestPage.OpenCurrentGraphASCII();
				else if (sender == saveAsCsvMenuItem) pipeTestPage.OpenCurrentGraphCSV();
				else if (sender == saveAsWesnetMenuItem) pipeTestPage.OpenCurrentGraphWESNET();
			}
		}

		private void deriveGraphMenuItem_Click(object sender, EventArgs e)
		{
			DisplayDeriveGraph();
		}

		private void copyGraphMenuItem_Click(object sender, EventArgs e)
		{
			TabPage page = workTabControl.SelectedTab;
			if (page is GraphTabPage) ((GraphTabPage)page).copyGraphToClipboard();
			else if (page is CompareGraphTabPage) ((CompareGraphTabPage)page).copyGraphToClipboard();
		}

		private void zoomTimePeriodMenuItem_Click(object sender, EventArgs e)
		{
			DisplayZoomTimePeriodSelect();
		}

		private void removeGraphMenuItem_Click(object sender, EventArgs e)
		{
			RemoveCurrentGraph();
		}

		// ---------- printing ----------

		private void pageSetupMenuItem_Click(object sender, EventArgs e)
		{
			// Works on the shared printDocument, so the page settings chosen apply to later
			// previews and prints.
			using (PageSetupDialog dialog = new PageSetupDialog())
			{
				dialog.Document = printDocument;
				dialog.ShowDialog(this);
			}
		}

		private void printPreviewMenuItem_Click(object sender, EventArgs e)
		{
			// The preview renders through BeginPrint and PrintPage, so an exception thrown there
			// is caught here and shown to the user.
			try
			{
				using (PrintPreviewDialog dialog = new PrintPreviewDialog())
				{
					dialog.Document = printDocument;
					dialog.ShowDialog(this);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, Words.GetText((int)textIndex.PrintError), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void printMenuItem_Click(object sender, EventArgs e)
		{
			using (PrintDialog dialog = new PrintDialog())
			{
				dialog.Document = printDocument;
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					try
					{
						// Printing starts only after the user accepts the dialog. Errors from the
						// printer or from the page's drawing are shown in a message box.
						printDocument.Print();
					}
					catch (Exception ex)
					{
						MessageBox.Show(this, ex.Message, Words.GetText((int)textIndex.PrintError), MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
		}

		/// <summary>
		/// The page in front when printing starts is the one printed.
		/// </summary>
		private void printDocument_BeginPrint(object sender, PrintEventArgs e)
		{
			// Records the page and lets it prepare. For a page outside the graph family the job is
			// cancelled, so PrintPage is not reached.
			printingPage = workTabControl.SelectedTab;
			if (printingPage is GraphTabPage) ((GraphTabPage)printingPage).BeginPrint();
			else if (printingPage is CompareGraphTabPage) ((CompareGraphTabPage)printingPage).BeginPrint();
			else if (printingPage is CrossCorrelationTabPage) ((CrossCorrelationTabPage)printingPage).BeginPrint();
			else if (printingPage is PipeTestTabPage) ((PipeTestTabPage)printingPage).BeginPrint();
			else e.Cancel = true;
		}

		private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
		{
			// Passes the event to the page recorded at BeginPrint. That page's own drawing code
			// sets whether more pages follow.
			if (printingPage is GraphTabPage) ((GraphTabPage)printingPage).documentPrintPage(sender, e);
			else if (printingPage is CompareGraphTabPage) ((CompareGraphTabPage)printingPage).documentPrintPage(sender, e);
			else if (printingPage is CrossCorrelationTabPage) ((CrossCorrelationTabPage)printingPage).documentPrintPage(sender, e);
			else if (printingPage is PipeTestTabPage) ((PipeTestTabPage)printingPage).documentPrintPage(sender, e);
		}
	}
}
