/*
 * A dialog for picking a logger site location, either from a tree read from the XML tree file in
 * the database folder or by typing a new name. On load, the texts are localized, the tree is
 * filled by PopulateLocationTreeFromXML, then sorted, and the root is expanded. Selecting,
 * clicking or double-clicking a node tagged as a site copies its text into selectedLocation and
 * the text box. A double-click on a site also runs the OK logic. OK accepts an unchanged selection
 * at once, but a typed name must first have its logger folder created and be added to the database
 * tree. The caller reads selectedLocation after the dialog closes.
 */
using System;
using System.IO;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;
using gcrdatabase;
using CodeVendor.Controls;
using CustomListView;
using WordFiles;
using ConfigurationStore;

namespace cyviRel
{
    public class FormLocationSelect : Form
    {
        /// <summary>
        /// These strings go into each TreeNode.Tag to record the node kind. UpdateSelectedLocation
        /// compares the Tag with tagSiteString, so only site nodes can become the selection.
        /// </summary>
        private const string tagRootString = "Root:";
        private const string tagGroupString = "Group:";
        private const string tagSubGroupString = "SubGroup:";
        private const string tagSiteString = "Site:";
        /// <summary>
        /// Combined with databasePath in PopulateLocationTreeFromXML to locate the tree file.
        /// </summary>
        private string treeFileName = "DatabaseTree.xml";
        private string databasePath;
        /// <summary>
        /// Stays empty until a site node is chosen or a typed location passes the OK checks; the
        /// caller reads it as the result.
        /// </summary>
        public string selectedLocation;
        private ImageList treeImageList;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.Button Cancelbutton;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.Label locationLabel;
        private System.Windows.Forms.TextBox locationTextBox;

        /// <summary>
        /// The image list becomes the tree's StateImageList: state index 0 marks groups and
        /// subgroups, and 1 marks sites.
        /// </summary>
        public FormLocationSelect(string currentDatabasePath, ref ImageList imageList)
        {
            InitializeComponent();
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            databasePath = currentDatabasePath;
            treeImageList = imageList;
            selectedLocation = "";
        }

        private void FormLocationSelect_Load(object sender, System.EventArgs e)
        {
            this.Text = Words.GetText(698);
            OKButton.Text = Words.GetText(90);
            Cancelbutton.Text = Words.GetText(91);
            locationLabel.Text = Words.GetTextPrompt(73);
            treeView1.StateImageList = treeImageList;
            treeView1.MouseDoubleClick += new MouseEventHandler(TreeViewDoubleClick);
            treeView1.MouseClick += new MouseEventHandler(TreeViewClick);
            // The root node is added before any XML is read, so Nodes[0] exists for the Expand
            // call below even if reading stops early.
            PopulateLocationTreeFromXML();
            treeView1.TreeViewNodeSorter = new NodeSorter();
            treeView1.Sort();
            treeView1.Nodes[0].Expand();
        }

        /// <summary>
        /// Each node's tree Level is matched to the XML reader Depth. For example, a Group at depth
        /// 1 is added under the root (Level 0). A SubGroup at depth 2 then nests under that Group.
        /// A following Site at depth 2 makes the loop climb from the SubGroup (Level 2) to the
        /// Group (Level 1) and attach there as the SubGroup's sibling.
        /// </summary>
        public void PopulateLocationTreeFromXML()
        {
            treeView1.BeginUpdate();
            treeView1.Nodes.Clear();
            //build a TreeFileName from the databasepath
            string treeFilepath = Path.Combine(databasePath + @"\", treeFileName);
            FileInfo loadTest = new FileInfo(treeFilepath);

            //setup the xmlreader
            XmlTextReader tr = new XmlTextReader(treeFilepath);
            // With no resolver, no external resources are fetched while reading.
            tr.XmlResolver = null;
            XmlReaderSettings settings = new XmlReaderSettings();
            XmlReader reader = XmlReader.Create(tr, settings);

            //create a root node for the tree, this is always named the same as the database
            TreeNode root = new TreeNode(databasePath);
            root.Tag = tagRootString;
            treeView1.Nodes.Add(root);
            TreeNode addedNode;
            //the current node will always be the last node added
            TreeNode currentNode = root;
            // Any exception while reading ends population and keeps the nodes added so far;
            // EndUpdate below still runs.
            try
            {
                //read the document
                while (reader.Read())
                {
                    if (reader.IsStartElement())
                    {
                        string nodeType = reader.Name;
                        if ((nodeType == "Group") || (nodeType == "SubGroup") || (nodeType == "Site"))
                        {
                            string nodeName = reader.GetAttribute("id");
                            nodeName = nodeName.Trim();
                            // Elements whose trimmed id is empty are skipped, and currentNode is
                            // left unchanged.
                            if (nodeName.Length > 0)
                            {
                                //move up the hierarchy until the parent of the new node is found
                                while ((currentNode != null) && (currentNode.Level >= reader.Depth))
                                {
                                    currentNode = currentNode.Parent;
                                }
                                //make sure we have a parent 
                                if (currentNode == null)
                                {
                                    currentNode = root;          //should never happen
                                }
                                addedNode = new TreeNode(nodeName);
                                switch (nodeType)
                                {
                                    case ("Group"):
                                        addedNode.Tag = tagGroupString;
                                        addedNode.StateImageIndex = 0;
                                        break;
                                    case ("SubGroup"):
                                        addedNode.Tag = tagSubGroupString;
                                        addedNode.StateImageIndex = 0;
                                        break;
                                    case ("Site"):
                                        addedNode.Tag = tagSiteString;
                                        addedNode.StateImageIndex = 1;
                                        break;
                                }
                                currentNode.Nodes.Add(addedNode);
                                currentNode = addedNode;
                                // Only the exact string "True" expands the node; a missing
                                // attribute gives null and leaves the node collapsed.
                                string expanded = reader.GetAttribute("expanded");      //may be null for older versions of database
                                if (expanded == "True")
                                {
                                    addedNode.Expand();
                                }
                            }
                        }
                    }
                }

                tr.Close();
            }
            catch (Exception)
            {
            }
            treeView1.EndUpdate();
        }

        //returns true if a valid location name has been selected
        private bool UpdateSelectedLocation()
        {
            // When the selected node is not a site, the text box keeps whatever was last typed or
            // selected.
            bool ok = false;
            if (treeView1.SelectedNode != null)
            {
                TreeNode selectedNode = treeView1.SelectedNode;
                if ((string)selectedNode.Tag == tagSiteString)
                {
                    selectedLocation = selectedNode.Text;
                    locationTextBox.Text = selectedNode.Text;
                    ok = true;
                }
            }
            return (ok);
        }
        private void TreeViewClick(object sender, MouseEventArgs e)
        {
            UpdateSelectedLocation();
        }

        private void TreeViewDoubleClick(object sender, MouseEventArgs e)
        {
            // After a successful update, selectedLocation equals the text box, so OKButton_Click
            // takes its plain accept branch.
            if (UpdateSelectedLocation())
            {
                OKButton_Click(sender, e);              //handles OK button
            }
        }

        private void Cancelbutton_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void OKButton_Click(object sender, System.EventArgs e)
        {
            // An empty text box does nothing and leaves the dialog open. Text that differs from
            // selectedLocation is treated as a new location. If CreateLoggerFolder does not return
            // a positive value, the dialog stays open and errorMessage is not shown.
            if (locationTextBox.Text.Length > 0)
            {
                if (selectedLocation != locationTextBox.Text)
                {
                    //need to check the location is valid
                    string errorMessage;
                    string testLocation = locationTextBox.Text;
                    testLocation = testLocation.Trim();
                    if (testLocation.Length > 0)
                    {
                        if (GCRDatabase.CreateLoggerFolder(databasePath, testLocation, out errorMessage) > 0)
                        {
                            GCRDatabase.AddNewLocationToDatabaseTree(testLocation, databasePath);
                            selectedLocation = testLocation;
                            this.DialogResult = DialogResult.OK;
                        }
                    }
                }
                else
                {
                    this.DialogResult = DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// AfterSelect also fires on keyboard navigation, so arrow keys update the selection the
        /// same way clicks do.
        /// </summary>
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            UpdateSelectedLocation();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; the bracketed button and label texts are replaced with localized text
        /// in FormLocationSelect_Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.treeView1 = new TreeView();
            this.Cancelbutton = new Button();
            this.OKButton = new Button();
            this.locationLabel = new Label();
            this.locationTextBox = new TextBox();
            this.SuspendLayout();
            // 
            // treeView1
            // 
            this.treeView1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right));
            this.treeView1.Location = new System.Drawing.Point(15, 15);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(340, 368);
            this.treeView1.TabIndex = 0;
            this.treeView1.AfterSelect += new TreeViewEventHandler(this.treeView1_AfterSelect);
            // 
            // Cancelbutton
            // 
            this.Cancelbutton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.Cancelbutton.Location = new System.Drawing.Point(280, 423);
            this.Cancelbutton.Name = "Cancelbutton";
            this.Cancelbutton.Size = new System.Drawing.Size(75, 23);
            this.Cancelbutton.TabIndex = 1;
            this.Cancelbutton.Text = "<Cancel>";
            this.Cancelbutton.UseVisualStyleBackColor = true;
            this.Cancelbutton.Click += new System.EventHandler(this.Cancelbutton_Click);
            // 
            // OKButton
            // 
            this.OKButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.OKButton.Location = new System.Drawing.Point(195, 423);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 2;
            this.OKButton.Text = "<OK>";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // locationLabel
            // 
            this.locationLabel.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) )));
            this.locationLabel.AutoSize = true;
            this.locationLabel.Location = new System.Drawing.Point(20, 398);
            this.locationLabel.Name = "locationLabel";
            this.locationLabel.Size = new System.Drawing.Size(63, 13);
            this.locationLabel.TabIndex = 3;
            this.locationLabel.Text = "<Location:>";
            // 
            // locationTextBox
            // 
            this.locationTextBox.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) )));
            this.locationTextBox.Location = new System.Drawing.Point(110, 393);

            this.locationTextBox.Name = "locationTextBox";
            this.locationTextBox.Size = new System.Drawing.Size(245, 20);
            this.locationTextBox.TabIndex = 4;
            // 
            // FormLocationSelect
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(369, 457);
            this.Controls.Add(this.locationTextBox);
            this.Controls.Add(this.locationLabel);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.Cancelbutton);
            this.Controls.Add(this.treeView1);
            this.MinimizeBox = false;
            this.Name = "FormLocationSelect";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "FormLocationSelect";
            this.Load += new System.EventHandler(this.FormLocationSelect_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
