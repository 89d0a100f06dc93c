/*
 * A dialog where the user picks a graph and one of four operations for deriving a graph item. The
 * constructor sets all captions from the word table and fills both combo boxes, the graph list
 * through the parent form. After the dialog closes, the caller reads the choice with
 * GetSelectedItem and GetSelectedOperation.
 */
using System;
using System.Windows.Forms;
using DeriveGraphDataMode = cyviRel.GraphViewTabPage.DeriveGraphDataMode;

namespace cyviRel
{
    public partial class FormDeriveGraphItem : Form
    {
        public FormDeriveGraphItem(ref Form1 parent)
        {
            InitializeComponent();
            this.StartPosition   = FormStartPosition.CenterParent;
            this.ShowInTaskbar   = false;

            parentForm = parent;

            // set all wording
            this.Text                                    = WordFiles.Words.GetText(612);
            this.deriveGraphItemHeader.GroupTextBoxTitle = WordFiles.Words.GetText(612);
            this.deriveGraphItemHeader.GroupTextDescriptionBoxTitle = WordFiles.Words.GetText(613);
            this.labelOperation.Text                     = WordFiles.Words.GetTextPrompt(618);
            this.labelSelectGraph.Text                   = WordFiles.Words.GetTextPrompt(614);
            this.okButton.Text                           = WordFiles.Words.GetText(90);
            this.cancelButton.Text                       = WordFiles.Words.GetText(91);

            // set up all operator types
            parentForm.PopulateGraphCombo(ref comboBoxGraphSelect);
            // Adds the four operator labels in fixed order, word ids 619 to 622; this order
            // decides which mode each entry maps to.
            for (int i = 0; i < 4; i++)
            {
                switch (i)
                {
                    case 0: comboBoxOperator.Items.Add(WordFiles.Words.GetText(619)); break;
                    case 1: comboBoxOperator.Items.Add(WordFiles.Words.GetText(620)); break;
                    case 2: comboBoxOperator.Items.Add(WordFiles.Words.GetText(621)); break;
                    case 3: comboBoxOperator.Items.Add(WordFiles.Words.GetText(622)); break;
                }
            }
            // Preselecting the first entry makes GetSelectedOperation return mode 0 if the user
            // never touches the list.
            comboBoxOperator.SelectedIndex = 0;
        }

        public string GetSelectedItem()
        {
            return this.comboBoxGraphSelect.SelectedItem.ToString();
        }

        public DeriveGraphDataMode GetSelectedOperation()
        {
            // The item index is cast straight to the mode, so the order of the items added above
            // must match DeriveGraphDataMode's numeric values.
            return (DeriveGraphDataMode)this.comboBoxOperator.SelectedIndex;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Setting DialogResult before Close lets the caller tell OK from Cancel.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
