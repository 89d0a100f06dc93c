/*
 * Hosts a pipe pressure test on a tab page. The page holds a graph with scroll bars, a side list
 * where the user picks a material and the pressurisation start and end, and a bottom list that
 * shows the computed result. Pressing the apply cell reads those cells, turns them into ticks and
 * runs CreatePipeTestReport, which samples the data at three later times, derives two log-ratio
 * values, grades them and marks five time lines on the graph. The apply path reuses the data last
 * given to the four-argument CreatePipeTestReport, so that call must come first. Other members
 * pass calibration, export, printing and scroll events between the form and the graph.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Printing;
using norvetor;
using exportdata;
using timeConvert;
using UnitStore;
using gcrdatabase;
using ConfigurationStore;
using LocationConfigurationStore;
using printingHeadersFooters;
using splitcontainerex;
using CustomListView;
using WordFiles;

namespace cyviRel
{
	/// <summary>
	/// TabPage subclass that builds all of its child controls in the constructor; the parent Form1
	/// handles property dialogs and tooltips for it.
	/// </summary>
	public class PipeTestGraphViewTabPage:TabPage
	{
		/// <summary>
		/// Top/bottom split: the upper panel holds the graph and the side list, and the lower panel
		/// holds the report list.
		/// </summary>
		public SplitContainer splitterGraphStats;
		/// <summary>
		/// Left/right split inside the upper panel: the graph and its scroll bars on the left, the
		/// pipe test settings list on the right.
		/// </summary>
		SplitContainerEx splitterGraphCursorValues;
		Form1 parentForm;
		public PipeTestGraph dataGraph;
		/// <summary>
		/// Data the last report was built from. It stays null until the four-argument
		/// CreatePipeTestReport runs with non-null data, and until then the three-argument overload
		/// does nothing.
		/// </summary>
		NorveTorData pipeTestDataPointer;
		HScrollBar hScrollBar1;
		VScrollBar vScrollBar1;
		public ListViewEx listViewEx1;
		public string realTabName;

		//pipeTest stuff
		public ListViewEx pipeTestConigListViewEx1;
		private TabControl tabCtrl;
		/// <summary>
		/// Handles that the list view returns when the settings rows are built.
		/// PipeTestConfigUserEvent reads the cells back through them, so they only mean something
		/// after InitialisePipeTestConfig has run.
		/// </summary>
		long cellMaterialTypeCombo;
		long cellPressurisationStartTime;
		long cellPressurisationStartDate;
		long cellPressurisationEndTime;
		long cellPressurisationEndDate;
		long cellApplyButton;

		/// <summary>
		/// Builds every child control at once, so dataGraph and both list views exist as soon as
		/// the page is constructed.
		/// </summary>
		public PipeTestGraphViewTabPage(Form1 parent,string tabName,TabControl tabctrl):base(tabName)
		{
			tabCtrl=tabctrl;
			parentForm=parent;
			realTabName=tabName;
			pipeTestDataPointer=null;
			InitialiseSplitter();
		}
		/// <summary>
		/// Assembles the layout, creates the graph and list views, applies the configured default
		/// zoom mode and sets the starting splitter positions. The graph must be created and its
		/// text set before InitialiseGraph is called near the end.
		/// </summary>
		public void InitialiseSplitter()
		{
			splitterGraphCursorValues=new SplitContainerEx();
			splitterGraphCursorValues.Panel1MinSize=0;
			// The settings side cannot shrink below 10 pixels, while the graph side may collapse
			// to nothing.
			splitterGraphCursorValues.Panel2MinSize=10;
			splitterGraphCursorValues.Orientation=Orientation.Vertical;
			splitterGraphCursorValues.Dock=DockStyle.Fill;
			splitterGraphCursorValues.InitHide();

			splitterGraphStats=new SplitContainer();
			splitterGraphStats.Panel1MinSize=0;
			splitterGraphStats.Panel2MinSize=0;
			splitterGraphStats.Orientation=Orientation.Horizontal;
			splitterGraphStats.Dock=DockStyle.Fill;

			hScrollBar1=new HScrollBar();
			hScrollBar1.Dock=DockStyle.Bottom;
			hScrollBar1.Name="hScrollBar1";
			hScrollBar1.ValueChanged+=new System.EventHandler(hScrollBar_ValueChanged); //horizontal scroll bar

			vScrollBar1=new VScrollBar();
			vScrollBar1.Dock=DockStyle.Right;
			vScrollBar1.Name="vScrollBar1";
			vScrollBar1.ValueChanged+=new System.EventHandler(vScrollBar_ValueChanged); //vertical scroll bar

			dataGraph=new PipeTestGraph();
			dataGraph.Dock=DockStyle.Fill;
			dataGraph.MouseEnter+=new EventHandler(dataGraph_MouseEnter); //add mouse enter event

			// The graph keeps a reference back to this page so it can call members such as
			// DisplayCurrentGraphTimeProperties.
			dataGraph.SetGraphTabPage(this);
			// Passes the graph its display strings from the localised word table, in the fixed
			// order that SetText expects.
			dataGraph.SetText(Words.GetText(21),Words.GetText(22),Words.GetText(23),Words.GetText(24),Words.GetText(25),
				Words.GetText(26),Words.GetText(437), 
				Words.GetText(438), Words.GetText(439), Words.GetText(440), Words.GetText(27),Words.GetText(28),
				Words.GetText(29),Words.GetText(30),Words.GetText(31),Words.GetText(32),Words.GetText(33),
				Words.GetText(34),Words.GetText(35),Words.GetText(36),Words.GetText(37),Words.GetText(38),
				Words.GetText(39),Words.GetText(40),Words.GetText(681),Words.GetText(41),Words.GetText(42),
				Words.GetText(132));
			// Modes 1, 2 and 3 select region, X-only and Y-only zoom; any other value leaves the
			// graph's own default.
			switch(Configuration.GetInstance().GetConfigurationDefaultZoomMode())
			{
				case 1:	dataGraph.SetZoomRegionFlag();break;
				case 2:	dataGraph.SetZoomXRegionFlag();break;
				case 3:	dataGraph.SetZoomYRegionFlag();break;
			}


			listViewEx1=new ListViewEx();
			listViewEx1.ShowItemToolTips=true;
			listViewEx1.FullRowSelect=true;
			listViewEx1.Dock=DockStyle.Fill;
			listViewEx1.View=View.Details;
			listViewEx1.BorderStyle=BorderStyle.None;
			listViewEx1.shadeAllItemBackgrounds=true;
			listViewEx1.Size = new System.Drawing.Size(100, 0);
			CreateGraphListView();

			pipeTestConigListViewEx1=new ListViewEx();
			pipeTestConigListViewEx1.ShowItemToolTips=true;
			pipeTestConigListViewEx1.FullRowSelect=true;
			pipeTestConigListViewEx1.Dock=DockStyle.Fill;
			pipeTestConigListViewEx1.View=View.Details;
			pipeTestConigListViewEx1.BorderStyle=BorderStyle.None;
			pipeTestConigListViewEx1.shadeAllItemBackgrounds=true;
			pipeTestConigListViewEx1.Size = new System.Drawing.Size(360, 0);
			// Three columns: a labelled prompt column, then two untitled columns that hold the
			// time and date cells of the same row.
			pipeTestConigListViewEx1.Columns.Add(Words.GetText(548),150,HorizontalAlignment.Left);
			pipeTestConigListViewEx1.Columns.Add("",100,HorizontalAlignment.Left);
			pipeTestConigListViewEx1.Columns.Add("",100,HorizontalAlignment.Left);

			splitterGraphStats.Panel2.Controls.Add(listViewEx1);
			splitterGraphStats.Panel2.Controls.Add(listViewEx1);
			// Docked controls: the graph is added first and docked Fill, so it takes whatever
			// space the bottom and right scroll bars leave.
			splitterGraphCursorValues.Panel1.Controls.Add(dataGraph);
			splitterGraphCursorValues.Panel1.Controls.Add(hScrollBar1);
			splitterGraphCursorValues.Panel1.Controls.Add(vScrollBar1);
			splitterGraphCursorValues.Panel2.Controls.Add(pipeTestConigListViewEx1);

			// Nests the side split inside the upper panel of the top/bottom split.
			splitterGraphStats.Panel1.Controls.Add(splitterGraphCursorValues);

			Color bk=Color.FromArgb(220,232,249);
			listViewEx1.BackColor=bk;
			this.Controls.Add(splitterGraphStats);
			// This call must come after the scroll bars are created, because InitialiseGraph hands
			// them to the graph.
			InitialiseGraph();
			// Places the splitter 30 pixels above the bottom of the split's current height,
			// leaving a thin report panel.
			splitterGraphStats.SplitterDistance=splitterGraphStats.ClientRectangle.Y+splitterGraphStats.ClientRectangle.Height-30;
			splitterGraphCursorValues.DisplayPane1();
			splitterGraphCursorValues.DisplayPane1();
			// Places the side splitter 71 pixels left of the right edge, leaving a narrow settings
			// panel.
			splitterGraphCursorValues.SplitterDistance=splitterGraphCursorValues.ClientRectangle.X+splitterGraphCursorValues.ClientRectangle.Width-71;
		}

		/// <summary>
		/// Runs on every user event from the settings list, but acts only when the event came from
		/// the apply button cell.
		/// </summary>
		private void PipeTestConfigUserEvent(object sender, EventArgs e)
		{
			if(pipeTestConigListViewEx1.GetUserEventCellItemReference()==cellApplyButton)
			{ //apply button pressed
				string str;
				int comboselection;
				pipeTestConigListViewEx1.GetCellComboText(cellMaterialTypeCombo, out str, out comboselection);
				int hour=0,minute=0,second=0;
				long pressurisationStart,pressurisationStop;
				float correctionFactor;
				// Combo index 0 gives a correction factor of 0.4; index 1 and any other index give
				// 0.
				switch(comboselection)
				{
					case 0://Air
						correctionFactor=0.4f;
						break;
					case 1://Water
					default:
						correctionFactor=0.0f;
						break;
				}
				// Hour, minute and second come from the time cell and day, month and year from the
				// date cell, and both are merged into one tick count. The end time reuses the same
				// variables.
				pipeTestConigListViewEx1.GetCellTime(cellPressurisationStartTime,out hour,out minute,out second);
				pipeTestConigListViewEx1.GetCellDate(cellPressurisationStartDate,out int day,out int month,out int year);
				pressurisationStart=TimeCoversions.TimeDateToTicks(hour, minute, second, day, month, year);

				pipeTestConigListViewEx1.GetCellTime(cellPressurisationEndTime,out hour,out minute,out second);
				pipeTestConigListViewEx1.GetCellDate(cellPressurisationEndDate,out day,out month,out year);
				pressurisationStop=TimeCoversions.TimeDateToTicks(hour, minute, second, day, month, year);
				// Only a strictly later end time starts a report; equal or earlier times are
				// ignored without a message. This uses the three-argument overload, so the data
				// must already have been set.
				if(pressurisationStop>pressurisationStart)CreatePipeTestReport(pressurisationStart,pressurisationStop,correctionFactor);
			}
		}
		/// <summary>
		/// Appends four settings rows: the material combo, start time and date, end time and date,
		/// and an apply button. Each call subscribes the handler again and appends four more rows,
		/// and the cell handles then point at the newest rows.
		/// </summary>
		public void InitialisePipeTestConfig(long pressurisationStartTime,long pressurisationEndTime,ref NorveTorData graphData)
		{
			int[] vals=new int[6];


			pipeTestConigListViewEx1.OnUserEvent+=new ListViewEx.UserEvent(PipeTestConfigUserEvent);
			string[] str=new string[]{Words.GetText(563),Words.GetText(564)};
			// Item values 0 and 1 match the combo indexes that PipeTestConfigUserEvent maps to a
			// correction factor.
			int[] val=new int[]{0,1};


			ListViewItem item;
			item=pipeTestConigListViewEx1.CreateListItem(Words.GetTextPrompt(549));
			cellMaterialTypeCombo=pipeTestConigListViewEx1.CreateListComboSubItem(ref item,str,val,0,2,"");

			// Fills vals with six parts of the start time; the first three go to the time cell and
			// the last three to the date cell.
			TimeCoversions.TicksToTimeArraySMHDMY(pressurisationStartTime,vals);//time
			item=pipeTestConigListViewEx1.CreateListItem(Words.GetTextPrompt(550));
			cellPressurisationStartTime=pipeTestConigListViewEx1.CreateListTimeSubItem(ref item,vals[0],vals[1],vals[2]);
			cellPressurisationStartDate=pipeTestConigListViewEx1.CreateListDateSubItem(ref item,vals[3],vals[4],vals[5]);

			TimeCoversions.TicksToTimeArraySMHDMY(pressurisationEndTime,vals);//time
			item=pipeTestConigListViewEx1.CreateListItem(Words.GetTextPrompt(551));
			cellPressurisationEndTime=pipeTestConigListViewEx1.CreateListTimeSubItem(ref item,vals[0],vals[1],vals[2]);
			cellPressurisationEndDate=pipeTestConigListViewEx1.CreateListDateSubItem(ref item,vals[3],vals[4],vals[5]);

			item=pipeTestConigListViewEx1.CreateListItem("");
			cellApplyButton=pipeTestConigListViewEx1.CreateListButtonSubItem(ref item,Words.GetTextButton(552),2,"");

		}
		public void DisplayCurrentGraphTimeProperties()
		{
			parentForm.DisplayCurrentGraphTimeProperties();//ask form to do this
		}
		public void DisplayCurrentGraphCalibrationProperties()
		{
			parentForm.DisplayCurrentGraphCalibrationProperties();//ask form to do this
		}

		/// <summary>
		/// The scroll bars only report positions; the graph decides what each value means.
		/// </summary>
		private void vScrollBar_ValueChanged(object sender, System.EventArgs e)
		{
			dataGraph.VerticalScrollEvent(vScrollBar1.Value);//tell graph about new position
		}
		private void hScrollBar_ValueChanged(object sender, System.EventArgs e)
		{
			dataGraph.HorizontalScrollEvent(hScrollBar1.Value);//tell graph about new position
		}
		/// <summary>
		/// On the first call, pins the lower and right panels so later resizing only grows the
		/// graph. Each split is set only once, because the block is skipped after its FixedPanel
		/// becomes Panel2.
		/// </summary>
		public void FixGraphStatsSplitter()
		{
			if(splitterGraphStats.FixedPanel!=FixedPanel.Panel2)
			{
				Size sz=listViewEx1.PreferredSize;
				splitterGraphStats.FixedPanel=FixedPanel.Panel2;
				// Gives the report list its preferred height, measured up from the page's bottom
				// edge.
				splitterGraphStats.SplitterDistance=this.ClientRectangle.Height-sz.Height;
			}
			if(splitterGraphCursorValues.FixedPanel!=FixedPanel.Panel2)
			{
				Size sz=pipeTestConigListViewEx1.PreferredSize;
				splitterGraphCursorValues.FixedPanel=FixedPanel.Panel2;
				// Gives the settings list its preferred width less 10 pixels, measured in from the
				// page's right edge.
				splitterGraphCursorValues.SplitterDistance=this.ClientRectangle.Width-(sz.Width-10);
			}
		}
		public void CreateGraphListView()
		{
		}

		public void CreatePipeTestReport(long pressurisationStartTime,long pressurisationStopTime,float correctionFactor)
		{
			CreatePipeTestReport(pressurisationStartTime,pressurisationStopTime,correctionFactor,pipeTestDataPointer);
		}
		/// <summary>
		/// Builds the report. Times are ticks, and the test duration D is stop minus start.
		/// Pressures are read D, 7D and 15D after the stop time, and in the log-time terms each of
		/// these elapsed times gains correctionFactor times D. If pipeTestData is null nothing
		/// happens and the stored data is kept.
		/// </summary>
		public void CreatePipeTestReport(long pressurisationStartTime,long pressurisationStopTime,float correctionFactor,NorveTorData pipeTestData)
		{
			if(pipeTestData!=null)
			{
				pipeTestDataPointer=pipeTestData;
				// Clear removes the columns as well as the rows, so the two report columns are
				// added again on every run.
				listViewEx1.Clear();
				listViewEx1.Columns.Add("",300,HorizontalAlignment.Left);
				listViewEx1.Columns.Add("",300,HorizontalAlignment.Left);
				listViewEx1.HeaderStyle=ColumnHeaderStyle.None;
				string date="";

				// Sample indexes are the ticks elapsed since the data start divided by the sample
				// period, truncated. Example: data start 0, period 10 s, start at 1000 s and stop
				// at 1600 s give indexes 100 and 160, so the test spans 60 samples.
				long timeToPaStart=(pressurisationStartTime-pipeTestData.graphData.dataInfo.startTimeUTCTicks)/pipeTestData.graphData.dataInfo.sampleTimeTicks;
				long timeToPaStop=(pressurisationStopTime-pipeTestData.graphData.dataInfo.startTimeUTCTicks)/pipeTestData.graphData.dataInfo.sampleTimeTicks;
				long nbitthsPressTime=timeToPaStop-timeToPaStart;
				long deltaDays1=pressurisationStopTime-pressurisationStartTime;
				// Continuing the example, P1, P2 and P3 are read at samples 160+60=220,
				// 160+420=580 and 160+900=1060.
				double p1=pipeTestData.GetGraphDataValue(timeToPaStop+nbitthsPressTime).yValue;//1
				double p2=pipeTestData.GetGraphDataValue(timeToPaStop+nbitthsPressTime*7).yValue;//7
				double p3=pipeTestData.GetGraphDataValue(timeToPaStop+nbitthsPressTime*15).yValue;//15
				long deltaDays2=deltaDays1;
				long deltaDays3=deltaDays1*7;
				long deltaDays4=deltaDays1*15;
				// Each elapsed time gains correctionFactor times D. With a factor of 0.4 the times
				// become 1.4D, 7.4D and 15.4D; with 0 they stay D, 7D and 15D.
				double deltaDaysCorrected1=(double)deltaDays2+correctionFactor*deltaDays1;
				double deltaDaysCorrected2=(double)deltaDays3+correctionFactor*deltaDays1;
				double deltaDaysCorrected3=(double)deltaDays4+correctionFactor*deltaDays1;
				bool pressureIsZero=false;
				// A zero or negative pressure is replaced by 0.0001 so the logarithms stay finite.
				// The user is warned once, but the report is still built from the substitute
				// values.
				if(p1<=0.0){p1=0.0001;pressureIsZero=true;}
				if(p2<=0.0){p2=0.0001;pressureIsZero=true;}
				if(p3<=0.0){p3=0.0001;pressureIsZero=true;}
				if(pressureIsZero)
				{
					MessageBox.Show(Words.GetText(565),Words.GetText(92),MessageBoxButtons.OK,MessageBoxIcon.Error);
				}
				// Each value is the fall in log pressure divided by the rise in log time. Example
				// with factor 0: P1=10 and P2=9 give ln(10/9)/ln 7 = 0.1054/1.9459 ≈ 0.054, and
				// P3=8.5 gives ln(9/8.5)/ln(15/7) = 0.0572/0.7621 ≈ 0.075.
				double n1=(Math.Log(p1)-Math.Log(p2))/(Math.Log(deltaDaysCorrected2)-Math.Log(deltaDaysCorrected1));
				double n2=(Math.Log(p2)-Math.Log(p3))/(Math.Log(deltaDaysCorrected3)-Math.Log(deltaDaysCorrected2));


				// Splits D into whole hours, minutes and leftover seconds, dropping fractions of a
				// second; 3725 s gives 1, 2 and 5. From here on, i holds the leftover seconds.
				long i=deltaDays1/TimeCoversions.tickSecond;
				long hours=i/3600;
				i=i%3600;
				long minutes=i/60;
				i=i%60;
				string testPass;
				int testStatus;
				// The checks run in order, so a value above 0.15 fails even when the other is
				// below 0.04. Status 0 is a pass, 1 covers both the 0.1 to 0.15 band and the
				// below-0.04 band, and 2 is a fail. The example values 0.054 and 0.075 pass.
				if(n1>0.15 || n2>0.15)
				{
					testPass=Words.GetText(553);//"Failed";
					testStatus=2;
				}
				else if(n1>0.1 || n2>0.1)
				{
					testPass=Words.GetText(554);// "Suspect";
					testStatus=1;
				}
				else if(n1<0.04 || n2<0.04)
				{
					testPass=Words.GetText(555);//"High";
					testStatus=1;
				}
				else
				{
					testPass=Words.GetText(556);//"Passed";
					testStatus=0;
				}

				ListViewItem item=listViewEx1.CreateListItem(Words.GetTextPrompt(557));
				long cellTestPassed=listViewEx1.CreateListPromptSubItem(ref item,testPass,1,"");
				// Status 1 colours the result cell orange and status 2 colours it red; a pass
				// keeps the default shading.
				switch(testStatus)
				{
					case 1: listViewEx1.UpdateCellColor(cellTestPassed,Color.Orange);break;
					case 2: listViewEx1.UpdateCellColor(cellTestPassed,Color.Red);break;
				}
				string str=null;
				// IntToTime writes a new string into str and IntToDate overwrites date, so each
				// row reads fresh values.
				dataGraph.IntToTime(pressurisationStartTime,out str,true,false);
				dataGraph.IntToDate(pressurisationStartTime,ref date);
				item=listViewEx1.CreateListItem(Words.GetTextPrompt(550));
				string text=str;
				text+=" ";
				text+=date;
				listViewEx1.CreateListPromptSubItem(ref item,text,1,"");

				dataGraph.IntToTime(pressurisationStopTime,out str,true,false);
				dataGraph.IntToDate(pressurisationStopTime,ref date);
				item=listViewEx1.CreateListItem(Words.GetTextPrompt(551));
				text=str;
				text+=" ";
				text+=date;
				listViewEx1.CreateListPromptSubItem(ref item,text,1,"");


				// Zero parts are left out, so 3600 s shows only hours and a duration under one
				// second gives an empty cell.
				text="";
				if(hours>0)
				{
					text+=hours.ToString();
					text+=Words.GetText(558); //hours
					text+=" ";
				}
				if(minutes>0)
				{
					text+=minutes.ToString();
					text+=Words.GetText(559); //minutes
					text+=" ";
				}
				if(i>0)
				{
					text+=i.ToString();
					text+=Words.GetText(560); //seconds
					text+=" ";
				}
				item=listViewEx1.CreateListItem(Words.GetTextPrompt(561));
				listViewEx1.CreateListPromptSubItem(ref item,text,1,"");

				item=listViewEx1.CreateListItem(Words.GetTextPrompt(562));
				listViewEx1.CreateListPromptSubItem(ref item,correctionFactor.ToString(),1,"");

				// The row labels show the 0.04 and 0.15 limits used by the grading above.
				text="N1 ";
				text+=Words.GetText(566);// "value";
				text+=" (0.04 0.15):";
				item=listViewEx1.CreateListItem(text);
				listViewEx1.CreateListPromptSubItem(ref item,n1.ToString("0.000"),1,"");
				text="N2 ";
				text+=Words.GetText(566);//"value";
				text+=" (0.04 0.15):";
				item=listViewEx1.CreateListItem(text);
				listViewEx1.CreateListPromptSubItem(ref item,n2.ToString("0.000"),1,"");

				// The P rows are labelled with the uncorrected reading time, which is the stop
				// time plus D, 7D or 15D; the corrected times are used only in the slopes.
				dataGraph.IntToTime((long)deltaDays2+pressurisationStopTime,out str,true,false);
				dataGraph.IntToDate((long)deltaDays2+pressurisationStopTime,ref date);
				text="P1 ";
				text+=Words.GetText(567);//"at "
				text+=str;
				item=listViewEx1.CreateListItem(text);
				text=p1.ToString("0.000");
				listViewEx1.CreateListPromptSubItem(ref item,text,1,"");

				dataGraph.IntToTime((long)deltaDays3+pressurisationStopTime,out str,true,false);
				dataGraph.IntToDate((long)deltaDays3+pressurisationStopTime,ref date);
				text="P2 ";
				text+=Words.GetText(567);//"at "
				text+=str;
				item=listViewEx1.CreateListItem(text);
				text=p2.ToString("0.000");
				listViewEx1.CreateListPromptSubItem(ref item,text,1,"");

				dataGraph.IntToTime((long)deltaDays4+pressurisationStopTime,out str,true,false);
				dataGraph.IntToDate((long)deltaDays4+pressurisationStopTime,ref date);
				text="P3 ";
				text+=Words.GetText(567);//"at "
				text+=str;
				item=listViewEx1.CreateListItem(text);
				text=p3.ToString("0.000");
				listViewEx1.CreateListPromptSubItem(ref item,text,1,"");

				// Places five time lines in slots 0 to 4: the start, the stop and the three
				// reading times.
				pipeTestData.SetXLevelLineTimeLine(0,pressurisationStartTime,"",true);
				pipeTestData.SetXLevelLineTimeLine(1,pressurisationStopTime,"",true);
				pipeTestData.SetXLevelLineTimeLine(2,(long)deltaDays2+pressurisationStopTime,"",true);
				pipeTestData.SetXLevelLineTimeLine(3,(long)deltaDays3+pressurisationStopTime,"",true);
				pipeTestData.SetXLevelLineTimeLine(4,(long)deltaDays4+pressurisationStopTime,"",true);
				ResizeGraphListViewHeight();
				AutoSizeGraphListViewColumns();
				// Zooms to full first so the visible Y range read next covers the whole data set.
				// It then zooms X to the test window while keeping that Y range.
				dataGraph.ZoomFull();

				float graphYvisMin=pipeTestData.mGraphDataStatus.graphYVisible.yVisibleMin;
				float graphYvisMax=pipeTestData.mGraphDataStatus.graphYVisible.yVisibleMax;
				long startTicks=pressurisationStartTime;
				// The window runs from five sample periods before the start to five sample periods
				// after the last reading.
				startTicks-=5*pipeTestData.graphData.dataInfo.sampleTimeTicks;
				long endTicks=deltaDays4+pressurisationStopTime;
				endTicks+=5*pipeTestData.graphData.dataInfo.sampleTimeTicks;
				dataGraph.ZoomIn(startTicks,endTicks,graphYvisMin,graphYvisMax);
			}
		}
		private void listMenuProperties(object sender,System.EventArgs e)
		{
			// Acts only while at least one report row is selected.
			if(listViewEx1.SelectedItems.Count>0)
			{
				parentForm.DisplayCurrentGraphTimeProperties();
			}
		}
		/// <summary>
		/// A row carrying an int in Tag switches the graph's current graph, and rows without a Tag
		/// are ignored. A Tag of any other type would make the cast throw.
		/// </summary>
		private void listViewEx1_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			//this picks up when user selects a different graph
			if(e.IsSelected)
			{
				int index=e.ItemIndex;
				if(index<listViewEx1.Items.Count)
				{
					ListViewItem item2=listViewEx1.Items[index];
					if(item2.Tag!=null)
					{
						int graphNumber=(int)item2.Tag;
						dataGraph.SetCurrentGraph(graphNumber);
					}
				}
			}
		}
		public void UpdateGraphListView()
		{
		}
		private void AutoSizeGraphListViewColumns()
		{
		}
		/// <summary>
		/// Sizes the report panel to fit its rows, but never lets the report take more than half
		/// the split.
		/// </summary>
		private void ResizeGraphListViewHeight()
		{
			//set max height of 7 rows of graph listview
			if(listViewEx1.Items.Count>0)
			{
				ListViewItem itm1=listViewEx1.Items[0];
				int itemHeight=itm1.Bounds.Height;
				int maxSplitterPos=splitterGraphStats.Panel2.Bounds.Height;
				int halfWay=splitterGraphStats.ClientRectangle.Height/2;
				// One extra row is allowed for the header. Example: 9 rows of 17 px need 170 px.
				// With a 600 px split, splitter width 4 and the splitter below the 300 px
				// midpoint, it moves to 600-170-8=422.
				int sizeOfItems=(listViewEx1.Items.Count+1)*itemHeight;
				// The move only happens when the rows do not fit, the upper panel is the larger
				// one and the splitter sits below the midpoint. The new position is clamped so it
				// is never above the midpoint.
				if(maxSplitterPos<sizeOfItems)
				{//set half way
					if(splitterGraphStats.Panel1.Bounds.Height>splitterGraphStats.Panel2.Bounds.Height)
					{//only move if not at max
						if(splitterGraphStats.SplitterDistance>halfWay)
						{
							int newSplitterPosition=splitterGraphStats.ClientRectangle.Height-sizeOfItems;
							newSplitterPosition-=splitterGraphStats.SplitterWidth*2;
							if(newSplitterPosition<halfWay)newSplitterPosition=halfWay;
							splitterGraphStats.SplitterDistance=newSplitterPosition;
							return;//finished
						}
					}
				}
				// Otherwise, if the report panel is taller than half the split, the splitter is
				// pulled back to the midpoint.
				if(maxSplitterPos>halfWay)
				{
					splitterGraphStats.SplitterDistance=halfWay;
					return;//finsished
				}
			}
			else
			{
				//set to zero
				splitterGraphStats.SplitterDistance=splitterGraphStats.ClientRectangle.Height;
			}
		}

		private void dataGraph_MouseEnter(object sender, System.EventArgs e)
		{
			//new mouse enter event for dataGraph (to fix .net bug)
			parentForm.DoMouseLeave();//make sure tooltips are turned off
		}
		public void PageSelected()
		{
			dataGraph.Redisplay();
		}

		/// <summary>
		/// Gives the graph its scroll bars and fixes its display options: the Y axis name is shown,
		/// fonts are not scaled and X labels are drawn at -45 degrees.
		/// </summary>
		public void InitialiseGraph()
		{
			dataGraph.OnCreate();
			dataGraph.SetHorizontalScrollBar(hScrollBar1);
			dataGraph.SetVerticalScrollBar(vScrollBar1);
			dataGraph.SetDisplayYAxisName(true);
			dataGraph.SetFontScalingFlag(false);
			dataGraph.mXAxisTextAngle=-45;
		}
		/// <summary>
		/// AddGraphData returns the slot number that NewGraphData and CurrentGraphChanged then use,
		/// so the added data also becomes the current graph. The form sets the line type defaults
		/// before the data is added.
		/// </summary>
		public void LoadData(ref NorveTorData graphData)
		{
			parentForm.SetGraphLineTypeDefaults(graphData);
			int number;
			dataGraph.AddGraphData(graphData,out number);
			dataGraph.NewGraphData(number);
			dataGraph.CurrentGraphChanged(number);
		}
		public void RemoveingCurrentGraph(int graphNumber)
		{
		}

		/// <summary>
		/// Checks every slot up to GetMaxGraphCount, skips empty ones and rebuilds unit data only
		/// for graphs whose sensor type code matches. Y scaling is recomputed once, after the loop.
		/// </summary>
		public void UpdateGraphUnits(UnitStore.Units.unitStruct defaultUnit)
		{
			//update each graph that has this sensorTypeCode
			NorveTorData obj;
			for(int i=0;i<dataGraph.GetMaxGraphCount();i++)
			{
				obj=dataGraph.GetGraphData(i);
				if(obj!=null && obj.graphData.dataCalibration.sensorTypeCode==defaultUnit.sensorTypeCode)
				{
					obj.CreateUnitData(defaultUnit);
				}
			}
			dataGraph.UpdateYaxisScaling();
		}
		/// <summary>
		/// Writes the current graph's values and flags to temp.txt in the configured temp folder,
		/// replacing the previous file, then passes the path to Process.Start. Nothing happens when
		/// there is no current graph or its data is null.
		/// </summary>
		public void OpenCurrentGraphASCII()
		{
			if(dataGraph.GetCurrentGraph()>=0)
			{
				NorveTorData graphDataPointer;
				graphDataPointer=dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
				if(graphDataPointer!=null)
				{
					string filepath=Configuration.GetInstance().GetConfiguration().TempInfo.tempFilePath;
					Directory.CreateDirectory(filepath);
					filepath+="\\temp.txt";
					// Copies every sample into parallel value and flag arrays sized by the data
					// length; index i is the sample number.
					float[] data=new float[graphDataPointer.graphData.dataInfo.length];
					ushort[] flags=new ushort[graphDataPointer.graphData.dataInfo.length];
                    for (int i=0;i<data.Length;i++)
					{
						NorveTorData.graphDataValue val;
						val=graphDataPointer.GetGraphDataValue(i);
						data[i]=val.yValue;
						flags[i]=val.dataFlag;
					}
					ExportData expObj=new ExportData();
					// Exports the full range: offset 0 and all samples, with the data's start time
					// and sample period.
					expObj.ExportAsciiLmarsData(filepath,data,flags,graphDataPointer.graphData.dataInfo.startTimeUTCTicks,0,data.Length,graphDataPointer.graphData.dataInfo.sampleTimeTicks);
					Process starter;
					starter = new Process();
					starter.StartInfo.FileName  = filepath;
					starter.Start();
				}
			}
		}
		/// <summary>
		/// Exports the same data as OpenCurrentGraphASCII, but to a file the user picks; the
		/// default name comes from the location.
		/// </summary>
		public void ExportCurrentGraphASCII()
		{
			if(dataGraph.GetCurrentGraph()>=0)
			{
				NorveTorData graphDataPointer;
				graphDataPointer=dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
				if(graphDataPointer!=null)
				{
					string filename=graphDataPointer.graphData.locationName;
					//cut name down
					if(filename.Length>8)filename=filename.Remove(8);
					filename=filename.Replace(' ','_');
					filename=filename.Replace('*','_');
					filename=filename.Replace('?','_');
					//try to use keeper name
					string folder;
					// The location configuration is loaded only when the folder call returns 2. A
					// non-empty export name stored for this file number then replaces the default
					// as it stands, without the replacements above.
					if(GCRDatabase.CreateLoggerFolder(Configuration.GetInstance().GetConfiguration().Database1.databasePath,
						graphDataPointer.graphData.locationName,out folder)==2)
					{
						LocationConfiguration locationConfigObj=new LocationConfiguration(graphDataPointer.graphData.locationName,folder);
						locationConfigObj.LoadLocationConfiguration();
						if(locationConfigObj.Lmars[graphDataPointer.graphData.fileNumber].ExportFileFilename.Length>0)
						{//use custom name
							filename=locationConfigObj.Lmars[graphDataPointer.graphData.fileNumber].ExportFileFilename;
						}
					}
					//save default path/filename.lmk
					Directory.CreateDirectory(Configuration.GetInstance().GetConfiguration().Export.LmarsExportPath);
					SaveFileDialog fileDlgSave=new SaveFileDialog();
					fileDlgSave.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*" ;
					fileDlgSave.FilterIndex = 1;
					// The export folder is created first, and the dialog then opens on the export
					// path plus the default name and .txt.
					fileDlgSave.FileName=Configuration.GetInstance().GetConfiguration().Export.LmarsExportPath;
					fileDlgSave.FileName+="\\";
					fileDlgSave.FileName+=filename;
					fileDlgSave.FileName+=".txt";
                    if (fileDlgSave.ShowDialog() == DialogResult.OK)
					{ //save ok
                        // Data is read only after the user confirms; cancelling writes nothing.
                        float[] data=new float[graphDataPointer.graphData.dataInfo.length];
						ushort[] flags=new ushort[graphDataPointer.graphData.dataInfo.length];
                        for (int i=0;i<data.Length;i++)
						{
							NorveTorData.graphDataValue val;
							val=graphDataPointer.GetGraphDataValue(i);
							data[i]=val.yValue;
							flags[i]=val.dataFlag;
						}
						ExportData expObj=new ExportData();
						expObj.ExportAsciiLmarsData(fileDlgSave.FileName,data,flags,graphDataPointer.graphData.dataInfo.startTimeUTCTicks,0,data.Length,graphDataPointer.graphData.dataInfo.sampleTimeTicks);
					}
				}
			}
		}
		/// <summary>
		/// CSV version of OpenCurrentGraphASCII, writing to temp.csv.
		/// </summary>
		public void OpenCurrentGraphCSV()
		{
			if(dataGraph.GetCurrentGraph()>=0)
			{
				NorveTorData graphDataPointer;
				graphDataPointer=dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
				if(graphDataPointer!=null)
				{
					string filepath=Configuration.GetInstance().GetConfiguration().TempInfo.tempFilePath;
					Directory.CreateDirectory(filepath);
					filepath+="\\temp.csv";
					float[] data=new float[graphDataPointer.graphData.dataInfo.length];
					ushort[] flags=new ushort[graphDataPointer.graphData.dataInfo.length];
                    for (int i=0;i<data.Length;i++)
					{
						NorveTorData.graphDataValue val;
						val=graphDataPointer.GetGraphDataValue(i);
						data[i]=val.yValue;
						flags[i]=val.dataFlag;
					}
					ExportData expObj=new ExportData();
					expObj.ExportCSVData(filepath,data,flags,graphDataPointer.graphData.dataInfo.startTimeUTCTicks,0,data.Length,graphDataPointer.graphData.dataInfo.sampleTimeTicks);
					Process starter;
					starter = new Process();
					starter.StartInfo.FileName  = filepath;
					starter.Start();
				}
			}
		}
		/// <summary>
		/// CSV version of ExportCurrentGraphASCII: the custom name is looked up in the Csv entries
		/// and the default folder is the CSV export path.
		/// </summary>
		public void ExportCurrentGraphCSV()
		{
			if(dataGraph.GetCurrentGraph()>=0)
			{
				NorveTorData graphDataPointer;
				graphDataPointer=dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
				if(graphDataPointer!=null)
				{
					string filename=graphDataPointer.graphData.locationName;
					//cut name down
					if(filename.Length>8)filename=filename.Remove(8);
					filename=filename.Replace(' ','_');
					filename=filename.Replace('*','_');
					filename=filename.Replace('?','_');
					//try to use keeper name
					string folder;
					if(GCRDatabase.CreateLoggerFolder(Configuration.GetInstance().GetConfiguration().Database1.databasePath,
						graphDataPointer.graphData.locationName,out folder)==2)
					{
						LocationConfiguration locationConfigObj=new LocationConfiguration(graphDataPointer.graphData.locationName,folder);
						locationConfigObj.LoadLocationConfiguration();
						if(locationConfigObj.Csv[graphDataPointer.graphData.fileNumber].ExportFileFilename.Length>0)
						{//use custom name
							filename=locationConfigObj.Csv[graphDataPointer.graphData.fileNumber].ExportFileFilename;
						}
					}
					//save default path/filename.lmk
					Directory.CreateDirectory(Configuration.GetInstance().GetConfiguration().Export.CsvExportPath);
					SaveFileDialog fileDlgSave=new SaveFileDialog();
					fileDlgSave.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*" ;
					fileDlgSave.FilterIndex = 1;
					fileDlgSave.FileName=Configuration.GetInstance().GetConfiguration().Export.CsvExportPath;
					fileDlgSave.FileName+="\\";
					fileDlgSave.FileName+=filename;
					fileDlgSave.FileName+=".csv";
					if(fileDlgSave.ShowDialog() == DialogResult.OK)
					{ //save ok
						float[] data=new float[graphDataPointer.graphData.dataInfo.length];
						ushort[] flags=new ushort[graphDataPointer.graphData.dataInfo.length];
                        for (int i=0;i<data.Length;i++)
						{
							NorveTorData.graphDataValue val;
							val=graphDataPointer.GetGraphDataValue(i);
							data[i]=val.yValue;
							flags[i]=val.dataFlag;
						}
						ExportData expObj=new ExportData();
						expObj.ExportCSVData(fileDlgSave.FileName,data,flags,graphDataPointer.graphData.dataInfo.startTimeUTCTicks,0,data.Length,graphDataPointer.graphData.dataInfo.sampleTimeTicks);
					}
				}
			}
		}
		/// <summary>
		/// Exports values only, with no flags, through ExportCSV192Data to the shared temp.csv.
		/// </summary>
		public void OpenCurrentGraphCSV192()
		{
			if(dataGraph.GetCurrentGraph()>=0)
			{
				NorveTorData graphDataPointer;
				graphDataPointer=dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
				if(graphDataPointer!=null)
				{
					string filepath=Configuration.GetInstance().GetConfiguration().TempInfo.tempFilePath;
					Directory.CreateDirectory(filepath);
					filepath+="\\temp.csv";
					float[] data=new float[graphDataPointer.graphData.dataInfo.length];
                    for (int i=0;i<data.Length;i++)
					{
						data[i]=graphDataPointer.GetGraphDataValue(i).yValue;
					}
					ExportData expObj=new ExportData();
					expObj.ExportCSV192Data(filepath,data,graphDataPointer.graphData.dataInfo.startTimeUTCTicks,0,data.Length,graphDataPointer.graphData.dataInfo.sampleTimeTicks);
					Process starter;
					starter = new Process();
					starter.StartInfo.FileName  = filepath;
					starter.Start();
				}
			}
		}

		/// <summary>
		/// Exports values only; the SLI writers also receive the location name and sensor type
		/// code. The SLI, SLI3 and SLI3R methods all reuse temp.sli.
		/// </summary>
		public void OpenCurrentGraphSLI()
		{
			if(dataGraph.GetCurrentGraph()>=0)
			{
				NorveTorData graphDataPointer;
				graphDataPointer=dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
				if(graphDataPointer!=null)
				{
					string filepath=Configuration.GetInstance().GetConfiguration().TempInfo.tempFilePath;
					Directory.CreateDirectory(filepath);
					filepath+="\\temp.sli";
					float[] data=new float[graphDataPointer.graphData.dataInfo.length];
					for (int i=0;i<data.Length;i++)
					{
						data[i]=graphDataPointer.GetGraphDataValue(i).yValue;
					}
					ExportData expObj=new ExportData();
					expObj.ExportSLIData(filepath,graphDataPointer.graphData.locationName,data,graphDataPointer.graphData.dataInfo.startTimeUTCTicks,0,data.Length,graphDataPointer.graphData.dataInfo.sampleTimeTicks,graphDataPointer.graphData.dataCalibration.sensorTypeCode);
					Process starter;
					starter = new Process();
					starter.StartInfo.FileName  = filepath;
					starter.Start();
				}
			}
		}
		/// <summary>
		/// Like OpenCurrentGraphSLI, plus the hardware channel from the report configuration.
		/// </summary>
		public void OpenCurrentGraphSLI3()
		{
			if(dataGraph.GetCurrentGraph()>=0)
			{
				NorveTorData graphDataPointer;
				graphDataPointer=dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
				if(graphDataPointer!=null)
				{
					string filepath=Configuration.GetInstance().GetConfiguration().TempInfo.tempFilePath;
					Directory.CreateDirectory(filepath);
					filepath+="\\temp.sli";
					float[] data=new float[graphDataPointer.graphData.dataInfo.length];
					for (int i=0;i<data.Length;i++)
					{
						data[i]=graphDataPointer.GetGraphDataValue(i).yValue;
					}
					ExportData expObj=new ExportData();
					expObj.ExportSLI3Data(filepath,graphDataPointer.graphData.locationName,data,graphDataPointer.graphData.dataInfo.startTimeUTCTicks,0,data.Length,graphDataPointer.graphData.dataInfo.sampleTimeTicks,graphDataPointer.graphData.dataCalibration.sensorTypeCode,graphDataPointer.graphData.reportConfig.hardwareChannel);
					Process starter;
					starter = new Process();
					starter.StartInfo.FileName  = filepath;
					starter.Start();
				}
			}
		}
		/// <summary>
		/// Takes the same inputs as OpenCurrentGraphSLI3, but writes through ExportSLI3RData.
		/// </summary>
		public void OpenCurrentGraphSLI3R()
		{
			if(dataGraph.GetCurrentGraph()>=0)
			{
				NorveTorData graphDataPointer;
				graphDataPointer=dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
				if(graphDataPointer!=null)
				{
					string filepath=Configuration.GetInstance().GetConfiguration().TempInfo.tempFilePath;
					Directory.CreateDirectory(filepath);
					filepath+="\\temp.sli";
					float[] data=new float[graphDataPointer.graphData.dataInfo.length];
					for (int i=0;i<data.Length;i++)
					{
						data[i]=graphDataPointer.GetGraphDataValue(i).yValue;
					}
					ExportData expObj=new ExportData();
					expObj.ExportSLI3RData(filepath,graphDataPointer.graphData.locationName,data,graphDataPointer.graphData.dataInfo.startTimeUTCTicks,0,data.Length,graphDataPointer.graphData.dataInfo.sampleTimeTicks,graphDataPointer.graphData.dataCalibration.sensorTypeCode,graphDataPointer.graphData.reportConfig.hardwareChannel);
					Process starter;
					starter = new Process();
					starter.StartInfo.FileName  = filepath;
					starter.Start();
				}
			}
		}
		/// <summary>
		/// Exports values only, with the sensor type code and hardware channel, to temp.wes.
		/// </summary>
		public void OpenCurrentGraphWESNET()
		{
			if(dataGraph.GetCurrentGraph()>=0)
			{
				NorveTorData graphDataPointer;
				graphDataPointer=dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
				if(graphDataPointer!=null)
				{
					string filepath=Configuration.GetInstance().GetConfiguration().TempInfo.tempFilePath;
					Directory.CreateDirectory(filepath);
					filepath+="\\temp.wes";
					float[] data=new float[graphDataPointer.graphData.dataInfo.length];
					for (int i=0;i<data.Length;i++)
					{
						NorveTorData.graphDataValue val;
						val=graphDataPointer.GetGraphDataValue(i);
						data[i]=val.yValue;
					}
					ExportData expObj=new ExportData();
					expObj.ExportWesnetData(filepath,data,graphDataPointer.graphData.dataInfo.startTimeUTCTicks,0,data.Length,graphDataPointer.graphData.dataInfo.sampleTimeTicks,graphDataPointer.graphData.dataCalibration.sensorTypeCode,graphDataPointer.graphData.reportConfig.hardwareChannel);
					Process starter;
					starter = new Process();
					starter.StartInfo.FileName  = filepath;
					starter.Start();
				}
			}
		}
		/// <summary>
		/// Writes SLI-style CSV with the location name, sensor code and channel to the shared
		/// temp.csv.
		/// </summary>
		public void OpenCurrentGraphSLICSV()
		{
			if(dataGraph.GetCurrentGraph()>=0)
			{
				NorveTorData graphDataPointer;
				graphDataPointer=dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
				if(graphDataPointer!=null)
				{
					string filepath=Configuration.GetInstance().GetConfiguration().TempInfo.tempFilePath;
					Directory.CreateDirectory(filepath);
					filepath+="\\temp.csv";
					float[] data=new float[graphDataPointer.graphData.dataInfo.length];
					for (int i=0;i<data.Length;i++)
					{
						data[i]=graphDataPointer.GetGraphDataValue(i).yValue;
					}
					ExportData expObj=new ExportData();
					expObj.ExportSLICSVData(filepath,graphDataPointer.graphData.locationName,data,graphDataPointer.graphData.dataInfo.startTimeUTCTicks,0,data.Length,graphDataPointer.graphData.dataInfo.sampleTimeTicks,graphDataPointer.graphData.dataCalibration.sensorTypeCode,graphDataPointer.graphData.reportConfig.hardwareChannel);
					Process starter;
					starter = new Process();
					starter.StartInfo.FileName  = filepath;
					starter.Start();
				}
			}
		}
		/// <summary>
		/// WESNET version of the save-dialog export: custom names come from the Wesnet entries, no
		/// flags are exported, and the sensor code and hardware channel are passed on.
		/// </summary>
		public void ExportCurrentGraphWESNET()
		{
			if(dataGraph.GetCurrentGraph()>=0)
			{
				NorveTorData graphDataPointer;
				graphDataPointer=dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
				if(graphDataPointer!=null)
				{
					string filename=graphDataPointer.graphData.locationName;
					//cut name down
					if(filename.Length>8)filename=filename.Remove(8);
					filename=filename.Replace(' ','_');
					filename=filename.Replace('*','_');
					filename=filename.Replace('?','_');
					//try to use keeper name
					string folder;
					if(GCRDatabase.CreateLoggerFolder(Configuration.GetInstance().GetConfiguration().Database1.databasePath,
						graphDataPointer.graphData.locationName,out folder)==2)
					{
						LocationConfiguration locationConfigObj=new LocationConfiguration(graphDataPointer.graphData.locationName,folder);
						locationConfigObj.LoadLocationConfiguration();
						if(locationConfigObj.Wesnet[graphDataPointer.graphData.fileNumber].ExportFileFilename.Length>0)
						{//use custom name
							filename=locationConfigObj.Wesnet[graphDataPointer.graphData.fileNumber].ExportFileFilename;
						}
					}
					//save default path/filename.lmk
					Directory.CreateDirectory(Configuration.GetInstance().GetConfiguration().Export.WesnetExportPath);
					SaveFileDialog fileDlgSave=new SaveFileDialog();
					fileDlgSave.Filter = "wesnet files (*.wes)|*.wes|All files (*.*)|*.*" ;
					fileDlgSave.FilterIndex = 1;
					fileDlgSave.FileName=Configuration.GetInstance().GetConfiguration().Export.WesnetExportPath;
					fileDlgSave.FileName+="\\";
					fileDlgSave.FileName+=filename;
					fileDlgSave.FileName+=".wes";
					if(fileDlgSave.ShowDialog() == DialogResult.OK)
					{ //save ok
						float[] data=new float[graphDataPointer.graphData.dataInfo.length];
						for (int i=0;i<data.Length;i++)
						{
							NorveTorData.graphDataValue val;
							val=graphDataPointer.GetGraphDataValue(i);
							data[i]=val.yValue;
						}
						ExportData expObj=new ExportData();
						expObj.ExportWesnetData(fileDlgSave.FileName,data,graphDataPointer.graphData.dataInfo.startTimeUTCTicks,0,data.Length,graphDataPointer.graphData.dataInfo.sampleTimeTicks,graphDataPointer.graphData.dataCalibration.sensorTypeCode,graphDataPointer.graphData.reportConfig.hardwareChannel);
					}
				}
			}
		}
		/// <summary>
		/// Returns an empty string when there is no current graph or its data is null.
		/// </summary>
		public string GetCurrentGraphTitle()
		{
			string title="";
			if(dataGraph.GetCurrentGraph()>=0)
			{
				NorveTorData graphDataPointer;
				graphDataPointer=dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
				if(graphDataPointer!=null)
				{
					title=graphDataPointer.graphData.graphTitle;
				}
			}
			return(title);
		}
		/// <summary>
		/// May return null, either when there is no current graph or when its slot is empty.
		/// </summary>
		public NorveTorData GetCurrentGraphData()
		{
			NorveTorData graphDataPointer=null;
			if(dataGraph.GetCurrentGraph()>=0)
			{
				graphDataPointer=dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
			}
			return(graphDataPointer);
		}
		/// <summary>
		/// Returns -1 when there is no current graph to read from.
		/// </summary>
		public long GetCurrentGraphSampleRateTicks()
		{
			long sampleTicks=-1;
			if(dataGraph.GetCurrentGraph()>=0)
			{
				NorveTorData graphDataPointer;
				graphDataPointer=dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
				if(graphDataPointer!=null)
				{
					sampleTicks=graphDataPointer.graphData.dataInfo.sampleTimeTicks;
				}
			}
			return(sampleTicks);
		}
		/// <summary>
		/// The sample rate is adjusted before the start time; the Y axis is then rescaled and
		/// NewGraphData redraws the current graph.
		/// </summary>
		public void UpdateCurrentGraphTimes(long sampleRateTicks,long startTimeTicks)
		{   //update current graph info
			if(dataGraph.GetCurrentGraph()>=0)
			{
				NorveTorData graphDataPointer;
				graphDataPointer=dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
				if(graphDataPointer!=null)
				{
					graphDataPointer.AdjustSeriesDataSampleRate(sampleRateTicks);
					graphDataPointer.AdjustSeriesDataStartTime(startTimeTicks);
					dataGraph.UpdateYaxisScaling();
					dataGraph.NewGraphData(dataGraph.GetCurrentGraph());
				}
			}
		}

		/// <summary>
		/// The calibration updates all follow the same pattern: change the current graph's data,
		/// rescale the Y axis, then refresh with NewGraphData.
		/// </summary>
		public void UpdateCurrentDigitalCalibration(int sensorCode,string sensorName,double unitsPulse,double offset)
		{   //update current graph info
			if(dataGraph.GetCurrentGraph()>=0)
			{
				NorveTorData graphDataPointer;
				graphDataPointer=dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
				if(graphDataPointer!=null)
				{
					graphDataPointer.AdjustDigitalDataCalibration(sensorCode,sensorName,unitsPulse,offset);
					dataGraph.UpdateYaxisScaling();
					dataGraph.NewGraphData(dataGraph.GetCurrentGraph());
				}
			}
		}
		public void UpdateCurrentAnalogueCalibration(int sensorCode,string sensorName,int calX,int calY,double offset)
		{   //update current graph info
			if(dataGraph.GetCurrentGraph()>=0)
			{
				NorveTorData graphDataPointer;
				graphDataPointer=dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
				if(graphDataPointer!=null)
				{
					graphDataPointer.AdjustAnalogueDataCalibration(sensorCode,sensorName,calX,calY,offset);
					dataGraph.UpdateYaxisScaling();
					dataGraph.NewGraphData(dataGraph.GetCurrentGraph());
				}
			}
		}
		public void UpdateCurrent420mACalibration(int sensorCode,string sensorName,double unitHigh,double unitLow,int rawHigh,int rawLow)
		{   //update current graph info
			if(dataGraph.GetCurrentGraph()>=0)
			{
				NorveTorData graphDataPointer;
				graphDataPointer=dataGraph.GetGraphData(dataGraph.GetCurrentGraph());
				if(graphDataPointer!=null)
				{
					graphDataPointer.Adjust420mADataCalibration(sensorCode,sensorName,unitHigh,unitLow,rawHigh,rawLow);
					dataGraph.UpdateYaxisScaling();
					dataGraph.NewGraphData(dataGraph.GetCurrentGraph());
				}
			}
		}
		/// <summary>
		/// Prints the header and footer, then the report table, then the graph in the space left
		/// between them.
		/// </summary>
		public void documentPrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{//add header and footer for logger sheet... then graph
			printHeaderStruct header=default(printHeaderStruct);
			// Reads the left, centre and right header images from the configuration, each with an
			// enable flag, a file and a scaling percentage.
			Configuration.GetInstance().GetPrintingHeaderImageLeft(out header.headerImageFileLeftEnable,out header.headerImageFileLeft,out header.headerImageFileLeftScalingPercentage);
			Configuration.GetInstance().GetPrintingHeaderImageCenter(out header.headerImageFileCenterEnable,out header.headerImageFileCenter,out header.headerImageFileCenterScalingPercentage);
			Configuration.GetInstance().GetPrintingHeaderImageRight(out header.headerImageFileRightEnable,out header.headerImageFileRight,out header.headerImageFileRightScalingPercentage);
			PrintingHeadersFooters printObject=new PrintingHeadersFooters(header);
			// The header call returns the Y position where the graph may start.
			int yGraph=printObject.PrintHeaderAndTitle(e.Graphics,e.MarginBounds,0,0,"");
			int footeryGraph=printObject.GetFooterHeight();
			// The footer rectangle is the margin area shortened by the footer height; the same
			// rectangle also bounds the report table.
			Rectangle footer=e.MarginBounds;
			footer.Height-=footeryGraph;
			printObject.PrintFooter(e.Graphics,footer,0,0);
			//draw graph
			int heightTable=listViewEx1.GetTablePrintHeight(e.Graphics);
			// All report rows are printed so they end 5 units above the bottom of that rectangle,
			// with top = footer.Top + footer.Height - tableHeight - 5.
			listViewEx1.PrintTableRows(e.Graphics,0,listViewEx1.Items.Count-1,footer,footer.Top+(footer.Height-heightTable)-5);//print table
			heightTable+=10;
			// The graph's bottom reserve is the footer height plus the table height plus 10; for
			// example, a 50 footer and a 120 table reserve 180.
			footeryGraph+=heightTable;
			dataGraph.documentPrintPage(sender,e,yGraph,footeryGraph);
		}
	}
}
