/*
 * A modal dialog that asks for a constant and one of four operators. The caller shows it, and
 * after an OK result reads GetSelectedValue and GetSelectedOperation.
 */
using System;
using System.Windows.Forms;
using DeriveGraphDataMode = cyviRel.GraphViewTabPage.DeriveGraphDataMode;

namespace cyviRel
{
    /// <summary>
    /// The value row of the derive graph dialog: a constant and the maths operator that applies it.
    /// </summary>
    public partial class FormDeriveValueItem : Form
    {
        public FormDeriveValueItem()
        {
            InitializeComponent();
            this.StartPosition   = FormStartPosition.CenterParent;
            this.ShowInTaskbar   = false;

            // set all wording
            this.Text                                    = WordFiles.Words.GetText(615);
            this.deriveValueItemHeader.GroupTextBoxTitle = WordFiles.Words.GetText(615);
            this.deriveValueItemHeader.GroupTextDescriptionBoxTitle = WordFiles.Words.GetText(616);
            this.labelOperation.Text                     = WordFiles.Words.GetTextPrompt(618);
            this.labelEnterValue.Text                    = WordFiles.Words.GetTextPrompt(617);
            this.okButton.Text                           = WordFiles.Words.GetText(90);
            this.cancelButton.Text                       = WordFiles.Words.GetText(91);

            // The operators are listed in DeriveGraphDataMode order, as in FormDeriveGraphItem.
            for (int i = 619; i <= 622; i++)
            {
                comboBoxOperator.Items.Add(WordFiles.Words.GetText(i));
            }
            // Starting on the first operator means a valid index exists even if the user never
            // opens the list.
            comboBoxOperator.SelectedIndex = 0;
        }

        public double GetSelectedValue()
        {
            // The control holds a decimal; the cast gives the double used by the graph maths, for
            // example 2.5m becomes 2.5.
            return (double)this.numericUpDownValue.Value;
        }

        public DeriveGraphDataMode GetSelectedOperation()
        {
            return (DeriveGraphDataMode)this.comboBoxOperator.SelectedIndex;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Setting the result before closing is what makes ShowDialog return OK to the caller.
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
