/*
 * Wraps a single graph-view page in a bottom-aligned inner tab control and forwards selection,
 * graph data, export, clipboard and print requests to that page. The constructor builds the whole
 * layout, so graphViewTabPage is set before any public method can use it. Ctrl+C pressed inside
 * the page copies the graph, and the Tag marks the page as a compare-graph page.
 */
using System;
using System.Windows.Forms;
using CustomTabControl;
using norvetor;
using WordFiles;

namespace cyviRel
{
    public class CompareGraphTabPage : TabPage
    {
        private TabControlEx displayModeTabCtrl;
        
        public CompareGraphViewTabPage graphViewTabPage;

        private Form1 parentForm;
        public string realTabName;
        
        public CompareGraphTabPage(Form1 parent, string tabName) : base(tabName)
        {
            parentForm = parent;
            realTabName = tabName;

            displayModeTabCtrl = new TabControlEx();

            // Any change of inner tab refreshes the graph view through PageSelected.
            displayModeTabCtrl.SelectedIndexChanged += new EventHandler(displayModeTabCtrl_SelectedIndexChanged);
            displayModeTabCtrl.Dock = DockStyle.Fill;
            displayModeTabCtrl.Alignment = TabAlignment.Bottom;
            displayModeTabCtrl.Appearance = TabAppearance.Normal;

            //Tab page for the graph. 
            graphViewTabPage = new CompareGraphViewTabPage(parent, Words.GetText((int)textIndex.GraphView), displayModeTabCtrl);
            displayModeTabCtrl.TabPages.Add(graphViewTabPage);

            Controls.Add(displayModeTabCtrl);

            // The Tag lets code holding a plain TabPage tell which kind of page this is.
            Tag = TabPageTypes.CompareGraph;
        }

        private void displayModeTabCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {
             PageSelected();
        }

        public void PageSelected()
        {
            graphViewTabPage.PageSelected();
        }

        public void FixGraphStatsSplitter()
        {
            graphViewTabPage.FixGraphStatsSplitter();
        }

        public void AddCompareGraphData(ref NorveTorData graphData)
        {
            graphViewTabPage.AddCompareGraphData(ref graphData);
        }

        public void OpenExportCurrentGraph()
        {
            graphViewTabPage.OpenExportCurrentGraph();
        }
        public void ExportCurrentGraph()
        {
            graphViewTabPage.ExportCurrentGraph();
        }

        public void copyGraphToClipboard()
        {
            graphViewTabPage.copyGraphToClipboard();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            int WM_KEYDOWN = 0x0100;
            int WM_SYSKEYDOWN = 0x0104;

            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                // Ctrl+C copies the graph, but the key is not consumed: the call below still
                // passes it to the base handler and returns that handler's result.
                if ((keyData == (Keys.C | Keys.Control)))
                    copyGraphToClipboard();
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        
        public void documentPrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
                graphViewTabPage.documentPrintPage(sender, e);
        }

        public void BeginPrint()
        {
                string headerStr = Words.GetText((int)textIndex.Value);
                // Passes the word-table header text to the BeginPrint of the graph view's list
                // view; page output itself goes through documentPrintPage.
                graphViewTabPage.listViewEx1.BeginPrint(headerStr);
        }
    }
}
