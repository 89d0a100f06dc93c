using System;
using System.Collections;
using System.Windows.Forms;

namespace cyviRel
{
    /// <summary>
    /// Sorts the nodes of a database tree by their text, ignoring case.
    /// </summary>
    public class NodeSorter : IComparer
    {
        public int Compare(object x, object y)
        {
            TreeNode tx = (TreeNode)x;
            TreeNode ty = (TreeNode)y;

            return String.Compare(tx.Text, ty.Text, StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
