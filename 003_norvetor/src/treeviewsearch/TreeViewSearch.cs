/*
 * Finds and selects tree nodes whose lowercased text contains, or with the exact-match flag
 * equals, a lowercased search string, and steps forward or backward through the matches. Matches
 * are numbered in depth-first, parent-before-children order. Each step reruns the walk from the
 * root and keeps the node whose number equals requiredSearchOccurance. The fields carry the search
 * between calls, so FindNext and FindPrevious need an earlier call that set searchText.
 * SearchTreeViewDown and SearchTreeViewUp also recolour all matches and wrap to the first or last
 * match when stepping runs past the end.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace treeviewsearch
{
    public class TreeViewSearch
    {
        /// <summary>
        /// Lowercased text of the last search; null until a search method sets it, so the first
        /// Down or Up call always takes the fresh-search path.
        /// </summary>
        private string searchText;
        public bool searchTextExactMatch;
        private TreeNode searchNode;
        /// <summary>
        /// Zero-based number of the match to select; FindNext and FindPrevious move it by one with
        /// no bound from the number of matches.
        /// </summary>
        private int requiredSearchOccurance;
        /// <summary>
        /// Matches counted so far in the current walk.
        /// </summary>
        private int currentSearchOccurance;
        /// <summary>
        /// When true the walk keeps going after the wanted match is found, so
        /// currentSearchOccurance ends as the total number of matches.
        /// </summary>
        private bool findingMatchingNodeCount;

        public bool SearchTreeView(TreeView treeView, string text)
        {
            findingMatchingNodeCount = false;
            requiredSearchOccurance = 0;
            searchText = text.ToLower();
            searchTextExactMatch = false;
            searchNode = null;
            currentSearchOccurance = 0;
            SearchNode(treeView.Nodes);
            return SelectSearchNode();
        }

        public bool SearchTreeViewExactMatch(TreeView treeView, string text)
        {
            findingMatchingNodeCount = false;
            requiredSearchOccurance = 0;
            searchText = text.ToLower();
            searchTextExactMatch = true;
            searchNode = null;
            currentSearchOccurance = 0;
            SearchNode(treeView.Nodes);
            return SelectSearchNode();
        }

        /// <summary>
        /// The incremented index is kept even when no node has that number; the method then returns
        /// false and selects nothing.
        /// </summary>
        public bool SearchTreeViewFindNext(TreeView treeView)
        {
            requiredSearchOccurance++;
            searchNode = null;
            currentSearchOccurance = 0;
            SearchNode(treeView.Nodes);
            return SelectSearchNode();
        }
    
        /// <summary>
        /// Below zero the walk is skipped, so searchNode stays null and the method returns false.
        /// </summary>
        public bool SearchTreeViewFindPrevious(TreeView treeView)
        {
            requiredSearchOccurance--;
            searchNode = null;
            currentSearchOccurance = 0;
            if (requiredSearchOccurance >= 0)
            {
                SearchNode(treeView.Nodes);
            }
            return SelectSearchNode();
        }

        /// <summary>
        /// Setting TopNode scrolls the view so the found node sits at the top.
        /// </summary>
        private bool SelectSearchNode()
        {
            bool foundKeywords = false;
            if (searchNode != null)
            {
                searchNode.TreeView.Focus();
                searchNode.TreeView.SelectedNode = searchNode;
                searchNode.TreeView.TopNode = searchNode;
                foundKeywords = true;
            }
            return foundKeywords;
        }

        private void SearchNode(TreeNodeCollection nodesCollection)
        {
            bool foundKeywords = false;
            for (int i = 0; i < nodesCollection.Count; i++)
            {
                TreeNode currentNode = nodesCollection[i];
                // Once the wanted node is found the rest of the walk is skipped, unless matches
                // are being counted.
                if ((searchNode == null) || (findingMatchingNodeCount))
                {
                    string currentNodeText = currentNode.Text.ToLower();

                    if (searchTextExactMatch)
                    {
                        foundKeywords = (currentNodeText == searchText);
                    }
                    else
                    {
                        // With an empty searchText every node matches here, since there is no
                        // length check as in HighlightSearchAllNodes.
                        foundKeywords = currentNodeText.Contains(searchText);
                    }

                    if (foundKeywords)
                    {
                        // Example: with requiredSearchOccurance 2, the third matching node in walk
                        // order is kept.
                        if (currentSearchOccurance == requiredSearchOccurance)
                        {
                            searchNode = currentNode;
                        }
                        currentSearchOccurance++;
                    }

                    if (currentNode.Nodes.Count > 0)
                    {
                        if ((searchNode == null) || (findingMatchingNodeCount))
                        {
                            SearchNode(currentNode.Nodes);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks matches grey on white and restores the tree's colours on marked nodes that no
        /// longer match; searchNode is never set here, so the whole tree is visited.
        /// </summary>
        private void HighlightSearchAllNodes(TreeNodeCollection nodesCollection)
        {
            bool foundKeywords = false;
            for (int i = 0; i < nodesCollection.Count; i++)
            {
                TreeNode currentNode = nodesCollection[i];
                if ((searchNode == null) || (findingMatchingNodeCount))
                {
                    string currentNodeText = currentNode.Text.ToLower();

                    // foundKeywords is declared outside the loop and only assigned here, so with
                    // empty text it stays false and every marked node is unmarked.
                    if (searchText.Length > 0)
                    {
                        if (searchTextExactMatch)
                        {
                            foundKeywords = (currentNodeText == searchText);
                        }
                        else
                        {
                            foundKeywords = currentNodeText.Contains(searchText);
                        }
                    }

                    if (foundKeywords)
                    {
                        if ((currentNode.BackColor != System.Drawing.Color.Gray)
                            || (currentNode.ForeColor != System.Drawing.Color.White))
                        {
                            currentNode.BackColor = System.Drawing.Color.Gray;
                            currentNode.ForeColor = System.Drawing.Color.White;
                            foundKeywords = false;
                            // Each newly marked node is selected in turn, so the last one in walk
                            // order stays selected until SearchNode picks a match afterwards.
                            currentNode.TreeView.SelectedNode = currentNode;
                        }
                    }
                    else
                    {
                        if ((currentNode.BackColor == System.Drawing.Color.Gray)
                            && (currentNode.ForeColor == System.Drawing.Color.White))
                        {
                            currentNode.BackColor = currentNode.TreeView.BackColor;
                            currentNode.ForeColor = currentNode.TreeView.ForeColor;
                        }
                    }

                    if (currentNode.Nodes.Count > 0)
                    {
                        if ((searchNode == null) || (findingMatchingNodeCount))
                        {
                            HighlightSearchAllNodes(currentNode.Nodes);
                        }
                    }
                }
            }
        }

        public bool SearchTreeViewDown(TreeView treeView, string text)
        {
            bool found = true;
            // Same text as before means step to the next match; found staying true means a fresh
            // search is still needed. When stepping finds nothing, the fresh search below wraps
            // back to the first match.
            if(text.ToLower() == searchText)
            {
                SearchTreeViewFindNext(treeView);
                if (SelectSearchNode())
                {
                    found = false;
                }
            }

            if(found)
            {
                searchText = text.ToLower();
                findingMatchingNodeCount = false;
                requiredSearchOccurance = 0;
                searchNode = null;
                currentSearchOccurance = 0;
                // BeginUpdate and EndUpdate keep the tree from repainting while it is collapsed
                // and recoloured. searchTextExactMatch is not reset, so it keeps the value the
                // last search call set.
                treeView.BeginUpdate();
                if (searchText.Length > 0)
                {
                    treeView.CollapseAll();
                }
                HighlightSearchAllNodes(treeView.Nodes);
                treeView.EndUpdate();
                requiredSearchOccurance = 0;
                searchNode = null;
                currentSearchOccurance = 0;
                if (searchText.Length > 0)
                {
                    SearchNode(treeView.Nodes);
                }
            }
            return SelectSearchNode();
        }

        public bool SearchTreeViewUp(TreeView treeView, string text)
        {
            bool found = true;
            if (text.ToLower() == searchText)
            {
                SearchTreeViewFindPrevious(treeView);
                if (SelectSearchNode())
                {
                    found = false;
                }
            }

            if (found)
            {
                searchText = text.ToLower();
                // Counting mode lets the first walk total all matches before the last one is
                // chosen.
                findingMatchingNodeCount = true;
                requiredSearchOccurance = 0;
                searchNode = null;
                currentSearchOccurance = 0;
                treeView.BeginUpdate();
                if (searchText.Length > 0)
                {
                    treeView.CollapseAll();
                }
                HighlightSearchAllNodes(treeView.Nodes);
                treeView.EndUpdate();
                requiredSearchOccurance = 0;
                searchNode = null;
                currentSearchOccurance = 0;
                if (searchText.Length > 0)
                {
                    SearchNode(treeView.Nodes);
                }

                findingMatchingNodeCount = false;
                // Example: three matches leave currentSearchOccurance at 3, so index 2, the last
                // match, is selected. With empty text no count is taken, the index becomes -1 and
                // no node is selected.
                requiredSearchOccurance = currentSearchOccurance - 1;
                searchNode = null;
                currentSearchOccurance = 0;
                SearchNode(treeView.Nodes);
            }

            return SelectSearchNode();
        }
    }
}
