/*
 * Hosts the cross-correlation graph view inside a bottom-aligned inner tab control and forwards
 * loading, export, save-as and print requests to it. currentPageType records which inner page is
 * showing. Its only value is Graph, so every check on it passes and every forwarded call reaches
 * graphViewTabPage. LoadData takes a source series, copies it into a fresh time-series object held
 * by this page, and hands that copy plus the two compared graphs to the graph view.
 */
using System;
using System.Windows.Forms;
using CustomTabControl;
using norvetor;
using WordFiles;

namespace cyviRel
{
    public class CrossCorrelationTabPage : TabPage
    {
        private enum CurrentPageType
        {
            Graph
        }

        /// <summary>
        /// Set to Graph in the constructor and whenever inner tab index 0 is selected; print and
        /// selection calls act only while it is Graph.
        /// </summary>
        private CurrentPageType currentPageType; 

        private TabControlEx displayModeTabCtrl;
        
        public CrossCorrelationGraphViewTabPage graphViewTabPage;

        private NorveTorData crossCorrelationData;
        
        private Form1 parentForm;
        public string realTabName;
        
        public CrossCorrelationTabPage(Form1 parent, string tabName) : base(tabName)
        {
            parentForm = parent;
            realTabName = tabName;

            displayModeTabCtrl = new TabControlEx();

            displayModeTabCtrl.SelectedIndexChanged += new EventHandler(displayModeTabCtrl_SelectedIndexChanged);
            displayModeTabCtrl.Dock = DockStyle.Fill;
            displayModeTabCtrl.Alignment = TabAlignment.Bottom;
            displayModeTabCtrl.Appearance = TabAppearance.Normal;

            //Tab page for the graph. 
            graphViewTabPage = new CrossCorrelationGraphViewTabPage(parent, Words.GetText((int)textIndex.GraphView), displayModeTabCtrl);
            displayModeTabCtrl.TabPages.Add(graphViewTabPage);

            Controls.Add(displayModeTabCtrl);

            Tag = TabPageTypes.CrossCorrelation;

            currentPageType = CurrentPageType.Graph;
            crossCorrelationData = null;
        }
        
        private void displayModeTabCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any other index leaves the previous page type unchanged before the graph view is
            // refreshed.
            if (displayModeTabCtrl.SelectedIndex == 0)
                currentPageType = CurrentPageType.Graph;

            PageSelected();
        }

        public void PageSelected()
        {
            if (currentPageType == CurrentPageType.Graph)
                graphViewTabPage.PageSelected();
        }

        public void FixGraphStatsSplitter()
        {
            graphViewTabPage.FixGraphStatsSplitter();
        }
        
        public void LoadData(
            ref NorveTorData sourceGraphData,
            ref NorveTorData graph1,
            ref NorveTorData graph2)
        {
            // Conversion is requested on the caller's own source object, not on the copy, and it
            // happens before copying.
            sourceGraphData.ConvertUnitDataToRawData();
            
            // A new object is built on each call, replacing any earlier cross-correlation data
            // held by this page.
            crossCorrelationData = new NorveTorData(NorveTorData.GraphDataType.TimeSeries, "");

            crossCorrelationData.Copy(sourceGraphData, true);
            
            graphViewTabPage.LoadData(ref crossCorrelationData);

            // Runs after LoadData, with the copy that was just loaded plus both compared graphs.
            graphViewTabPage.InitialiseCrossCorrelationConfig(ref crossCorrelationData, ref graph1, ref graph2);
        }

        void FindDefaultPressurisationTimes(long graphVisibleStartIndex)
        {
        }
        
        //--------
        //'Save as' menu options.
        public void OpenCurrentGraphASCII()
        {
            graphViewTabPage.OpenCurrentGraphASCII();
        }
        public void ExportCurrentGraphASCII()
        {
            graphViewTabPage.ExportCurrentGraphASCII();
        }
        public void OpenCurrentGraphCSV()
        {
            graphViewTabPage.OpenCurrentGraphCSV();
        }
        public void ExportCurrentGraphCSV()
        {
            graphViewTabPage.ExportCurrentGraphCSV();
        }
        public void OpenCurrentGraphCSV192()
        {
            graphViewTabPage.OpenCurrentGraphCSV192();
        }
        public void OpenCurrentGraphSLI()
        {
            graphViewTabPage.OpenCurrentGraphSLI();
        }
        public void OpenCurrentGraphWESNET()
        {
            graphViewTabPage.OpenCurrentGraphWESNET();
        }
        public void ExportCurrentGraphWESNET()
        {
            graphViewTabPage.ExportCurrentGraphWESNET();
        }
        //-----------------------
        
        public void documentPrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            if (currentPageType == CurrentPageType.Graph)
            {
                graphViewTabPage.documentPrintPage(sender, e);
            }
        }

        public void BeginPrint()
        {
            if (currentPageType == CurrentPageType.Graph)
            {
                // The header text is fetched from the word table by a numeric index rather than by
                // a textIndex name.
                string headerStr = Words.GetText(673);
                graphViewTabPage.listViewEx1.BeginPrint(headerStr);
            }
        }
    }
}
