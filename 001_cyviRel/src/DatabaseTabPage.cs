using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

using LocationConfigurationStore;

using treeviewsearch;

using graphDataLoader;
using evtaTia;
using oblaLix;

using norvetor;

using gcrdatabase;

namespace cyviRel
{
	/// <summary>
	/// One tab per database folder: the page owns a single TreeView that fills it, plus the context
	/// menus and the search helper that work on that tree.
	/// </summary>
	public class DatabaseTabPage : TabPage
	{
		/// <summary>
		/// The owning form, which opens graphs, runs logger communications and shows reports for
		/// this tab; its IsFullVersion flag decides which menu items are visible when the menus are
		/// built.
		/// </summary>
		private Form1 parentForm;

		/// <summary>
		/// Public because a merge source tab reaches into its target tab's tree directly, both to
		/// expand the target root and to place merged nodes.
		/// </summary>
		public TreeView treeView1;
		/// <summary>
		/// Root folder of this database; location folders are databasePath\&lt;location name&gt;,
		/// the tree file is databasePath\DatabaseTree.xml, and the same string is shown as the root
		/// node's text.
		/// </summary>
		public string databasePath;
		/// <summary>
		/// Display name of the merge target; it is inserted into the localized merge menu label, so
		/// it must be set before CreateTreeRightClickMenu runs.
		/// </summary>
		private string mergeToDatabaseTabName;
		/// <summary>
		/// Folder of the merge target database, where merged location folders and data files are
		/// written and which is reported to the parent form after a merge.
		/// </summary>
		private string mergeToDatabaseTabPath;

		/// <summary>
		/// Search state shared by the incremental searches and by the site and subgroup lookups; a
		/// successful search moves treeView1.SelectedNode, which the lookups then read.
		/// </summary>
		private TreeViewSearch	treeSearch;

		/// <summary>
		/// Last write time of the tree file in UTC, taken when the file is loaded and again after
		/// this tab saves it.
		/// </summary>
		private DateTime treeFileLastUpdateTime;
		/// <summary>
		/// Stays false until the first load, so CheckTreeFileForUpdate reports no change before
		/// then.
		/// </summary>
		private bool treeFileLastUpdateTimeValid;

		/// <summary>
		/// Target tab for merges, null until SetMergeToTabPage is called; MergeNodeParents reads
		/// its tree without a null test, so merging needs it set first.
		/// </summary>
		private DatabaseTabPage mergeToTabPage;

		/// <summary>
		/// Eight menus built once by CreateTreeRightClickMenu; TreeNodeMouseClickEventHandler
		/// assigns one of them to the tree according to the node under the pointer.
		/// </summary>
		private ContextMenu treeRootMenu;
		private ContextMenu treeGroupMenu;
		private ContextMenu treeSubGroupMenu;
		private ContextMenu treeSiteMenu;
		private ContextMenu treeSiteNoDataMenu;
		private ContextMenu treeFileMenu;
		private ContextMenu treeAdvancedFileMenu;
		private ContextMenu treeFileTimeMenu;

		/// <summary>
		/// Tag values for the fixed node kinds; non-file node tags are exactly one of these
		/// strings, which is what GetNodeTagType matches against.
		/// </summary>
		internal const string tagRootString = "Root:";
		internal const string tagGroupString = "Group:";
		internal const string tagSubGroupString = "SubGroup:";
		internal const string tagSiteString = "Site:";
		/// <summary>
		/// File tags are this prefix followed by the real file name on disk, because the node text
		/// is a display name built from the file and cannot be turned back into a path.
		/// </summary>
		public const string tagFileString = "File:";
		/// <summary>
		/// Tag of a subfolder node under a location; GetNodeTagType returns it unchanged, so no
		/// context menu is given to these nodes.
		/// </summary>
		internal const string tagSiteVirtualGroupString = "SiteVirtualGroup:";
		
		/// <summary>
		/// Name of the tree file kept in databasePath and copied to the archive folder.
		/// </summary>
		private readonly string treeFileName = "DatabaseTree.xml";

		/// <summary>
		/// Set by create, rename and delete; in treeMenuDeleteClicked it also acts as the success
		/// flag that decides whether the node is removed and the tree saved.
		/// </summary>
		private bool treeUpdated;

		/// <summary>
		/// Native window message call used only by treeView1_DragOver.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		static extern int SendMessage(IntPtr hWnd, int wMsg, int wParam, int lParam);

		/// <summary>
		/// Chooses what ProcessAllLocation does with each location folder it finds.
		/// </summary>
		private enum processAllLocationMode
        {
			RestoreTree,
			ArchiveData
		}

		/// <summary>
		/// Tells treeView1_AfterLabelEdit whether the edit follows a freshly created node or a
		/// rename of an existing one.
		/// </summary>
		private enum RenameMode
        {
			NewItem,
			ExistingItem
        };

		/// <summary>
		/// NewItem skips the rename confirmation and saves the tree even when the user leaves the
		/// generated name; ExistingItem asks before renaming. The field is set by the create and
		/// rename paths just before BeginEdit.
		/// </summary>
		private RenameMode renameMode = RenameMode.ExistingItem;

		/// <summary>
		/// Builds the tree control, wires the label edit and drag and drop events, then loads the
		/// tree from the XML file and only after that creates the menus, which also hooks the mouse
		/// events that choose them.
		/// </summary>
		public DatabaseTabPage(Form1 parent, string tabName, string tabDatabasePath, string mergeToTabName, string mergeToDatabasePath): base(tabName)
		{
			parentForm = parent;

			this.databasePath = tabDatabasePath;
			this.mergeToDatabaseTabName = mergeToTabName;
			this.mergeToDatabaseTabPath = mergeToDatabasePath;

			treeView1 = new TreeView();
			treeView1.Dock = DockStyle.Fill;
			treeView1.MouseDoubleClick += new MouseEventHandler(this.TreeViewDoubleClick);
			treeView1.TabIndex = 0;
			treeView1.BorderStyle = BorderStyle.None;
			// Label editing stays off until a create or rename turns it on for one edit;
			// AfterLabelEdit turns it off again.
			treeView1.LabelEdit = false;
			treeView1.AfterLabelEdit += new NodeLabelEditEventHandler(this.treeView1_AfterLabelEdit);

			ImageList imageList = new ImageList();
			// The parent fills the image list; state image 0 marks groups and subgroups, 1
			// locations and 2 files throughout this class.
			parent.GetDatabaseTreeImageList(ref imageList);

			treeView1.StateImageList = imageList;

			// set up for drag and drop
			treeView1.AllowDrop = true;
			// The four drag events make up the move: ItemDrag starts it, DragEnter accepts it,
			// DragOver handles the edges and DragDrop applies the move.
			treeView1.ItemDrag += new ItemDragEventHandler(this.treeView1_ItemDrag);
			treeView1.DragEnter += new DragEventHandler(this.treeView1_DragEnter);
			treeView1.DragDrop += new DragEventHandler(this.treeView1_DragDrop);
			treeView1.DragOver += new DragEventHandler(this.treeView1_DragOver);
			treeView1.Scrollable = true;
			
			this.Controls.Add(treeView1);

			treeSearch = new TreeViewSearch();

			// Loading before CreateTreeRightClickMenu means the first tree exists before any click
			// handler can run.
			PopulateLocationTree();
			CreateTreeRightClickMenu();
		}

		private void treeView1_ItemDrag(object sender, ItemDragEventArgs e )
		{
			// Only left-button drags start a move; the right button is left to the context menus.
			if( e.Button == MouseButtons.Left ) 
			{
				treeView1.DoDragDrop( e.Item, DragDropEffects.Move |
					DragDropEffects.Scroll );
			}
		}

		private void treeView1_DragEnter( object sender, DragEventArgs e )
		{
			// Every drag is accepted as a move here; which moves are allowed is decided in
			// treeView1_DragDrop.
			e.Effect = DragDropEffects.Move;
		}

		private void treeView1_DragOver( object sender, DragEventArgs e )
		{
			// Mouse position in tree client coordinates. Within 20 pixels of the bottom edge
			// message 277 is sent with wParam 1, within 20 pixels of the top with wParam 0; for
			// example with Height 300 a pointer at Y 285 gives 285 + 20 = 305 > 300 and takes the
			// first branch.
			System.Drawing.Point point =
				treeView1.PointToClient( Control.MousePosition );
			int range = 20;
			if( point.Y + range > treeView1.Height )
			{
				SendMessage( treeView1.Handle, 277, 1, 0);
			}
			else 
				if( point.Y < (treeView1.Top + range)) 
			{
				SendMessage( treeView1.Handle, 277, 0, 0);
			}
		}

		private void treeView1_DragDrop( object sender, DragEventArgs e )
		{
			// Only TreeNode payloads are handled; other drops are ignored.
			if( e.Data.GetDataPresent("System.Windows.Forms.TreeNode", false) )
			{
				// Get the treeView node at these drop coordinates
				TreeView tv = (TreeView) sender;
				System.Drawing.Point pt = tv.PointToClient(new System.Drawing.Point(e.X,e.Y));
				// Dropping where there is no node cancels the move.
				TreeNode dest = ((TreeView)sender).GetNodeAt(pt);
				if (dest == null)
					return;

				// Get the dragged node
				TreeNode dragNode = (TreeNode) e.Data.GetData( "System.Windows.Forms.TreeNode" );

				// Three stages follow: reject by source kind, then retag or reject by destination
				// kind, then move.
				bool doDrag = true;

				string sourceNodeType = GetNodeTagType(dragNode);
				string destNodeType = GetNodeTagType(dest);

				// Data file nodes and the root are fixed in place; their position comes from the
				// disk layout and the tree file respectively.
				if( sourceNodeType == tagFileString)
                {
					doDrag = false;
					MessageBox.Show(WordFiles.Words.GetText((int)textIndex.DataFilesCannotBeMoved), WordFiles.Words.GetText((int)textIndex.MoveError), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				else if (sourceNodeType == tagRootString)
				{
					doDrag = false;
					MessageBox.Show(WordFiles.Words.GetText((int)textIndex.ThisItemCannotBeMoved), WordFiles.Words.GetText((int)textIndex.MoveError), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

				if (doDrag)
                {
					// The destination decides the new kind: a subgroup dropped on the root becomes
					// a group, a group dropped on a group or subgroup becomes a subgroup, and
					// sites keep their tag wherever they land. Nothing can be dropped onto a
					// location or a file.
					switch (destNodeType)
					{
						case tagRootString:
							if (sourceNodeType == tagSubGroupString)
							{
								dragNode.Tag = tagGroupString;
								dragNode.StateImageIndex = 0;
							}
							break;
						case tagGroupString:
						case tagSubGroupString:
							if (sourceNodeType == tagGroupString)
							{
								dragNode.Tag = tagSubGroupString;
								dragNode.StateImageIndex = 0;
							}
							break;
						case tagSiteString:
						case tagFileString:
							doDrag = false;
							MessageBox.Show(WordFiles.Words.GetText((int)textIndex.ItemsCannotBeMovedIntoALocation), WordFiles.Words.GetText((int)textIndex.MoveError), MessageBoxButtons.OK, MessageBoxIcon.Error);
							break;
						// Destinations with other tags, such as a location subfolder node, accept
						// the move without retagging.
						default:
							break;
					}
				}

				if (doDrag)
                {
					// If it is not a sibling drop, create a clone node
					// and add it to the drop node. And remove the original
					// node. (Move the node to the drop node)
					if (!dest.Equals(dragNode))
					{
						TreeNode newNode = (TreeNode)dragNode.Clone();
						dest.Nodes.Add(newNode);
						dragNode.Remove();
						newNode.Expand();

						// Set the node as the selected node
						treeView1.SelectedNode = newNode;
						// The moved node is scrolled into view before the tree is written out.
						newNode.EnsureVisible();

						// The whole tree is written after each successful move, so the new nesting
						// survives a refresh.
						SaveDatabaseTree();
					}
				}
			}
		}

		/// <summary>
		/// Must be called before any merge runs, since the merge code writes into this target tab's
		/// tree.
		/// </summary>
		public void SetMergeToTabPage(DatabaseTabPage mergeToPage)
		{
			this.mergeToTabPage = mergeToPage;
		}

		/// <summary>
		/// Loads the tree file, then sorts with NodeSorter; RefreshDatabaseTree reloads without
		/// this sort step.
		/// </summary>
		public void PopulateLocationTree()
		{
			PopulateLocationTreeFromXML();
			treeView1.TreeViewNodeSorter = new NodeSorter();
			treeView1.Sort();
		}

		/// <summary>
		/// For example "data.xml" becomes the tag "File:data.xml"; GetFileNodeFilename reverses it.
		/// </summary>
		private string CreateFileNodeTagString(string filename)
        {
			string tag = tagFileString + filename;
			return tag;
        }

		/// <summary>
		/// Returns the real file name held in a file node's tag, or an empty string for any other
		/// node kind.
		/// </summary>
		private string GetFileNodeFilename(TreeNode node)
        {
			string filename = "";
			string nodeTag = GetNodeTagType(node);
			if (nodeTag == tagFileString)
            {
				string tag = (String)node.Tag;
				// The buffer is one character longer than the name, and the loop below stops one
				// short, so the result is the tag minus its prefix. Example: "File:ABC.xml" has 12
				// characters, the buffer holds 8, 7 are copied and "ABC.xml" is returned.
				char[] c = new char[tag.Length - tagFileString.Length + 1];
				tag.CopyTo(tagFileString.Length, c, 0, tag.Length - tagFileString.Length);

				for (int i = 0; i < c.Length - 1; i++)
				{
					filename += c[i];
				}
			}

			return filename;
        }

		/// <summary>
		/// Reduces a node's tag to its kind: the four fixed kinds come back as they are, any tag
		/// containing the file prefix comes back as just that prefix, and other tags such as the
		/// location subfolder tag come back unchanged. Every node passed in must carry a string
		/// Tag.
		/// </summary>
		public static string GetNodeTagType(TreeNode node)
        {
			string tag = (String)node.Tag;

			if (tag != tagSiteString &&
				tag != tagRootString &&
				tag != tagSubGroupString &&
				tag != tagGroupString)
			{
				// Contains rather than equality, because file tags carry the file name after the
				// prefix.
				if(tag.Contains(tagFileString))
                {
					tag = tagFileString;
                }
			}

			return tag;
        }


		/// <summary>
		/// Builds all eight context menus. Items that full-version or archive settings hide are
		/// still created with Visible set, so each array keeps a fixed layout and fixed indexes;
		/// the last two lines attach the mouse handlers that choose a menu.
		/// </summary>
		public void CreateTreeRightClickMenu()
        {
			bool isArchive = false;

			// Archive and empty-location cleanup appear on the root menu only in Master mode.
			if (ConfigurationStore.Configuration.GetInstance().GetConfiguration().CyvirelMode.mode == ConfigurationStore.Configuration.SoftwareModes.Master)
				isArchive = true;

			// One localized label, with the target tab name filled in, shared by every merge item
			// below.
			string mergeToString = WordFiles.Words.GetTextS((int)textIndex.MergeIntos, mergeToDatabaseTabName);

			// The root menu has 15 fixed entries (two add items, merge, export, expand, collapse,
			// refresh, restore, report and six separators) plus 2 more in Master mode; idx counts
			// up to exactly that size.
			MenuItem[] rootMenuItems = new MenuItem[15 + (isArchive ? 2 : 0)];

			int idx = 0;

			MenuItem newGroupItem = new MenuItem(WordFiles.Words.GetText((int)textIndex.NewGroup), new System.EventHandler(treeMenuNewGroupClicked));
			rootMenuItems[idx++] = newGroupItem;

			MenuItem newSiteItem = new MenuItem(WordFiles.Words.GetText((int)textIndex.NewLocation), new System.EventHandler(treeMenuNewSiteClicked));
			rootMenuItems[idx++] = newSiteItem;

			MenuItem rootSeparator1 = new MenuItem("-");
			rootMenuItems[idx++] = rootSeparator1;

			MenuItem mergeItem = new MenuItem(mergeToString, new System.EventHandler(treeMenuMergeClicked));
			mergeItem.Visible = this.parentForm.IsFullVersion;
			rootMenuItems[idx++] = mergeItem;

			MenuItem rootSeparator2 = new MenuItem("-");
			rootSeparator2.Visible = this.parentForm.IsFullVersion;
			rootMenuItems[idx++] = rootSeparator2;

			MenuItem exportItem = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.Export), new System.EventHandler(treeMenuExportClicked));
			exportItem.Visible = this.parentForm.IsFullVersion;
			rootMenuItems[idx++] = exportItem;

			MenuItem rootSeparator3 = new MenuItem("-");
			rootSeparator3.Visible = this.parentForm.IsFullVersion;
			rootMenuItems[idx++] = rootSeparator3;

			MenuItem expandItem = new MenuItem(WordFiles.Words.GetText((int)textIndex.ExpandList), new System.EventHandler(treeMenuExpandClicked));
			rootMenuItems[idx++] = expandItem;

			MenuItem collapseItem = new MenuItem(WordFiles.Words.GetText((int)textIndex.CollapseList), new System.EventHandler(treeMenuCollapseClicked));
			rootMenuItems[idx++] = collapseItem;

			MenuItem rootSeparator4 = new MenuItem("-");
			rootMenuItems[idx++] = rootSeparator4;

			MenuItem refreshItem = new MenuItem(WordFiles.Words.GetText((int)textIndex.Refresh), new System.EventHandler(treeMenuRefreshClicked));
			rootMenuItems[idx++] = refreshItem;

			MenuItem rootSeparator5 = new MenuItem("-");
			rootMenuItems[idx++] = rootSeparator5;

			MenuItem restoreItem = new MenuItem(WordFiles.Words.GetText((int)textIndex.RestoreDatabaseTree), new System.EventHandler(treeMenuRestoreClicked));
			rootMenuItems[idx++] = restoreItem;

			if (isArchive)
			{
				MenuItem archiveItem = new MenuItem(WordFiles.Words.GetText((int)textIndex.ArchiveData), new System.EventHandler(treeMenuArchiveClicked));
				rootMenuItems[idx++] = archiveItem;

				MenuItem removeEmptyLocationsItem= new MenuItem(WordFiles.Words.GetText((int)textIndex.RemoveEmptyLocations), new System.EventHandler(treeMenuRemoveEmptyLocationsClicked));
				rootMenuItems[idx++] = removeEmptyLocationsItem;
			}

			MenuItem rootSeparator8 = new MenuItem("-");
			rootMenuItems[idx++] = rootSeparator8;

			MenuItem databaseReportItem = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.DatabaseReport), new System.EventHandler(treeMenuDatabaseReportClicked));
			rootMenuItems[idx++] = databaseReportItem;

			// Root menu: add items, merge, export, tree view controls, restore and the database
			// report.
			treeRootMenu = new ContextMenu(rootMenuItems);

			// Group menu, nine entries: add subgroup or location, rename, delete, then merge and
			// export which are only visible in the full version.
			MenuItem[] groupMenuItems = new MenuItem[9];

			MenuItem newSubGroupItem = new MenuItem(WordFiles.Words.GetText((int)textIndex.NewSubGroup), new System.EventHandler(treeMenuNewSubGroupClicked));
			groupMenuItems[0] = newSubGroupItem;

			MenuItem newLocationItem = new MenuItem(WordFiles.Words.GetText((int)textIndex.NewLocation), new System.EventHandler(treeMenuNewSiteClicked));
			groupMenuItems[1] = newLocationItem;

			MenuItem groupSeparator1 = new MenuItem("-");
			groupMenuItems[2] = groupSeparator1;

			MenuItem renameItem = new MenuItem(WordFiles.Words.GetText((int)textIndex.Rename), new System.EventHandler(treeMenuRenameClicked));
			groupMenuItems[3] = renameItem;

			MenuItem deleteItem = new MenuItem(WordFiles.Words.GetText((int)textIndex.DeleteItem), new System.EventHandler(treeMenuDeleteClicked));
			groupMenuItems[4] = deleteItem;

			MenuItem groupSeparator2 = new MenuItem("-");
			groupMenuItems[5] = groupSeparator2;

			MenuItem mergeItem1 = new MenuItem(mergeToString, new System.EventHandler(treeMenuMergeClicked));
			mergeItem1.Visible = this.parentForm.IsFullVersion;
			groupMenuItems[6] = mergeItem1;

			MenuItem groupSeparator22 = new MenuItem("-");
			groupSeparator22.Visible = this.parentForm.IsFullVersion;
			groupMenuItems[7] = groupSeparator22;

			MenuItem exportItem1 = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.Export), new System.EventHandler(treeMenuExportClicked));
			exportItem1.Visible = this.parentForm.IsFullVersion;
			groupMenuItems[8] = exportItem1;

			treeGroupMenu = new ContextMenu(groupMenuItems);

			// Subgroup menu, laid out the same way as the group menu.
			MenuItem[] subGroupMenuItems = new MenuItem[9];

			MenuItem newSubGroup1Item = new MenuItem(WordFiles.Words.GetText((int)textIndex.NewSubGroup), new System.EventHandler(treeMenuNewSubGroupClicked));
			subGroupMenuItems[0] = newSubGroup1Item;

			MenuItem newLocation1Item = new MenuItem(WordFiles.Words.GetText((int)textIndex.NewLocation), new System.EventHandler(treeMenuNewSiteClicked));
			subGroupMenuItems[1] = newLocation1Item;

			MenuItem subGroupSeparator1 = new MenuItem("-");
			subGroupMenuItems[2] = subGroupSeparator1;

			MenuItem rename1Item = new MenuItem(WordFiles.Words.GetText((int)textIndex.Rename), new System.EventHandler(treeMenuRenameClicked));
			subGroupMenuItems[3] = rename1Item;

			MenuItem delete1Item = new MenuItem(WordFiles.Words.GetText((int)textIndex.DeleteItem), new System.EventHandler(treeMenuDeleteClicked));
			subGroupMenuItems[4] = delete1Item;

			MenuItem subGroupSeparator2 = new MenuItem("-");
			subGroupMenuItems[5] = subGroupSeparator2;

			MenuItem mergeItem3 = new MenuItem(mergeToString, new System.EventHandler(treeMenuMergeClicked));
			mergeItem3.Visible = this.parentForm.IsFullVersion;
			subGroupMenuItems[6] = mergeItem3;

			MenuItem subGroupSeparator4 = new MenuItem("-");
			subGroupSeparator4.Visible = this.parentForm.IsFullVersion;
			subGroupMenuItems[7] = subGroupSeparator4;

			MenuItem exportItem3 = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.Export), new System.EventHandler(treeMenuExportClicked));
			exportItem3.Visible = this.parentForm.IsFullVersion;
			subGroupMenuItems[8] = exportItem3;

			treeSubGroupMenu = new ContextMenu(subGroupMenuItems);

			// Menu for a location that has child nodes: no rename or delete, since a location with
			// data is moved by folder name on disk; communications and request submenus follow.
			MenuItem[] siteMenuItems = new MenuItem[11];

			MenuItem mergeItem4 = new MenuItem(mergeToString, new System.EventHandler(treeMenuMergeClicked));
			mergeItem4.Visible = this.parentForm.IsFullVersion;
			siteMenuItems[0] = mergeItem4;

			MenuItem siteSeparator1 = new MenuItem("-");
			siteSeparator1.Visible = this.parentForm.IsFullVersion;
			siteMenuItems[1] = siteSeparator1;

			MenuItem exportItem4 = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.Export), new System.EventHandler(treeMenuExportClicked));
			exportItem4.Visible = this.parentForm.IsFullVersion;
			siteMenuItems[2] = exportItem4;

			MenuItem siteSeparator1a = new MenuItem("-");
			siteSeparator1a.Visible = this.parentForm.IsFullVersion;
			siteMenuItems[3] = siteSeparator1a;

			MenuItem locationPropertiesItem = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.LocationProperties), new System.EventHandler(treeMenuLocationPropertiesClicked));
			locationPropertiesItem.Visible = this.parentForm.IsFullVersion;
			siteMenuItems[4] = locationPropertiesItem;

			MenuItem siteSeparator2 = new MenuItem("-");
			siteSeparator2.Visible = this.parentForm.IsFullVersion;
			siteMenuItems[5] = siteSeparator2;

			MenuItem loggerItem = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.LoggerParameters), new System.EventHandler(treeMenuLoggerParametersClicked));
			loggerItem.Visible = this.parentForm.IsFullVersion;
			siteMenuItems[6] = loggerItem;

			MenuItem loggerSeparator1 = new MenuItem("-");
			loggerSeparator1.Visible = this.parentForm.IsFullVersion;
			siteMenuItems[7] = loggerSeparator1;

			// Communications submenu; the three download items call the same form method and
			// differ only in its last two flags.
			MenuItem[] logger2Items = new MenuItem[7];

			logger2Items[0] = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.ConfigureLogger), new System.EventHandler(treeMenuLoggerConfigureLoggerClicked));
			logger2Items[0].Visible = this.parentForm.IsFullVersion;
			MenuItem loggerSeparator2 = new MenuItem("-");
			loggerSeparator2.Visible = this.parentForm.IsFullVersion;
			logger2Items[1] = loggerSeparator2;
			logger2Items[2] = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.DownloadData), new System.EventHandler(treeMenuLoggerDownloadDataClicked));
			logger2Items[3] = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.DownloadIncrementalData), new System.EventHandler(treeMenuLoggerDownloadIncrementalDataClicked));
			logger2Items[4] = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.RepeatDownload), new System.EventHandler(treeMenuLoggerDownloadRepeatDataClicked));
			logger2Items[5] = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.LoggerRealTimeValues), new System.EventHandler(treeMenuLoggerInstantaneousClicked));
			logger2Items[6] = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.StopRecording), new System.EventHandler(treeMenuLoggerStopClicked));

			MenuItem loggerItem2 = new MenuItem(WordFiles.Words.GetText((int)textIndex.Communications), logger2Items);
			loggerItem2.Visible = this.parentForm.IsFullVersion;
			siteMenuItems[8] = loggerItem2;

            MenuItem loggerSeparator5 = new MenuItem("-");
			loggerSeparator5.Visible = this.parentForm.IsFullVersion;
			siteMenuItems[9] = loggerSeparator5;

			// Second submenu, for the two remote request actions.
			MenuItem[] logger3Items = new MenuItem[2];

			logger3Items[0] = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.RequestData), new System.EventHandler(treeMenuLoggerRequestGPRSDataClicked));
			logger3Items[1] = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.SendSMSDataUpdateRequest), new System.EventHandler(treeMenuLoggerSendSMSDataUpdateRequestClicked));

			MenuItem loggerItem3 = new MenuItem(WordFiles.Words.GetText((int)textIndex.MenuOptions), logger3Items);
			loggerItem3.Visible = this.parentForm.IsFullVersion;
			siteMenuItems[10] = loggerItem3;

			// treeSiteMenu is used for a location node with children, treeSiteNoDataMenu for one
			// without.
			treeSiteMenu = new ContextMenu(siteMenuItems);

			// Menu for a location with no child nodes, which adds rename and delete to the site
			// menu's actions.
			MenuItem[] siteNoDataMenuItems = new MenuItem[9];

			MenuItem mergeItem5 = new MenuItem(mergeToString, new System.EventHandler(treeMenuMergeClicked));
			mergeItem5.Visible = this.parentForm.IsFullVersion;
			siteNoDataMenuItems[0] = mergeItem5;

			MenuItem renameItem1 = new MenuItem(WordFiles.Words.GetText((int)textIndex.Rename), new System.EventHandler(treeMenuRenameClicked));
			siteNoDataMenuItems[1] = renameItem1;

			MenuItem deleteItem1 = new MenuItem(WordFiles.Words.GetText((int)textIndex.DeleteItem), new System.EventHandler(treeMenuDeleteClicked));
			siteNoDataMenuItems[2] = deleteItem1;

			MenuItem siteNoDataSeparator1 = new MenuItem("-");
			siteNoDataMenuItems[3] = siteNoDataSeparator1;

			MenuItem locationPropertiesItem2 = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.LocationProperties), new System.EventHandler(treeMenuLocationPropertiesClicked));
			locationPropertiesItem2.Visible = this.parentForm.IsFullVersion;
			siteNoDataMenuItems[4] = locationPropertiesItem2;

			MenuItem siteNoDataSeparator2 = new MenuItem("-");
			siteNoDataSeparator2.Visible = this.parentForm.IsFullVersion;
			siteNoDataMenuItems[5] = siteNoDataSeparator2;

			MenuItem loggerSiteNoDataItem = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.LoggerParameters), new System.EventHandler(treeMenuLoggerParametersClicked));
			siteNoDataMenuItems[6] = loggerSiteNoDataItem;

			MenuItem loggerSiteNoDataSeparator1 = new MenuItem("-");
			loggerSiteNoDataSeparator1.Visible = this.parentForm.IsFullVersion;
			siteNoDataMenuItems[7] = loggerSiteNoDataSeparator1;

			MenuItem[] logger4Items = new MenuItem[7];

			logger4Items[0] = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.ConfigureLogger), new System.EventHandler(treeMenuLoggerConfigureLoggerClicked));
			logger4Items[0].Visible = this.parentForm.IsFullVersion;
			MenuItem loggerSiteNoDataSeparator2 = new MenuItem("-");
			logger4Items[1] = loggerSiteNoDataSeparator2;
			logger4Items[2] = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.DownloadAllData), new System.EventHandler(treeMenuLoggerDownloadDataClicked));
			logger4Items[3] = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.DownloadIncrementalData), new System.EventHandler(treeMenuLoggerDownloadIncrementalDataClicked));
			logger4Items[4] = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.RepeatDownload), new System.EventHandler(treeMenuLoggerDownloadRepeatDataClicked));
			logger4Items[5] = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.LoggerRealTimeValues), new System.EventHandler(treeMenuLoggerInstantaneousClicked));
			logger4Items[6] = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.StopRecording), new System.EventHandler(treeMenuLoggerStopClicked));

			MenuItem loggerItem4 = new MenuItem(WordFiles.Words.GetText((int)textIndex.Communications), logger4Items);
			loggerItem4.Visible = this.parentForm.IsFullVersion;
			siteNoDataMenuItems[8] = loggerItem4;

			treeSiteNoDataMenu = new ContextMenu(siteNoDataMenuItems);

			// File menu used in byFile selection mode: graph one file or its whole recording,
			// graph by a time selection, merge, export and file parameters.
			MenuItem[] fileMenuItems = new MenuItem[12];

			MenuItem graphFileItem1 = new MenuItem(WordFiles.Words.GetText((int)textIndex.Graph) + " (" + WordFiles.Words.GetText((int)textIndex.ByFile) + ") - " + WordFiles.Words.GetTextButton((int)textIndex.File), new System.EventHandler(treeMenuGraphFileClicked));
			graphFileItem1.Visible = this.parentForm.IsFullVersion;
			fileMenuItems[0] = graphFileItem1;

			MenuItem graphFileItem2 = new MenuItem(WordFiles.Words.GetText((int)textIndex.Graph) + " (" + WordFiles.Words.GetText((int)textIndex.ByFile) +") - " + WordFiles.Words.GetTextButton((int)textIndex.Recording), new System.EventHandler(treeMenuGraphRecordingClicked));
			graphFileItem2.Visible = this.parentForm.IsFullVersion;
			fileMenuItems[1] = graphFileItem2;

			MenuItem graphFileSeparator = new MenuItem("-");
			graphFileSeparator.Visible = this.parentForm.IsFullVersion;
			fileMenuItems[2] = graphFileSeparator;

			// Nine time ranges; the first six load at once with a fixed range, the last three open
			// FormDataTimePeriodSelect first.
			MenuItem[] graphFile1Items = new MenuItem[9];

			graphFile1Items[0] = new MenuItem(WordFiles.Words.GetText((int)textIndex.Last24HoursFromNow), new System.EventHandler(treeMenuGraphFileLast24HoursDataClicked));
			graphFile1Items[1] = new MenuItem(WordFiles.Words.GetText((int)textIndex.Last7DaysFromNow), new System.EventHandler(treeMenuGraphFileLast7DaysDataClicked));
			graphFile1Items[2] = new MenuItem(WordFiles.Words.GetText((int)textIndex.Last28DaysFromNow), new System.EventHandler(treeMenuGraphFileLast28DayDataClicked));
			graphFile1Items[3] = new MenuItem(WordFiles.Words.GetText((int)textIndex.Yesterday), new System.EventHandler(treeMenuGraphFileYesterdayDataClicked));
			graphFile1Items[4] = new MenuItem(WordFiles.Words.GetText((int)textIndex.LastWeek), new System.EventHandler(treeMenuGraphFileLastWeekDataClicked));
			graphFile1Items[5] = new MenuItem(WordFiles.Words.GetText((int)textIndex.LastMonth), new System.EventHandler(treeMenuGraphFileLastMonthDataClicked));
			graphFile1Items[6] = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.LastDaysFromDate), new System.EventHandler(treeMenuGraphFileLastDaysFromDateDataClicked));
			graphFile1Items[7] = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.StartDatetoEndDate), new System.EventHandler(treeMenuGraphFileStartDateToEndDateDataClicked));
			graphFile1Items[8] = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.LastDaysFromEndOfFile), new System.EventHandler(treeMenuGraphFileLastDaysFromEndDataClicked));

			MenuItem graphFileItem3 = new MenuItem(WordFiles.Words.GetText((int)textIndex.Graph) + " (" + WordFiles.Words.GetText((int)textIndex.ByTimeSelection) + ") - " + WordFiles.Words.GetTextButton((int)textIndex.File), graphFile1Items);
			graphFileItem3.Visible = this.parentForm.IsFullVersion;
			fileMenuItems[3] = graphFileItem3;

			MenuItem[] graphFile2Items = new MenuItem[9];

			graphFile2Items[0] = new MenuItem(WordFiles.Words.GetText((int)textIndex.Last24HoursFromNow), new System.EventHandler(treeMenuGraphRecordingLast24HoursDataClicked));
			graphFile2Items[1] = new MenuItem(WordFiles.Words.GetText((int)textIndex.Last7DaysFromNow), new System.EventHandler(treeMenuGraphRecordingLast7DaysDataClicked));
			graphFile2Items[2] = new MenuItem(WordFiles.Words.GetText((int)textIndex.Last28DaysFromNow), new System.EventHandler(treeMenuGraphRecordingLast28DayDataClicked));
			graphFile2Items[3] = new MenuItem(WordFiles.Words.GetText((int)textIndex.Yesterday), new System.EventHandler(treeMenuGraphRecordingYesterdayDataClicked));
			graphFile2Items[4] = new MenuItem(WordFiles.Words.GetText((int)textIndex.LastWeek), new System.EventHandler(treeMenuGraphRecordingLastWeekDataClicked));
			graphFile2Items[5] = new MenuItem(WordFiles.Words.GetText((int)textIndex.LastMonth), new System.EventHandler(treeMenuGraphRecordingLastMonthDataClicked));
			graphFile2Items[6] = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.LastDaysFromDate), new System.EventHandler(treeMenuGraphRecordingLastDaysFromDateDataClicked));
			graphFile2Items[7] = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.StartDatetoEndDate), new System.EventHandler(treeMenuGraphRecordingStartDateToEndDateDataClicked));
			graphFile2Items[8] = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.LastDaysFromEndOfFile), new System.EventHandler(treeMenuGraphRecordingLastDaysFromEndDataClicked));

			MenuItem graphFileItem4 = new MenuItem(WordFiles.Words.GetText((int)textIndex.Graph) + " (" + WordFiles.Words.GetText((int)textIndex.ByTimeSelection) + ") - " + WordFiles.Words.GetTextButton((int)textIndex.Recording), graphFile2Items);
			graphFileItem4.Visible = this.parentForm.IsFullVersion;
			fileMenuItems[4] = graphFileItem4;

			MenuItem graphFileSeparator2 = new MenuItem("-");
			graphFileSeparator2.Visible = this.parentForm.IsFullVersion;
			fileMenuItems[5] = graphFileSeparator2;

			MenuItem mergeItem6 = new MenuItem(mergeToString, new System.EventHandler(treeMenuMergeClicked));
			mergeItem6.Visible = this.parentForm.IsFullVersion;
			fileMenuItems[6] = mergeItem6;

			MenuItem graphFileSeparator3 = new MenuItem("-");
			graphFileSeparator3.Visible = this.parentForm.IsFullVersion;
			fileMenuItems[7] = graphFileSeparator3;

			MenuItem exportItem6 = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.Export), new System.EventHandler(treeMenuExportClicked));
			exportItem6.Visible = this.parentForm.IsFullVersion;
			fileMenuItems[8] = exportItem6;

			MenuItem graphFileSeparator4 = new MenuItem("-");
			graphFileSeparator4.Visible = this.parentForm.IsFullVersion;
			fileMenuItems[9] = graphFileSeparator4;

			MenuItem fileParameters = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.FileParameters), new System.EventHandler(treeMenuFileParametersClicked));
			fileParameters.Visible = this.parentForm.IsFullVersion;
			fileMenuItems[10] = fileParameters;

			// Delete is shown only when the full-version items are hidden.
			MenuItem deleteFileItem = new MenuItem(WordFiles.Words.GetText((int)textIndex.DeleteItem), new System.EventHandler(treeMenuDeleteClicked));
			deleteFileItem.Visible = !this.parentForm.IsFullVersion;
			fileMenuItems[11] = deleteFileItem;

			treeFileMenu = new ContextMenu(fileMenuItems);

			// Advanced file menu, chosen when the configuration allows file deletion; its delete
			// entry has no visibility setting.
			MenuItem[] advancedFileMenuItems = new MenuItem[13];

			MenuItem graphFileItem = new MenuItem(WordFiles.Words.GetText((int)textIndex.Graph)+ " (" + WordFiles.Words.GetText((int)textIndex.ByFile) + ") - " + WordFiles.Words.GetText((int)textIndex.File), new System.EventHandler(treeMenuGraphFileClicked));
			graphFileItem.Visible = this.parentForm.IsFullVersion;
			advancedFileMenuItems[0] = graphFileItem;

			MenuItem graph2FileRecordingItem = new MenuItem(WordFiles.Words.GetText((int)textIndex.Graph)+ " (" + WordFiles.Words.GetText((int)textIndex.ByFile) +") - " + WordFiles.Words.GetText((int)textIndex.Recording), new System.EventHandler(treeMenuGraphRecordingClicked));
			graph2FileRecordingItem.Visible = this.parentForm.IsFullVersion;
			advancedFileMenuItems[1] = graph2FileRecordingItem;

			MenuItem advancedGraphFileSeparator = new MenuItem("-");
			advancedGraphFileSeparator.Visible = this.parentForm.IsFullVersion;
			advancedFileMenuItems[2] = advancedGraphFileSeparator;

			MenuItem[] graphAdvancedFile1Items = new MenuItem[9];

			graphAdvancedFile1Items[0] = new MenuItem(WordFiles.Words.GetText((int)textIndex.Last24HoursFromNow), new System.EventHandler(treeMenuGraphFileLast24HoursDataClicked));
			graphAdvancedFile1Items[1] = new MenuItem(WordFiles.Words.GetText((int)textIndex.Last7DaysFromNow), new System.EventHandler(treeMenuGraphFileLast7DaysDataClicked));
			graphAdvancedFile1Items[2] = new MenuItem(WordFiles.Words.GetText((int)textIndex.Last28DaysFromNow), new System.EventHandler(treeMenuGraphFileLast28DayDataClicked));
			graphAdvancedFile1Items[3] = new MenuItem(WordFiles.Words.GetText((int)textIndex.Yesterday), new System.EventHandler(treeMenuGraphFileYesterdayDataClicked));
			graphAdvancedFile1Items[4] = new MenuItem(WordFiles.Words.GetText((int)textIndex.LastWeek), new System.EventHandler(treeMenuGraphFileLastWeekDataClicked));
			graphAdvancedFile1Items[5] = new MenuItem(WordFiles.Words.GetText((int)textIndex.LastMonth), new System.EventHandler(treeMenuGraphFileLastMonthDataClicked));
			graphAdvancedFile1Items[6] = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.LastDaysFromDate), new System.EventHandler(treeMenuGraphFileLastDaysFromDateDataClicked));
			graphAdvancedFile1Items[7] = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.StartDatetoEndDate), new System.EventHandler(treeMenuGraphFileStartDateToEndDateDataClicked));
			graphAdvancedFile1Items[8] = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.LastDaysFromEndOfFile), new System.EventHandler(treeMenuGraphFileLastDaysFromEndDataClicked));

			MenuItem graphAdvancedFileItem3 = new MenuItem(WordFiles.Words.GetText((int)textIndex.Graph) + " (" + WordFiles.Words.GetText((int)textIndex.ByTimeSelection) + ") - " + WordFiles.Words.GetText((int)textIndex.File), graphAdvancedFile1Items);
			advancedFileMenuItems[3] = graphAdvancedFileItem3;

			MenuItem[] graphAdvancedFile2Items = new MenuItem[9];

			graphAdvancedFile2Items[0] = new MenuItem(WordFiles.Words.GetText((int)textIndex.Last24HoursFromNow), new System.EventHandler(treeMenuGraphRecordingLast24HoursDataClicked));
			graphAdvancedFile2Items[1] = new MenuItem(WordFiles.Words.GetText((int)textIndex.Last7DaysFromNow), new System.EventHandler(treeMenuGraphRecordingLast7DaysDataClicked));
			graphAdvancedFile2Items[2] = new MenuItem(WordFiles.Words.GetText((int)textIndex.Last28DaysFromNow), new System.EventHandler(treeMenuGraphRecordingLast28DayDataClicked));
			graphAdvancedFile2Items[3] = new MenuItem(WordFiles.Words.GetText((int)textIndex.Yesterday), new System.EventHandler(treeMenuGraphRecordingYesterdayDataClicked));
			graphAdvancedFile2Items[4] = new MenuItem(WordFiles.Words.GetText((int)textIndex.LastWeek), new System.EventHandler(treeMenuGraphRecordingLastWeekDataClicked));
			graphAdvancedFile2Items[5] = new MenuItem(WordFiles.Words.GetText((int)textIndex.LastMonth), new System.EventHandler(treeMenuGraphRecordingLastMonthDataClicked));
			graphAdvancedFile2Items[6] = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.LastDaysFromDate), new System.EventHandler(treeMenuGraphRecordingLastDaysFromDateDataClicked));
			graphAdvancedFile2Items[7] = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.StartDatetoEndDate), new System.EventHandler(treeMenuGraphRecordingStartDateToEndDateDataClicked));
			graphAdvancedFile2Items[8] = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.LastDaysFromEndOfFile), new System.EventHandler(treeMenuGraphRecordingLastDaysFromEndDataClicked));

			MenuItem graphAdvancedFileItem4 = new MenuItem(WordFiles.Words.GetText((int)textIndex.Graph) + " (" + WordFiles.Words.GetText((int)textIndex.ByTimeSelection) + ") - " + WordFiles.Words.GetText((int)textIndex.Recording), graphAdvancedFile2Items);
			advancedFileMenuItems[4] = graphAdvancedFileItem4;

			MenuItem advancedGraphFileSeparator2 = new MenuItem("-");
			advancedFileMenuItems[5] = advancedGraphFileSeparator2;

			MenuItem advancedMergeItem = new MenuItem(mergeToString, new System.EventHandler(treeMenuMergeClicked));
			advancedMergeItem.Visible = this.parentForm.IsFullVersion;
			advancedFileMenuItems[6] = advancedMergeItem;

			MenuItem advancedGraphFileSeparator3 = new MenuItem("-");
			advancedGraphFileSeparator3.Visible = this.parentForm.IsFullVersion;
			advancedFileMenuItems[7] = advancedGraphFileSeparator3;

			MenuItem advancedExportItem = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.Export), new System.EventHandler(treeMenuExportClicked));
			advancedExportItem.Visible = this.parentForm.IsFullVersion;
			advancedFileMenuItems[8] = advancedExportItem;

			MenuItem advancedGraphFileSeparator4 = new MenuItem("-");
			advancedGraphFileSeparator4.Visible = this.parentForm.IsFullVersion;
			advancedFileMenuItems[9] = advancedGraphFileSeparator4;

			MenuItem advancedDeleteFileItem = new MenuItem(WordFiles.Words.GetText((int)textIndex.DeleteItem), new System.EventHandler(treeMenuDeleteClicked));
			advancedFileMenuItems[10] = advancedDeleteFileItem;

			MenuItem advancedGraphFileSeparator5 = new MenuItem("-");
			advancedFileMenuItems[11] = advancedGraphFileSeparator5;

			MenuItem advancedFileParameters = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.FileParameters), new System.EventHandler(treeMenuFileParametersClicked));
			advancedFileParameters.Visible = this.parentForm.IsFullVersion;
			advancedFileMenuItems[12] = advancedFileParameters;

			treeAdvancedFileMenu = new ContextMenu(advancedFileMenuItems);

			// File menu used when the graph selection mode is not byFile; both graph items and
			// both time submenus reuse the same handlers as the other file menus.
			MenuItem[] fileTimeMenuItems = new MenuItem[5];

			MenuItem graphFileTimeItem1 = new MenuItem(WordFiles.Words.GetText((int)textIndex.Graph) + " (" + WordFiles.Words.GetText((int)textIndex.ByTime) + ") - " + WordFiles.Words.GetText((int)textIndex.File), new System.EventHandler(treeMenuGraphFileClicked));
			graphFileTimeItem1.Visible = this.parentForm.IsFullVersion;
			fileTimeMenuItems[0] = graphFileTimeItem1;

			MenuItem graphFileTimeItem2 = new MenuItem(WordFiles.Words.GetText((int)textIndex.Graph) + " (" + WordFiles.Words.GetText((int)textIndex.ByTime) + ") - " + WordFiles.Words.GetText((int)textIndex.Recording), new System.EventHandler(treeMenuGraphRecordingClicked));
			graphFileTimeItem2.Visible = this.parentForm.IsFullVersion;
			fileTimeMenuItems[1] = graphFileTimeItem2;

			MenuItem graphFileTimeSeparator = new MenuItem("-");
			graphFileTimeSeparator.Visible = this.parentForm.IsFullVersion;
			fileTimeMenuItems[2] = graphFileTimeSeparator;

			MenuItem[] graphFileTime1Items = new MenuItem[9];

			graphFileTime1Items[0] = new MenuItem(WordFiles.Words.GetText((int)textIndex.Last24HoursFromNow), new System.EventHandler(treeMenuGraphFileLast24HoursDataClicked));
			graphFileTime1Items[1] = new MenuItem(WordFiles.Words.GetText((int)textIndex.Last7DaysFromNow), new System.EventHandler(treeMenuGraphFileLast7DaysDataClicked));
			graphFileTime1Items[2] = new MenuItem(WordFiles.Words.GetText((int)textIndex.Last28DaysFromNow), new System.EventHandler(treeMenuGraphFileLast28DayDataClicked));
			graphFileTime1Items[3] = new MenuItem(WordFiles.Words.GetText((int)textIndex.Yesterday), new System.EventHandler(treeMenuGraphFileYesterdayDataClicked));
			graphFileTime1Items[4] = new MenuItem(WordFiles.Words.GetText((int)textIndex.LastWeek), new System.EventHandler(treeMenuGraphFileLastWeekDataClicked));
			graphFileTime1Items[5] = new MenuItem(WordFiles.Words.GetText((int)textIndex.LastMonth), new System.EventHandler(treeMenuGraphFileLastMonthDataClicked));
			graphFileTime1Items[6] = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.LastDaysFromDate), new System.EventHandler(treeMenuGraphFileLastDaysFromDateDataClicked));
			graphFileTime1Items[7] = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.StartDatetoEndDate), new System.EventHandler(treeMenuGraphFileStartDateToEndDateDataClicked));
			graphFileTime1Items[8] = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.LastDaysFromEndOfFile), new System.EventHandler(treeMenuGraphFileLastDaysFromEndDataClicked));

			// This label mixes localized text with a literal English part.
			MenuItem graphFileTimeItem3 = new MenuItem(WordFiles.Words.GetText((int)textIndex.Graph) + " (By Time Selection) - " + WordFiles.Words.GetText((int)textIndex.File), graphFileTime1Items);
			fileTimeMenuItems[3] = graphFileTimeItem3;

			MenuItem[] graphFileTime2Items = new MenuItem[9];

			graphFileTime2Items[0] = new MenuItem(WordFiles.Words.GetText((int)textIndex.Last24HoursFromNow), new System.EventHandler(treeMenuGraphRecordingLast24HoursDataClicked));
			graphFileTime2Items[1] = new MenuItem(WordFiles.Words.GetText((int)textIndex.Last7DaysFromNow), new System.EventHandler(treeMenuGraphRecordingLast7DaysDataClicked));
			graphFileTime2Items[2] = new MenuItem(WordFiles.Words.GetText((int)textIndex.Last28DaysFromNow), new System.EventHandler(treeMenuGraphRecordingLast28DayDataClicked));
			graphFileTime2Items[3] = new MenuItem(WordFiles.Words.GetText((int)textIndex.Yesterday), new System.EventHandler(treeMenuGraphRecordingYesterdayDataClicked));
			graphFileTime2Items[4] = new MenuItem(WordFiles.Words.GetText((int)textIndex.LastWeek), new System.EventHandler(treeMenuGraphRecordingLastWeekDataClicked));
			graphFileTime2Items[5] = new MenuItem(WordFiles.Words.GetText((int)textIndex.LastMonth), new System.EventHandler(treeMenuGraphRecordingLastMonthDataClicked));
			graphFileTime2Items[6] = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.LastDaysFromDate), new System.EventHandler(treeMenuGraphRecordingLastDaysFromDateDataClicked));
			graphFileTime2Items[7] = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.StartDatetoEndDate), new System.EventHandler(treeMenuGraphRecordingStartDateToEndDateDataClicked));
			graphFileTime2Items[8] = new MenuItem(WordFiles.Words.GetTextButton((int)textIndex.LastDaysFromEndOfFile), new System.EventHandler(treeMenuGraphRecordingLastDaysFromEndDataClicked));

			MenuItem graphFileTimeItem4 = new MenuItem(WordFiles.Words.GetText((int)textIndex.Graph) + " (By Time Selection) - " + WordFiles.Words.GetText((int)textIndex.Recording), graphFileTime2Items);
			fileTimeMenuItems[4] = graphFileTimeItem4;

			treeFileTimeMenu = new ContextMenu(fileTimeMenuItems);

			// NodeMouseClick and MouseDown both run the same menu choice, so the right menu is set
			// whichever event fires first.
			treeView1.NodeMouseClick += new TreeNodeMouseClickEventHandler(this.TreeNodeMouseClickEventHandler);
			treeView1.MouseDown += new MouseEventHandler(this.TreeViewMouseDown);
		}

		/// <summary>
		/// Picks the node's menu as the button goes down, because Mono shows the context menu
		/// before it raises NodeMouseClick.
		/// </summary>
		private void TreeViewMouseDown(object sender, MouseEventArgs e)
		{
			// Node under the pointer in client coordinates; presses on empty space leave the
			// current menu in place.
			TreeNode node = treeView1.GetNodeAt(e.X, e.Y);
			if (node != null)
			{
				// Builds click arguments from the mouse event so one handler serves both events;
				// running it twice for one click only repeats the same selection and menu choice.
				TreeNodeMouseClickEventHandler(sender, new TreeNodeMouseClickEventArgs(node, e.Button, e.Clicks, e.X, e.Y));
			}
		}

		/// <summary>
		/// Selects the clicked node first, because every menu handler works on
		/// treeView1.SelectedNode rather than on a node passed in.
		/// </summary>
		public void TreeNodeMouseClickEventHandler(object sender, TreeNodeMouseClickEventArgs e)
        {
			treeView1.SelectedNode = e.Node;

			string nodeType = GetNodeTagType(treeView1.SelectedNode);

			// Cleared first, so a node with an unrecognised tag, such as a location subfolder,
			// shows no menu at all.
			treeView1.ContextMenu = null;
			switch (nodeType)
            {
				case tagRootString:
					treeView1.ContextMenu = treeRootMenu;
					break;
				case tagGroupString:
					treeView1.ContextMenu = treeGroupMenu;
					break;
				case tagSubGroupString:
					treeView1.ContextMenu = treeSubGroupMenu;
					break;
				case tagSiteString:
					// A location with any child nodes gets the full site menu; an empty one gets
					// the menu that allows rename and delete.
					if (e.Node.Nodes.Count > 0)
						treeView1.ContextMenu = treeSiteMenu;
					else
						treeView1.ContextMenu = treeSiteNoDataMenu;
					break;
				case tagFileString:
					// In byFile mode the advanced-delete setting picks between the two file menus;
					// any other selection mode uses the time menu.
					if(ConfigurationStore.Configuration.GetInstance().GetGraphFileSelectionMode() == ConfigurationStore.Configuration.DataSelectionMethod.byFile)
                    {
						if (ConfigurationStore.Configuration.GetInstance().GetAdvanedAllowFileDelete() == true)
							treeView1.ContextMenu = treeAdvancedFileMenu;
						else
							treeView1.ContextMenu = treeFileMenu;
                    }
					else
						treeView1.ContextMenu = treeFileTimeMenu;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Each add item passes the kind to create; the new node goes under the currently selected
		/// node.
		/// </summary>
		private void treeMenuNewGroupClicked(object sender, System.EventArgs e)
		{
			CreateNewItem(tagGroupString);
		}

		private void treeMenuNewSubGroupClicked(object sender, System.EventArgs e)
		{
			CreateNewItem(tagSubGroupString);
		}

		private void treeMenuNewSiteClicked(object sender, System.EventArgs e)
		{
			CreateNewItem(tagSiteString);
		}

		/// <summary>
		/// Groups and subgroups are checked for unique names among their siblings, while locations
		/// also get a folder on disk, so the two kinds take separate paths.
		/// </summary>
		private void CreateNewItem(string itemTag)
        {
			if (treeView1.SelectedNode != null)
			{
				if (itemTag == tagGroupString || 
					itemTag == tagSubGroupString)
				{
					CreateNewGroupItem(itemTag);
				}
				else if (itemTag == tagSiteString)
				{
					CreateNewLocationItem(itemTag);
				}
			}
		}

		/// <summary>
		/// Adds a group or subgroup under the selection with a unique generated name, then opens
		/// label editing on it. The tree file is not written here; treeView1_AfterLabelEdit saves
		/// it when the edit ends.
		/// </summary>
		private void CreateNewGroupItem(string itemTag)
        {
			TreeNode selectedNode = treeView1.SelectedNode;
			if (selectedNode != null)
            {
				// Names are the localized base text followed by a counter starting at 1.
				int idx = 1;

				string newItemName = "";
				int imageId = 0;

				switch (itemTag)
				{
					case tagGroupString:
						newItemName = WordFiles.Words.GetText((int)textIndex.NewGroup);
						imageId = 0;
						break;
					case tagSubGroupString:
						newItemName = WordFiles.Words.GetText((int)textIndex.NewSubGroup);
						imageId = 0;
						break;
					case tagSiteString:
						newItemName = WordFiles.Words.GetText((int)textIndex.NewLocation);
						imageId = 1;
						break;
					default:
						break;
				}

				newItemName += idx.ToString();

				TreeNode newNode = new TreeNode(newItemName);
				newNode.Tag = itemTag;
				newNode.StateImageIndex = imageId;
				// The node is added before checking because CheckGroupNameUnique looks at the
				// node's own siblings and skips the node itself.
				selectedNode.Nodes.Add(newNode);

				bool nameUnique = CheckGroupNameUnique(newNode, newItemName);
				// Counts up until no sibling of the same kind has the name; with "<base>1" and
				// "<base>2" already present the new node ends as "<base>3".
				while (nameUnique == false)
				{
					idx++;

					switch (itemTag)
					{
						case tagGroupString:
							newItemName = WordFiles.Words.GetText((int)textIndex.NewGroup);
							break;
						case tagSubGroupString:
							newItemName = WordFiles.Words.GetText((int)textIndex.NewSubGroup);
							break;
						case tagSiteString:
							newItemName = WordFiles.Words.GetText((int)textIndex.NewLocation);
							break;
						default:
							break;
					}

					newItemName += idx.ToString();
					newNode.Text = newItemName;
					nameUnique = CheckGroupNameUnique(newNode, newItemName);
				}

				// NewItem makes the following AfterLabelEdit skip the rename prompt and save even
				// if the user keeps the generated name.
				renameMode = RenameMode.NewItem;
				treeView1.SelectedNode = newNode;
				treeView1.LabelEdit = true;
				newNode.BeginEdit();
				treeUpdated = true;
			}
		}

		/// <summary>
		/// Adds a location under the selection and creates its folder immediately, so uniqueness is
		/// decided by the folders on disk rather than by the tree.
		/// </summary>
		private void CreateNewLocationItem(string itemTag)
		{
			TreeNode selectedNode = treeView1.SelectedNode;
			if (selectedNode != null)
			{
				int idx = 1;

				string newItemName = "";
				int imageId = 0;

				switch (itemTag)
				{
					case tagGroupString:
						newItemName = WordFiles.Words.GetText((int)textIndex.NewGroup);
						imageId = 0;
						break;
					case tagSubGroupString:
						newItemName = WordFiles.Words.GetText((int)textIndex.NewSubGroup);
						imageId = 0;
						break;
					case tagSiteString:
						newItemName = WordFiles.Words.GetText((int)textIndex.NewLocation);
						imageId = 1;
						break;
					default:
						break;
				}

				newItemName += idx.ToString();

				TreeNode newNode = new TreeNode(newItemName);
				newNode.Tag = itemTag;
				newNode.StateImageIndex = imageId;
				selectedNode.Nodes.Add(newNode);

				string errorId;
				// CreateLoggerFolder creates databasePath\<name>; the loop below treats a result
				// of 2 as a taken name and tries the next counter, and any other result ends the
				// search.
				int retValue = GCRDatabase.CreateLoggerFolder(databasePath, newItemName, out errorId);

				while (retValue == 2)
				{
					idx++;

					// The retry text is the location base text; this method is only reached for
					// location tags through CreateNewItem.
					newItemName = WordFiles.Words.GetText((int)textIndex.NewLocation);
					
					newItemName += idx.ToString();
					newNode.Text = newItemName;
					retValue = GCRDatabase.CreateLoggerFolder(databasePath, newItemName, out errorId);
				}

				renameMode = RenameMode.NewItem;
				treeView1.SelectedNode = newNode;
				treeView1.LabelEdit = true;
				newNode.BeginEdit();
				treeUpdated = true;
			}
		}

		/// <summary>
		/// Starts a rename of a group, subgroup or location in ExistingItem mode; the root and file
		/// nodes cannot be renamed.
		/// </summary>
		private void treeMenuRenameClicked(object sender, System.EventArgs e)
		{
			TreeNode selectedNode = treeView1.SelectedNode;

			renameMode = RenameMode.ExistingItem;

			if (selectedNode != null)
			{
				string nodeType = GetNodeTagType(selectedNode);
				if (nodeType== tagGroupString || 
					nodeType == tagSubGroupString ||
					nodeType == tagSiteString )
				{
					treeView1.LabelEdit = true;
					selectedNode.BeginEdit();
				}
			}
		}

		/// <summary>
		/// Runs when a label edit ends. The edit is always cancelled on the control, and the new
		/// text is written to the node by this code only after the checks and, for locations, the
		/// folder rename have passed.
		/// </summary>
		private void treeView1_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			// Label editing is turned back off so a later click does not start an edit.
			treeView1.LabelEdit = false;

			e.CancelEdit = false;

			TreeNode node = e.Node;
			string nodeType = GetNodeTagType(node);

			// Label is null when the user ends the edit without a change.
			if (e.Label != null)
			{
				string oldTreeName = node.Text;
				string newTreeName = e.Label;

				// Surrounding spaces are dropped; an empty result or the same text as before
				// cancels the rename.
				newTreeName = newTreeName.Trim();

				if (newTreeName.Length > 0 && newTreeName != node.Text)
				{
					// Only groups and subgroups are checked here; CheckGroupNameUnique returns
					// true for locations, whose clashes are found by the folder rename below.
					bool nameUnique = CheckGroupNameUnique(node, newTreeName);
					if(nameUnique)
                    {
						string messageString = "";
						switch (nodeType)
						{
							case tagGroupString:
								messageString = WordFiles.Words.GetTextSS((int)textIndex.OKToRenameGroupsTos, node.Text, newTreeName);
								break;
							case tagSubGroupString:
								messageString = WordFiles.Words.GetTextSS((int)textIndex.OKToRenameSubGroupsTos, node.Text, newTreeName);
								break;
							case tagSiteString:
								messageString = WordFiles.Words.GetTextSS((int)textIndex.OKToRenameSitesTos, node.Text, newTreeName);
								break;
							default:
								e.CancelEdit = true;
								break;
						}

						// New items skip the confirmation; existing items need OK on the warning
						// box.
						if (e.CancelEdit == false && renameMode == RenameMode.ExistingItem)
						{
							if (MessageBox.Show(messageString, WordFiles.Words.GetText((int)textIndex.Rename), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
							{
								e.CancelEdit = true;
							}
						}
					}
					else
                    {
						// A duplicate name cancels the edit and reports which kind of item already
						// uses it.
						e.CancelEdit = true;

						string existsString = "";
						switch (nodeType)
						{
							case tagGroupString:
								existsString = WordFiles.Words.GetTextS((int)textIndex.AGroupWithNamesAlreadyExists, newTreeName);
								break;
							case tagSubGroupString:
								existsString = WordFiles.Words.GetTextS((int)textIndex.ASubGroupWithNamesAlreadyExists, newTreeName);
								break;
							case tagSiteString:
								existsString = WordFiles.Words.GetTextS((int)textIndex.ASiteWithNamesAlreadyExists, newTreeName);
								break;
							default:
								e.CancelEdit = true;
								break;
						}

						MessageBox.Show(existsString, WordFiles.Words.GetText((int)textIndex.RenameError), MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}																												 
				else
				{
					e.CancelEdit = true;
				}

				if (!e.CancelEdit)
				{
					// Cancelling the control's own edit leaves the old text in place until the
					// assignment below succeeds.
					e.CancelEdit = true;
					bool renameSucceeded = true;
					// A location's folder is renamed first; if RenameLoggerFolder fails, for
					// example because a folder with the new name exists, the node keeps its old
					// text and nothing is saved.
					if (nodeType==tagSiteString)
					{
						if (GCRDatabase.RenameLoggerFolder(databasePath, oldTreeName, newTreeName) == false)
                        {
							renameSucceeded = false;
							string warningString;
							warningString = newTreeName;
							warningString += ": The location already exists.";
							MessageBox.Show( this, warningString, "Rename Location error", MessageBoxButtons.OK, MessageBoxIcon.Error );
						}
					}

					// After a successful rename the node text changes and the tree file is
					// rewritten.
					if (renameSucceeded)
                    {
						e.Node.Text = newTreeName;
						treeUpdated = true;
						SaveDatabaseTree();
                    }
				}
			}
			else
			{
				// With no change the edit is cancelled, but a brand new node is still saved so it
				// is kept under its generated name.
				e.CancelEdit = true;
				if(renameMode == RenameMode.NewItem)
                {
					SaveDatabaseTree();
				}
			}
		}

		/// <summary>
		/// True when no other sibling of the same kind already shows newText. Only groups and
		/// subgroups are checked; other kinds, and a node with no parent, pass.
		/// </summary>
		private bool CheckGroupNameUnique(TreeNode node, string newText)
        {
			bool retVal = true;
			
			string nodeType = GetNodeTagType(node);
			if(nodeType==tagGroupString ||
				nodeType==tagSubGroupString)
            {
				TreeNode parentNode = node.Parent;
				if(parentNode != null)
                {
					int len = parentNode.Nodes.Count;
					for (int i = 0; i < len; i++)
					{
						// Tags are compared as objects, by reference; group and subgroup tags are
						// set from the shared string constants, so nodes of the same kind hold the
						// same instance.
						if (parentNode.Nodes[i].Tag == node.Tag &&
							parentNode.Nodes[i].Text == newText &&
							parentNode.Nodes[i] != node )
						{
							retVal = false;
						}
					}
                }
            }

			return retVal;
        }

		/// <summary>
		/// Shows the logger, channel, alarm, telemetry and controller parameters saved alongside a
		/// data file, by reading the parameter files named after it and decoding their hex strings
		/// into header objects for the parent form.
		/// </summary>
		private void treeMenuFileParametersClicked(object sender, System.EventArgs e)
		{
			TreeNode selectedTree = treeView1.SelectedNode;

			if(selectedTree != null)
            {
				string selectedTreeTag = GetNodeTagType(selectedTree);

				// Only leaf file nodes are handled.
				if(selectedTree.Nodes.Count == 0 && selectedTreeTag == tagFileString)
                {
					string fileName = databasePath;
					fileName += @"\";
					if (selectedTree.Parent != null)
					{
						fileName += selectedTree.Parent.Text;
						fileName += @"\";
					}

					string treeNodeString = GetFileNodeFilename(selectedTree);
					fileName += treeNodeString;

					gcrParametersLoggingFileInfo fileInfo = new gcrParametersLoggingFileInfo();
					// The logger parameters file is required; without it an error box is shown and
					// nothing else is read.
					if (GCRDatabase.ReadGCRLoggerParametersFile(GCRDatabase.CreateLoggerParametersFilenameFromDataFilename(fileName), out fileInfo) == true)
					{
						// Generic and logger headers are filled from the logger file; the other
						// three stay null unless their own parameter file is read.
						tormeTro.TormeTro genericHeader = new tormeTro.TormeTro();
						valbeLia.ValbeLia loggerHeader = new valbeLia.ValbeLia();
						evtaTia.EvtaTia controllerHeader = null;
						gcrTelemetryHeader.GCRTelemetryHeader telemetryHeader = null;
						oblaLix.OblaLix alarmsHeader = null;

						byte[] data;
						// Each hex string becomes a byte array that the matching header parses;
						// channel and file headers are filled by index in string order.
						GCRDatabase.ConvertHexStringToByteArray(fileInfo.genericHeaderString, out data);
						genericHeader.GetTormeTroFromBinaryReader(data);

						GCRDatabase.ConvertHexStringToByteArray(fileInfo.loggerHeaderString, out data);
						loggerHeader.CopyByteArrayIntoLoggerHeader(data);

						for (int i = 0; i < fileInfo.channelHeaderString.Length; i++)
						{
							byte[] data2;
							GCRDatabase.ConvertHexStringToByteArray(fileInfo.channelHeaderString[i], out data2);
							loggerHeader.CopyByteArrayIntoLoggerHardwareChannelHeader(i, data2, 0);
						}


						for (int i = 0; i < fileInfo.fileHeaderString.Length; i++)
						{
							byte[] data3;
							GCRDatabase.ConvertHexStringToByteArray(fileInfo.fileHeaderString[i], out data3);
							loggerHeader.CopyByteArrayIntoLoggerFileDataHeader(i, data3, 0);
						}

						// Alarm parameters are optional.
						gcrParametersAlarmsInfo alarmsInfo = new gcrParametersAlarmsInfo();
						if (GCRDatabase.ReadGCRAlarmsParametersFile(GCRDatabase.CreateAlarmParametersFilenameFromDataFilename(fileName), out alarmsInfo) == true)
                        {
							alarmsHeader = new oblaLix.OblaLix();

							byte[] data4;
							GCRDatabase.ConvertHexStringToByteArray(alarmsInfo.alarmsHeaderString, out data4);
							alarmsHeader.CopyByteArrayIntoAlarmsHeader(data4);
						}

						// Telemetry parameters are optional.
						gcrParametersTelemetryInfo telemetryInfo = new gcrParametersTelemetryInfo();
						if (GCRDatabase.ReadGCRTelemetryParametersFile(GCRDatabase.CreateTelemetryParametersFilenameFromDataFilename(fileName), out telemetryInfo) == true)
						{
							telemetryHeader = new gcrTelemetryHeader.GCRTelemetryHeader();

							byte[] data5;
							GCRDatabase.ConvertHexStringToByteArray(telemetryInfo.telemetryHeaderString, out data5);
							telemetryHeader.CopyByteArrayIntoTelemetryHeader(data5);
						}

						// Controller parameters are optional; profile headers are filled by index.
						gcrParametersControllerInfo controllerInfo = new gcrParametersControllerInfo();
						if (GCRDatabase.ReadGCRControllerParametersFile(GCRDatabase.CreateControllerParametersFilenameFromDataFilename(fileName), out controllerInfo) == true)
                        {
							controllerHeader = new evtaTia.EvtaTia();

							byte[] data6;
							GCRDatabase.ConvertHexStringToByteArray(controllerInfo.controllerHeaderString, out data6);
							controllerHeader.CopyByteArrayIntoControllerHeader(data6);

							for (int i = 0; i < controllerInfo.controllerHeaderProfileString.Length; i++)
							{
								GCRDatabase.ConvertHexStringToByteArray(controllerInfo.controllerHeaderProfileString[i], out data);
								controllerHeader.CopyByteArrayIntoControllerProfileHeader(i, data, 0);
							}
						}

						// The form receives whichever headers were found, with null for the
						// missing optional ones.
						parentForm.displayFileParameters(genericHeader, loggerHeader, telemetryHeader, alarmsHeader, controllerHeader);
					}
					else
					{
						MessageBox.Show(WordFiles.Words.GetText((int)textIndex.FileParametersNotFound), WordFiles.Words.GetText((int)textIndex.FileParameters), MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
            }
		}

		/// <summary>
		/// Deletes a leaf node after a Yes answer. Locations also lose their folder and files lose
		/// the data file, and the node is removed and the tree saved only if that disk step worked;
		/// groups and subgroups are removed from the tree only.
		/// </summary>
		private void treeMenuDeleteClicked(object sender, System.EventArgs e)
		{
			TreeNode selectedNode = treeView1.SelectedNode;

			if (selectedNode != null)
			{
				// Nodes with children are refused, so a group must be emptied before it can be
				// deleted.
				if (selectedNode.Nodes.Count == 0)
				{
					string nodeType = GetNodeTagType(selectedNode);

					string confirmString = "";
					switch (nodeType)
					{
						case tagGroupString:
							confirmString = WordFiles.Words.GetTextS((int)textIndex.OKToDeleteGroups1, selectedNode.Text);
							break;
						case tagSubGroupString:
							confirmString = WordFiles.Words.GetTextS((int)textIndex.OKToDeleteSubGroups1, selectedNode.Text);
							break;
						case tagSiteString:
							confirmString = WordFiles.Words.GetTextS((int)textIndex.OKToDeleteLocations1, selectedNode.Text);
							break;
						case tagFileString:
							confirmString = WordFiles.Words.GetTextS((int)textIndex.OKToDeleteFiles1, selectedNode.Text);
							break;
						default:
							break;
					}

					// The prompt text is chosen by kind from the localized strings.
					if (MessageBox.Show((IWin32Window)this, confirmString, WordFiles.Words.GetText((int)textIndex.Delete), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						// Assumed to succeed; each disk deletion below clears it on failure.
						treeUpdated = true;

						switch (nodeType)
						{
							case tagSiteString:
								if (!GCRDatabase.DeleteLoggerFolder(databasePath, selectedNode.Text))
								{
									treeUpdated = false;
									MessageBox.Show((IWin32Window)this, WordFiles.Words.GetText((int)textIndex.UnableToDeleteLocationFolder), WordFiles.Words.GetText((int)textIndex.DeleteError), MessageBoxButtons.OK, MessageBoxIcon.Error);
								}
								break;
							case tagFileString:
								// The data file is found by its real name from the tag and its
								// parent location's name.
								string filename = GetFileNodeFilename(selectedNode);

								if (GCRDatabase.DeleteDataFile(databasePath, selectedNode.Parent.Text, filename) == false)
								{
									treeUpdated = false;
									MessageBox.Show((IWin32Window)this, WordFiles.Words.GetText((int)textIndex.CannotDeleteDataFile), WordFiles.Words.GetText((int)textIndex.DeleteError), MessageBoxButtons.OK, MessageBoxIcon.Error);
								}
								break;
							default:
								break;
						}
						// Remove and save run only when the delete succeeded, so tree and disk
						// stay in step.
						if (treeUpdated)
						{
							selectedNode.Remove();
							SaveDatabaseTree();
						}
					}
				}
				else
                {
					// Reached when the node still has children.
					MessageBox.Show((IWin32Window)this, WordFiles.Words.GetText((int)textIndex.UnableToDeleteItemBecauseItContainsSubItems), WordFiles.Words.GetText((int)textIndex.DeleteError), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}		

		/// <summary>
		/// Alternative loader that places nodes by fixed XML depths rather than by walking up the
		/// tree: Group at depth 1, SubGroup at depth 2 under the current group, Site at depth 3 or
		/// 2 under the current subgroup or group, otherwise under the root. File nodes use raw file
		/// names and the whole tree is expanded at the end.
		/// </summary>
		public void PopulateLocationTreeFromXMLWorks()
		{
			treeView1.BeginUpdate();
			treeView1.Nodes.Clear();
		
			string filename = databasePath + @"\" + treeFileName;
			// External resolution is switched off before reading.
			XmlTextReader textReader = new XmlTextReader(filename);
			textReader.XmlResolver = null;
		
			XmlReaderSettings settings = new XmlReaderSettings();
			XmlReader reader = XmlReader.Create(textReader, settings);
			TreeNode rootNode;

			// The root node shows the database path and carries the root tag.
			rootNode = new TreeNode(databasePath);
			rootNode.Tag = tagRootString;
			treeView1.Nodes.Add(rootNode);

			TreeNode newTreeNode;
			TreeNode groupNode = null;
			TreeNode subGroupNode = null;

			try 
			{
				// Any exception ends the read silently, keeping the nodes built so far.
				while (reader.Read()) 
				{
					if (reader.IsStartElement())
					{
						switch( reader.Name)
						{ 
							case "Group":
								string groupId;
								groupId = reader.GetAttribute("id");
								groupId = groupId.Trim();
								newTreeNode = new TreeNode(groupId);
								newTreeNode.Tag = tagGroupString;
								rootNode.Nodes.Add(newTreeNode);
								groupNode = newTreeNode;
								subGroupNode = null;
								// Expansion state is stored as the strings "True" and "False" by
								// SaveDatabaseTreeNodes.
								if(reader.GetAttribute("expanded") == "True")
								{
									newTreeNode.Expand();
								}
								break;
							case "SubGroup":
								string subGroupId;
								subGroupId = reader.GetAttribute("id");
								subGroupId = subGroupId.Trim();
								newTreeNode = new TreeNode(subGroupId);
								newTreeNode.Tag = tagSubGroupString;
								if(reader.Depth == 2 && groupNode != null)
								{
									groupNode.Nodes.Add(newTreeNode);
								}
								else
								{
									rootNode.Nodes.Add(newTreeNode);
								}
								subGroupNode = newTreeNode;
								if(reader.GetAttribute("expanded") == "True")
								{
									newTreeNode.Expand();
								}
								break;
							case "Site":
								string siteId;
								siteId = reader.GetAttribute("id");
								siteId = siteId.Trim();
								newTreeNode = new TreeNode(siteId);
								newTreeNode.Tag = tagSiteString;
								if (reader.Depth == 3 && subGroupNode != null)
								{
									subGroupNode.Nodes.Add(newTreeNode);
								}
								else if (reader.Depth == 2 && groupNode != null)
								{
									groupNode.Nodes.Add(newTreeNode);
								}
								else
								{
									rootNode.Nodes.Add(newTreeNode);
								}
								if(reader.GetAttribute("expanded") == "True")
								{
									newTreeNode.Expand();
								}

								// File nodes are added straight from the location folder, one per
								// .xml file, shown by file name.
								DirectoryInfo locationDirectoryInfo = new DirectoryInfo(databasePath+@"\"+ siteId );
								if( locationDirectoryInfo.Exists)
								{
									FileInfo[] fileInfo = locationDirectoryInfo.GetFiles();
									if( fileInfo.Length > 0)
									{
										foreach (FileInfo locationFileInfo in fileInfo)
										{
											if (locationFileInfo.Extension.ToLower() == ".xml")
											{
												TreeNode fileTreeNode = new TreeNode(locationFileInfo.Name);
												fileTreeNode.Tag = CreateFileNodeTagString(locationFileInfo.Name);
												fileTreeNode.StateImageIndex = 2;
												newTreeNode.Nodes.Add(fileTreeNode);
											}
										}
									}
								}							
								break;
							default:
								break;
						}
					}
					else
					{
						if(reader.NodeType == XmlNodeType.EndElement)
						{
							// End tags reset the current parents: closing depth 1 leaves both
							// group and subgroup, closing depth 2 leaves the subgroup.
							int depth = reader.Depth;

							// if back to root node reset pointers to null
							if(depth == 1) 
							{
								groupNode = null;
								subGroupNode = null;
							}
							else if(depth == 2) 
							{
								subGroupNode = null;
							}
						}
					}
				}
				textReader.Close();
			}
			catch(Exception)
			{
			}

			// Expands everything regardless of the saved expansion state.
			treeView1.ExpandAll();
			treeView1.EndUpdate();
		}

		/// <summary>
		/// True only after a load and when the tree file was written after the time recorded by the
		/// last load or save by this tab. A missing file reports the earliest file time, so it does
		/// not count as a change.
		/// </summary>
		public bool CheckTreeFileForUpdate()
        {
			bool retVal = false;

			// Before the first load there is no time to compare, so false is returned.
			if(treeFileLastUpdateTimeValid == true)
            {
				FileInfo fileInfo = new FileInfo(databasePath + @"\" + treeFileName);
				if(fileInfo.LastWriteTimeUtc > treeFileLastUpdateTime)
                {
					retVal = true;
                }
            }

			return retVal;
        }

		/// <summary>
		/// Rebuilds the whole tree from DatabaseTree.xml. Group, SubGroup and Site elements with a
		/// non-empty id become nodes whose nesting follows the XML, and each location's file nodes
		/// come from its folder; unsaved node changes are lost.
		/// </summary>
		public void PopulateLocationTreeFromXML()
		{
			treeView1.BeginUpdate();
			treeView1.Nodes.Clear();

			string filename = databasePath + @"\" + treeFileName;

			// need refresh time when file is created
			FileInfo fileInfo = new FileInfo(filename);
			// Taken before reading, so a later CheckTreeFileForUpdate compares with the file as it
			// was when loaded.
			treeFileLastUpdateTime = fileInfo.LastWriteTimeUtc;
			treeFileLastUpdateTimeValid = true;

			XmlTextReader textReader = new XmlTextReader(filename);
			textReader.XmlResolver = null;

			XmlReaderSettings settings = new XmlReaderSettings();
			XmlReader reader = XmlReader.Create(textReader, settings);
			TreeNode rootNode;
			
			rootNode = new TreeNode(databasePath);
			rootNode.Tag = tagRootString;
			treeView1.Nodes.Add(rootNode);

			TreeNode newTreeNode = null;
			// Last node added; parent lookup starts from here.
			TreeNode previousTreeNode = rootNode;

			try
			{
				while (reader.Read())
				{
					if (reader.IsStartElement())
					{
						string readerElementName = reader.Name;

						// Other elements, such as the DatabaseTree document element, add no nodes.
						if (readerElementName == "Group" || readerElementName == "SubGroup" || readerElementName == "Site" )
						{
							string readerElementId = reader.GetAttribute("id");
							readerElementId = readerElementId.Trim();

							// An element with an empty id is skipped, and its children attach to
							// the nearest earlier node with a lower level.
							if (readerElementId.Length > 0)
							{
								// set the parent node first
								while (previousTreeNode != null)
                                {
									// Tree level equals XML depth because the document element
									// sits at depth 0 like the root node. Example: after a
									// SubGroup at depth 2, a Site at depth 2 climbs from the
									// subgroup (level 2) to its group (level 1) and is added
									// there.
									if (previousTreeNode.Level >= reader.Depth)
										previousTreeNode = previousTreeNode.Parent;
									else
										break;
                                }

								// Climbing past the root falls back to the root.
								if (previousTreeNode == null)
									previousTreeNode = rootNode;

								newTreeNode = new TreeNode(readerElementId);
								switch (readerElementName)
								{
									case "Group":
										newTreeNode.Tag = tagGroupString;
										newTreeNode.StateImageIndex       = 0;
										break;
									case "SubGroup":
										newTreeNode.Tag = tagSubGroupString;
										newTreeNode.StateImageIndex = 0;
										break;
									case "Site":
										newTreeNode.Tag = tagSiteString;
										newTreeNode.StateImageIndex = 1;
										// Location nodes get their file and subfolder children
										// from disk as they are read.
										UpdateDatabaseTreeSiteFiles(readerElementId, ref newTreeNode);
										break;
								}

								// The new node becomes the starting point for the next element's
								// parent lookup.
								previousTreeNode.Nodes.Add(newTreeNode);
								previousTreeNode = newTreeNode;

								// Expansion follows the saved attribute.
								if (reader.GetAttribute("expanded") == "True")
								{
									newTreeNode.Expand();
								}
							}
						}
					}
				}

				textReader.Close();
			}
			catch (Exception)
			{
			}

			treeView1.EndUpdate();
		}

		/// <summary>
		/// Writes the tree back to DatabaseTree.xml and returns true on success; on failure it
		/// shows an error box and returns false. The write time is recorded so this tab's own saves
		/// are not reported by CheckTreeFileForUpdate.
		/// </summary>
		public bool SaveDatabaseTree()
		{
			bool retValue = false;

			// A positive result from CreateFolder is taken to mean the database folder is ready.
			if (GCRDatabase.CreateFolder(databasePath) > 0)
			{
				string fileName = databasePath;
				fileName += @"\";
				fileName += treeFileName;

				// Four-space indentation.
				XmlWriterSettings settings = new XmlWriterSettings();
				settings.Indent = true;
				settings.IndentChars = ("    ");

				try
				{
					// The root node writes no element, so the document element directly holds the
					// top-level groups, subgroups and locations.
					using (XmlWriter textWriter = XmlWriter.Create(fileName, settings))
					{
						textWriter.WriteStartDocument();
						textWriter.WriteStartElement("DatabaseTree");
						SaveDatabaseTreeNodes(treeView1.Nodes, textWriter);
						textWriter.WriteEndElement();
						textWriter.WriteEndDocument();
						textWriter.Flush();
						textWriter.Close();
						retValue = true;

						// need refresh time when file is created
						FileInfo fileInfo = new FileInfo(fileName);
						// Read after the writer is closed, so the stored time matches the finished
						// file.
						treeFileLastUpdateTime = fileInfo.LastWriteTimeUtc;
					}
				}
				catch (Exception)
				{
					retValue = false;
				}
			}

			if (retValue == false)
			{
				// Any failure, including an exception while writing, ends here.
				MessageBox.Show(WordFiles.Words.GetText((int)textIndex.UnableToSaveLocationTree), WordFiles.Words.GetText(530), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			
			return retValue;
		}

 		/// <summary>
 		/// Writes the nodes depth first. Groups, subgroups and locations become Group, SubGroup and
 		/// Site elements with id and expanded attributes, nested as in the tree, while root, file
 		/// and location subfolder nodes write nothing of their own.
 		/// </summary>
 		private void SaveDatabaseTreeNodes(TreeNodeCollection nodesCollection, XmlWriter textWriter)
		{
			int nodeCnt = nodesCollection.Count;

			for(int i = 0; i < nodeCnt; i++)
			{
				TreeNode node = nodesCollection[i];

				string nodeType = GetNodeTagType(node);

				// Only the three element kinds open an element, so only they need a closing one.
				bool writeEndTag = false;

				string expandedString;
				if (node.IsExpanded)
				{
					expandedString = "True";
				}
				else
				{
					expandedString = "False";
				}

				switch(nodeType)
				{
				// Root and file nodes are skipped, but their children are still visited below.
				case tagRootString: break;
				case tagFileString: break;
				case tagGroupString:
					textWriter.WriteStartElement("Group");
					textWriter.WriteAttributeString("id", node.Text);
					textWriter.WriteAttributeString("expanded", expandedString);
					writeEndTag = true;
					break;
				case tagSubGroupString:
					textWriter.WriteStartElement("SubGroup");
					textWriter.WriteAttributeString("id", node.Text);
					textWriter.WriteAttributeString("expanded", expandedString);
					writeEndTag = true;
					break;
				case tagSiteString:
					textWriter.WriteStartElement("Site");
					textWriter.WriteAttributeString("id", node.Text);
					textWriter.WriteAttributeString("expanded", expandedString);
					writeEndTag = true;
					break;
				default:
					writeEndTag = false;
					break;
				}

				// Children are written inside the open element, which gives the XML its nesting.
				if (node.Nodes.Count > 0)
				{
					SaveDatabaseTreeNodes(node.Nodes, textWriter);
				}

				if(writeEndTag)
				{
					textWriter.WriteEndElement();
				}
			}
		}

		/// <summary>
		/// Adds a subgroup with this name under the root unless a subgroup matching the name is
		/// already found, and saves the tree when it adds one.
		/// </summary>
		public void CreateDatabaseTreeSubGroup(string subGroupName)
        {
			bool ret;
			bool foundSite = false;
			// Uses SearchTreeView, not the exact-match search used for locations; each match is
			// taken from the selection the search sets.
			ret = treeSearch.SearchTreeView(treeView1, subGroupName);
			while( ret && !foundSite)
			{
				TreeNode selectedNode = treeView1.SelectedNode;
				if( selectedNode != null )
				{
					string selectedString = GetNodeTagType(selectedNode);

					// Matches of other kinds are skipped with FindNext until a subgroup turns up
					// or the search ends.
					if( selectedString != tagSubGroupString)
					{
						ret = treeSearch.SearchTreeViewFindNext(treeView1);
					}
					else
					{
						foundSite = true;
					}
				}
			}

			// A new subgroup always goes directly under the root.
			if( !foundSite )
			{
				TreeNode newTreeNode = new TreeNode(subGroupName);
				newTreeNode.Tag = tagSubGroupString;

				treeView1.Nodes[0].Nodes.Add(newTreeNode);

				SaveDatabaseTree();
			}
		}

		/// <summary>
		/// Same as the two-argument form without expanding.
		/// </summary>
		public void CreateDatabaseTreeSite( string siteName)
        {
			CreateDatabaseTreeSite(siteName, false);
		}

		/// <summary>
		/// Finds the location node by exact name, or creates it under the root and saves the tree,
		/// then rebuilds its file children from disk; with expand set it collapses the tree and
		/// shows and focuses that location.
		/// </summary>
		public void CreateDatabaseTreeSite(string siteName, bool expand)
		{
			// Updates are batched until EndUpdate at the end.
			treeView1.BeginUpdate();

			bool ret;
			bool foundSite = false;
			TreeNode site = null;
			// Exact-match search; non-location matches are skipped with FindNext.
			ret = treeSearch.SearchTreeViewExactMatch(treeView1, siteName);
			while( ret && !foundSite)
			{
				TreeNode selectedNode = treeView1.SelectedNode;
				if( selectedNode != null )
				{
					string selectedString = GetNodeTagType(selectedNode);

					if( selectedString != tagSiteString)
					{
						ret = treeSearch.SearchTreeViewFindNext(treeView1);
					}
					else
					{
						foundSite = true;
						site = selectedNode;
					}
				}
			}

			if( !foundSite )
			{
				site = new TreeNode(siteName);
				site.Tag = tagSiteString;
				site.StateImageIndex = 1;

				// A new location always goes directly under the root.
				treeView1.Nodes[0].Nodes.Add(site);

				SaveDatabaseTree();
			}

			if (site != null)
			{
				// Runs for found and new locations alike, so a merge or download target shows its
				// current files.
				UpdateDatabaseTreeSiteFiles(siteName, ref site);

				// Expand mode leaves only the path to this location open and selects it.
				if (expand)
				{
					treeView1.CollapseAll();
					site.Expand();
					treeView1.SelectedNode = site;
					site.EnsureVisible();
					treeView1.Select();
					treeView1.Focus();
				}
			}

			treeView1.EndUpdate();
		}

		/// <summary>
		/// Rebuilds a location node's children from databasePath\&lt;location&gt;. The Tag holds
		/// the real file name and the Text a display name from GCRDatabase; files whose display
		/// name comes back empty are left out.
		/// </summary>
		private void UpdateDatabaseTreeSiteFiles(string nodeNameString, ref TreeNode siteNode)
        {
			// Existing children are dropped first, including subfolder nodes, which are added
			// again at the end.
			siteNode.Nodes.Clear();

			DirectoryInfo locationDirectoryInfo = new DirectoryInfo(databasePath + @"\" + nodeNameString);
			TreeNode fileTreeNode;
			if (locationDirectoryInfo.Exists)
			{
				FileInfo[] fileInfo = locationDirectoryInfo.GetFiles();
				if (fileInfo.Length > 0)
				{
					// In byFile mode both .xml data files and .usr user files are listed, one node
					// each.
					if (ConfigurationStore.Configuration.GetInstance().GetGraphFileSelectionMode() == ConfigurationStore.Configuration.DataSelectionMethod.byFile)
                    {
						foreach (FileInfo locationFileInfo in fileInfo)
						{
							string dataExtension = locationFileInfo.Extension.ToLower();
							if (dataExtension == ".xml")
							{
								string filenameString = GCRDatabase.CreateFileTreeDisplayNameFileMode(locationFileInfo.Name, nodeNameString, databasePath);
								if (filenameString.Length > 0)
								{
									fileTreeNode = new TreeNode(filenameString);
									fileTreeNode.Tag = CreateFileNodeTagString(locationFileInfo.Name);
									fileTreeNode.StateImageIndex = 2;
									siteNode.Nodes.Add(fileTreeNode);
								}
							}
							
							if (dataExtension == ".usr")
							{
								string filenameString = GCRDatabase.CreateFileTreeDisplayNameFileMode(locationFileInfo.Name, nodeNameString, databasePath);
								if (filenameString.Length > 0)
								{
									// User files are marked with the localized user-file text in
									// brackets after the display name.
									filenameString += " (";
									filenameString += WordFiles.Words.GetText((int)textIndex.UserFile);
									filenameString += ")";
									fileTreeNode = new TreeNode(filenameString);
									fileTreeNode.Tag = CreateFileNodeTagString(locationFileInfo.Name);
									fileTreeNode.StateImageIndex = 2;
									siteNode.Nodes.Add(fileTreeNode);
								}
							}
						}
					}
					else
                    {
						foreach (FileInfo locationFileInfo in fileInfo)
						{
							string dataExtension = locationFileInfo.Extension.ToLower();
							if (dataExtension == ".xml")
							{
								string filenameString = GCRDatabase.CreateFileTreeDisplayNameTimeMode(locationFileInfo.Name, nodeNameString, databasePath);
								if (filenameString.Length > 0)
								{
									// In other modes only .xml files are listed, and files with
									// the same time-mode display name share one node that points
									// at the first such file found.
									bool found = false;
									foreach (TreeNode fileNodeTree in siteNode.Nodes)
                                    {
										if (fileNodeTree.Text == filenameString)
											found = true;
                                    }

									if (!found)
                                    {
										fileTreeNode = new TreeNode(filenameString);
										fileTreeNode.Tag = CreateFileNodeTagString(locationFileInfo.Name);
										fileTreeNode.StateImageIndex = 2;
										siteNode.Nodes.Add(fileTreeNode);
									}
								}
							}
						}
					}
				}
			}

			// Subfolder nodes are added after the files.
			UpdateDatabaseTreeSiteVirtualGroups(nodeNameString, ref siteNode);
		}

		/// <summary>
		/// Adds a node for each subfolder of the location whose name starts with the location name,
		/// e.g. "Pump_2" under "Pump", and fills it with that subfolder's files; other subfolders
		/// are not shown.
		/// </summary>
		private void UpdateDatabaseTreeSiteVirtualGroups(string nodeNameString, ref TreeNode siteNode)
		{
			DirectoryInfo locationDirectoryInfo = new DirectoryInfo(databasePath + @"\" + nodeNameString);

			if (locationDirectoryInfo.Exists)
			{
				DirectoryInfo[] directoryInfo = locationDirectoryInfo.GetDirectories();
				if (directoryInfo.Length > 0)
				{
					foreach (DirectoryInfo subDirInfo in directoryInfo)
					{
						string subDirName = subDirInfo.Name;
						// StartsWith here is case-sensitive.
						if (subDirName.StartsWith(nodeNameString))
						{
							TreeNode vGroupNode = new TreeNode(subDirName);
							vGroupNode.Tag = tagSiteVirtualGroupString;
							vGroupNode.StateImageIndex = 0;
							siteNode.Nodes.Add(vGroupNode);

							// The subfolder name is passed as the node name, so its files are read
							// from databasePath\<location>\<subfolder>.
							UpdateDatabaseTreeVirtualSiteFiles(nodeNameString, subDirName, ref vGroupNode);
						}
					}
				}
			}
		}

		/// <summary>
		/// Same listing as UpdateDatabaseTreeSiteFiles for a location subfolder, but only .xml
		/// files, with display names computed using the subfolder name as the location.
		/// </summary>
		private void UpdateDatabaseTreeVirtualSiteFiles(string locationNameString, string nodeNameString, ref TreeNode siteNode)
		{
			siteNode.Nodes.Clear();

			// Path is databasePath\<location>\<subfolder>.
			DirectoryInfo locationDirectoryInfo = new DirectoryInfo(databasePath + @"\" + locationNameString + @"\" + nodeNameString);
			TreeNode fileTreeNode;
			if (locationDirectoryInfo.Exists)
			{
				FileInfo[] fileInfo = locationDirectoryInfo.GetFiles();
				if (fileInfo.Length > 0)
				{
					if (ConfigurationStore.Configuration.GetInstance().GetGraphFileSelectionMode() == ConfigurationStore.Configuration.DataSelectionMethod.byFile)
					{ 
						foreach (FileInfo locationFileInfo in fileInfo)
						{
							if (locationFileInfo.Extension.ToLower() == ".xml")
							{
								string filenameString = GCRDatabase.CreateFileTreeDisplayNameFileMode(locationFileInfo.Name, nodeNameString, databasePath);
								if (filenameString.Length > 0)
								{
									fileTreeNode = new TreeNode(filenameString);
									fileTreeNode.Tag = CreateFileNodeTagString(locationFileInfo.Name);
									fileTreeNode.StateImageIndex = 2;
									siteNode.Nodes.Add(fileTreeNode);
								}
							}
						}
					}
					else
                    {
						foreach (FileInfo locationFileInfo in fileInfo)
						{
							if (locationFileInfo.Extension.ToLower() == ".xml")
							{
								string filenameString = GCRDatabase.CreateFileTreeDisplayNameTimeMode(locationFileInfo.Name, nodeNameString, databasePath);
								if (filenameString.Length > 0)
								{
									bool found = false;
									foreach (TreeNode fileNodeTree in siteNode.Nodes)
                                    {
										if (fileNodeTree.Text == filenameString)
											found = true;
                                    }

									if (!found)
                                    {
										fileTreeNode = new TreeNode(filenameString);
										fileTreeNode.Tag = CreateFileNodeTagString(locationFileInfo.Name);
										fileTreeNode.StateImageIndex = 2;
										siteNode.Nodes.Add(fileTreeNode);
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Double click opens a file node in one of four ways chosen by two settings, or reports a
		/// location node to the parent form; it acts on the selection set by the mouse-down
		/// handler.
		/// </summary>
		private void TreeViewDoubleClick(object sender, MouseEventArgs e)
		{
			if (treeView1.SelectedNode != null)
			{
				string nodeTagType = GetNodeTagType(treeView1.SelectedNode);

				if (nodeTagType == tagFileString)
				{
					// byFile mode opens the file alone or its whole recording; other modes use the
					// configured open period for the same two choices.
					if (ConfigurationStore.Configuration.GetInstance().GetGraphFileSelectionMode() == ConfigurationStore.Configuration.DataSelectionMethod.byFile)
                    {
						if (ConfigurationStore.Configuration.GetInstance().GetConfiguration().FileSelection.GraphFileOpenMode == ConfigurationStore.Configuration.FileOpenMode.selectedFile)
						{
							LoadFile(treeView1.SelectedNode);
						}
						else
						{
							LoadFileRecording(treeView1.SelectedNode);
						}
					}
					else
                    {
						cyviRel.Configurations.DataPeriodSelection dataPeriod = ConfigurationStore.Configuration.GetInstance().GetDataOpenFilePeriod();
						if (ConfigurationStore.Configuration.GetInstance().GetConfiguration().FileSelection.GraphFileOpenMode == ConfigurationStore.Configuration.FileOpenMode.selectedFile)
						{
							LoadFileByTime(treeView1.SelectedNode, dataPeriod);
						}
						else
						{
							LoadFileRecordingByTime(treeView1.SelectedNode, dataPeriod);
						}
					}
				}
				else if (nodeTagType == tagSiteString)
                {
					// A location double click is handed to the parent form with this database
					// path.
					SelectedSite(treeView1.SelectedNode);
				}
			}
		}

		private void SelectedSite(TreeNode selectedNode)
        {
			string siteNameString = selectedNode.Text;
			parentForm.SelectedSite(databasePath, siteNameString);
        }

		/// <summary>
		/// Loads every file node under the same parent whose real file name shares its first 12
		/// characters with the selected one, the selected file included. String.Remove(12) keeps
		/// those 12 characters and needs each name to be at least that long.
		/// </summary>
		private void LoadFileRecording(TreeNode selectedNode)
        {
			string name;

			name = GetFileNodeFilename(selectedNode);
			name = name.Remove(12);
			
			TreeNode parent = selectedNode.Parent;
			TreeNode child;
			int index;

			for (index = 0; index < parent.Nodes.Count; index++)
            {
				child = parent.Nodes[index];
				if (GetNodeTagType(child) == tagFileString)
				{
					string name2;
					name2 = GetFileNodeFilename(child);
					name2 = name2.Remove(12);

					// Example: "ABCDEFGHIJKL_1.xml" and "ABCDEFGHIJKL_2.xml" both give
					// "ABCDEFGHIJKL", so both are loaded one after the other.
					if (name2 == name)
					{
						LoadFile(child);
					}
				}
            }
		}

		/// <summary>
		/// Opens one file node through the parent form, choosing the user-file or data-file loader
		/// by extension.
		/// </summary>
		private void LoadFile(TreeNode node)
        {
			if (node != null)
			{
				string treeNodeString = GetNodeTagType(node);

				string fileName;
				string siteName = "";
				if (treeNodeString == tagFileString)
				{
					fileName = databasePath;
					fileName += @"\";
					if (node.Parent != null)
					{
						if ((string)node.Parent.Tag == DatabaseTabPage.tagSiteVirtualGroupString)
						{
							if (node.Parent.Parent != null)
							{
								fileName += node.Parent.Parent.Text;
								fileName += @"\";
							}
							siteName = node.Parent.Text;
							fileName += node.Parent.Text;
							fileName += @"\";
                        }
						else
						{
							siteName = node.Parent.Text;
							fileName += node.Parent.Text;
							fileName += @"\";
						}	
					}

					string filenameString = GetFileNodeFilename(node);
					fileName += filenameString;

					string fileLabel = filenameString;
					// The label drops the last 4 characters, the extension, and then the first 18;
					// for a 27-character name this leaves 5 characters. The name must be at least
					// 22 characters long.
					fileLabel = fileLabel.Remove(fileLabel.Length - 4, 4);
					fileLabel = fileLabel.Remove(0, 18);

					// ".usr" files go to the user-data loader, everything else to the data loader.
					if(fileName.EndsWith(".usr"))
						parentForm.LoadSYBEVANUserDataFile(fileLabel, fileName, databasePath, siteName);
					else
						parentForm.LoadDataFile(fileLabel, fileName, databasePath, siteName);
				}
			}
		}

		/// <summary>
		/// Same path and label rules as LoadFile, but hands the time period to the parent form and
		/// has no user-file branch.
		/// </summary>
		private void LoadFileByTime(TreeNode node, cyviRel.Configurations.DataPeriodSelection dataPeriod)
		{
			if (node != null)
			{
				string treeNodeString = GetNodeTagType(node);

				string fileName;
				string siteName = "";
				if (treeNodeString == tagFileString)
				{
					fileName = databasePath;
					fileName += @"\";
					if (node.Parent != null)
					{
						if ((string)node.Parent.Tag == DatabaseTabPage.tagSiteVirtualGroupString)
						{
							if (node.Parent.Parent != null)
							{
								fileName += node.Parent.Parent.Text;
								fileName += @"\";
							}
							siteName = node.Parent.Text;
							fileName += node.Parent.Text;
							fileName += @"\";
						}
						else
						{
							siteName = node.Parent.Text;
							fileName += node.Parent.Text;
							fileName += @"\";
						}
					}

					string filenameString = GetFileNodeFilename(node);
					fileName += filenameString;

					string fileLabel = filenameString;
					fileLabel = fileLabel.Remove(fileLabel.Length - 4, 4);
					fileLabel = fileLabel.Remove(0, 18);

					parentForm.LoadDataFileByTime(fileLabel, fileName, databasePath, siteName, dataPeriod);
				}
			}
		}

		/// <summary>
		/// Period-based form of LoadFileRecording, with the same 12-character grouping.
		/// </summary>
		private void LoadFileRecordingByTime(TreeNode selectedNode, cyviRel.Configurations.DataPeriodSelection dataPeriod)
		{
			string name;

			name = GetFileNodeFilename(selectedNode);
			name = name.Remove(12);

			TreeNode parent = selectedNode.Parent;
			TreeNode child;
			int index;

			for (index = 0; index < parent.Nodes.Count; index++)
			{
				child = parent.Nodes[index];
				if (GetNodeTagType(child) == tagFileString)
				{
					string name2;
					name2 = GetFileNodeFilename(child);
					name2 = name2.Remove(12);

					if (name2 == name)
					{
						LoadFileByTime(child, dataPeriod);
					}
				}
			}
		}

		/// <summary>
		/// Menu form of a double click without the open-mode setting: the file alone, by file or by
		/// the configured period.
		/// </summary>
		private void treeMenuGraphFileClicked(object sender, System.EventArgs e)
		{
			if (treeView1.SelectedNode != null)
			{
				string nodeType = GetNodeTagType(treeView1.SelectedNode);
				if (nodeType == tagFileString)
				{
					if (ConfigurationStore.Configuration.GetInstance().GetGraphFileSelectionMode() == ConfigurationStore.Configuration.DataSelectionMethod.byFile)
					{
						LoadFile(treeView1.SelectedNode);
					}
					else
					{
						cyviRel.Configurations.DataPeriodSelection dataPeriod = ConfigurationStore.Configuration.GetInstance().GetDataOpenFilePeriod();
						LoadFileByTime(treeView1.SelectedNode, dataPeriod);
					}
				}
			}
		}

		/// <summary>
		/// Loads the whole recording, by file or by the configured period.
		/// </summary>
		private void treeMenuGraphRecordingClicked(object sender, System.EventArgs e)
		{
			if(treeView1.SelectedNode != null)
            {
				string nodeType = GetNodeTagType(treeView1.SelectedNode);
				if(nodeType == tagFileString)
				{
					if (ConfigurationStore.Configuration.GetInstance().GetGraphFileSelectionMode() == ConfigurationStore.Configuration.DataSelectionMethod.byFile)
					{
						LoadFileRecording(treeView1.SelectedNode);
					}
					else
					{
						cyviRel.Configurations.DataPeriodSelection dataPeriod = ConfigurationStore.Configuration.GetInstance().GetDataOpenFilePeriod();
						LoadFileRecordingByTime(treeView1.SelectedNode, dataPeriod);
					}
				}
            }
		}

		/// <summary>
		/// The logger and location handlers below pass the selected node's text as the location
		/// name together with this database path.
		/// </summary>
		private void treeMenuLocationPropertiesClicked(object sender, System.EventArgs e)
		{
			if (treeView1.SelectedNode != null)
			{
				this.parentForm.DisplayLocationProperties(databasePath, treeView1.SelectedNode.Text);
			}
		}

		private void treeMenuLoggerParametersClicked(object sender, System.EventArgs e)
		{
			if (treeView1.SelectedNode != null)
			{
				parentForm.DisplayLoggerParameters(databasePath, treeView1.SelectedNode.Text);
			}
		}

		private void treeMenuLoggerConfigureLoggerClicked(object sender, System.EventArgs e)
		{
			if (treeView1.SelectedNode != null)
			{
				parentForm.ConfigureLogger(sender, e, databasePath, treeView1.SelectedNode.Text, true);
			}
		}

		/// <summary>
		/// The three download items differ only in the last two flags: false and false here, true
		/// and false for incremental, false and true for repeat.
		/// </summary>
		private void treeMenuLoggerDownloadDataClicked(object sender, System.EventArgs e)
		{
			if (treeView1.SelectedNode != null)
			{
				parentForm.DownloadData(sender, e, databasePath, treeView1.SelectedNode.Text, false, false);
			}
		}

		private void treeMenuLoggerDownloadIncrementalDataClicked(object sender, System.EventArgs e)
		{
			if (treeView1.SelectedNode != null)
			{
				parentForm.DownloadData(sender, e, databasePath, treeView1.SelectedNode.Text, true, false);
			}
		}

		private void treeMenuLoggerDownloadRepeatDataClicked(object sender, System.EventArgs e)
		{
			if (treeView1.SelectedNode != null)
			{
				parentForm.DownloadData(sender, e, databasePath, treeView1.SelectedNode.Text, false, true);
			}
		}

		private void treeMenuLoggerInstantaneousClicked(object sender, System.EventArgs e)
		{
			if (treeView1.SelectedNode != null)
			{
				parentForm.DownloadInstantaneous(sender, e, databasePath, treeView1.SelectedNode.Text);
			}
		}

		private void treeMenuLoggerStopClicked(object sender, System.EventArgs e)
		{
			if (treeView1.SelectedNode != null)
			{
				parentForm.StopLogger(sender, e, databasePath, treeView1.SelectedNode.Text);
			}
		}

		/// <summary>
		/// Remote request handlers also take the location name from the selection.
		/// </summary>
		private void treeMenuLoggerRequestGPRSDataClicked(object sender, System.EventArgs e)
		{
			if(treeView1.SelectedNode != null)
            {
				parentForm.RequestGPRSData(databasePath, treeView1.SelectedNode.Text);
            }
		}

		private void treeMenuLoggerSendSMSDataUpdateRequestClicked(object sender, System.EventArgs e)
		{
			if (treeView1.SelectedNode != null)
			{
				parentForm.SendSMSDataUpdateRequest(databasePath, treeView1.SelectedNode.Text);
			}
		}
		
		/// <summary>
		/// The fixed-range handlers build a new period with only the mode set and load the file or
		/// its recording.
		/// </summary>
		private void treeMenuGraphFileLast24HoursDataClicked(object sender, System.EventArgs e)
		{
			if (treeView1.SelectedNode != null)
			{
				cyviRel.Configurations.DataPeriodSelection dataPeriod = new cyviRel.Configurations.DataPeriodSelection();
				dataPeriod.DataSelectionMode = ConfigurationStore.Configuration.DataSelectionMethod.last24HoursFromNow;
				LoadFileByTime(treeView1.SelectedNode, dataPeriod);
			}
		}

		private void treeMenuGraphRecordingLast24HoursDataClicked(object sender, System.EventArgs e)
		{
			if (treeView1.SelectedNode != null)
			{
				cyviRel.Configurations.DataPeriodSelection dataPeriod = new cyviRel.Configurations.DataPeriodSelection();
				dataPeriod.DataSelectionMode = ConfigurationStore.Configuration.DataSelectionMethod.last24HoursFromNow;
				LoadFileRecordingByTime(treeView1.SelectedNode, dataPeriod);
			}
		}

		/// <summary>
		/// A null selection is stopped by the null test inside LoadFileByTime.
		/// </summary>
		private void treeMenuGraphFileLast7DaysDataClicked(object sender, System.EventArgs e)
		{
			cyviRel.Configurations.DataPeriodSelection dataPeriod = new cyviRel.Configurations.DataPeriodSelection();
			dataPeriod.DataSelectionMode = ConfigurationStore.Configuration.DataSelectionMethod.last7DaysFromNow;
			LoadFileByTime(treeView1.SelectedNode, dataPeriod);
		}

		private void treeMenuGraphRecordingLast7DaysDataClicked(object sender, System.EventArgs e)
		{
			cyviRel.Configurations.DataPeriodSelection dataPeriod = new cyviRel.Configurations.DataPeriodSelection();
			dataPeriod.DataSelectionMode = ConfigurationStore.Configuration.DataSelectionMethod.last7DaysFromNow;
			LoadFileRecordingByTime(treeView1.SelectedNode, dataPeriod);
		}

		private void treeMenuGraphFileLast28DayDataClicked(object sender, System.EventArgs e)
		{
			cyviRel.Configurations.DataPeriodSelection dataPeriod = new cyviRel.Configurations.DataPeriodSelection();
			dataPeriod.DataSelectionMode = ConfigurationStore.Configuration.DataSelectionMethod.last28DaysFromNow;
			LoadFileByTime(treeView1.SelectedNode, dataPeriod);
		}

		private void treeMenuGraphRecordingLast28DayDataClicked(object sender, System.EventArgs e)
		{
			cyviRel.Configurations.DataPeriodSelection dataPeriod = new cyviRel.Configurations.DataPeriodSelection();
			dataPeriod.DataSelectionMode = ConfigurationStore.Configuration.DataSelectionMethod.last28DaysFromNow;
			LoadFileRecordingByTime(treeView1.SelectedNode, dataPeriod);
		}

		private void treeMenuGraphFileYesterdayDataClicked(object sender, System.EventArgs e)
		{
			cyviRel.Configurations.DataPeriodSelection dataPeriod = new cyviRel.Configurations.DataPeriodSelection();
			dataPeriod.DataSelectionMode = ConfigurationStore.Configuration.DataSelectionMethod.yesterday;
			LoadFileByTime(treeView1.SelectedNode, dataPeriod);
		}

		private void treeMenuGraphRecordingYesterdayDataClicked(object sender, System.EventArgs e)
		{
			cyviRel.Configurations.DataPeriodSelection dataPeriod = new cyviRel.Configurations.DataPeriodSelection();
			dataPeriod.DataSelectionMode = ConfigurationStore.Configuration.DataSelectionMethod.yesterday;
			LoadFileRecordingByTime(treeView1.SelectedNode, dataPeriod);
		}

		private void treeMenuGraphFileLastWeekDataClicked(object sender, System.EventArgs e)
		{
			cyviRel.Configurations.DataPeriodSelection dataPeriod = new cyviRel.Configurations.DataPeriodSelection();
			dataPeriod.DataSelectionMode = ConfigurationStore.Configuration.DataSelectionMethod.lastWeek;
			LoadFileByTime(treeView1.SelectedNode, dataPeriod);
		}

		private void treeMenuGraphRecordingLastWeekDataClicked(object sender, System.EventArgs e)
		{
			cyviRel.Configurations.DataPeriodSelection dataPeriod = new cyviRel.Configurations.DataPeriodSelection();
			dataPeriod.DataSelectionMode = ConfigurationStore.Configuration.DataSelectionMethod.lastWeek;
			LoadFileRecordingByTime(treeView1.SelectedNode, dataPeriod);
		}

		private void treeMenuGraphFileLastMonthDataClicked(object sender, System.EventArgs e)
		{
			cyviRel.Configurations.DataPeriodSelection dataPeriod = new cyviRel.Configurations.DataPeriodSelection();
			dataPeriod.DataSelectionMode = ConfigurationStore.Configuration.DataSelectionMethod.lastMonth;
			LoadFileByTime(treeView1.SelectedNode, dataPeriod);
		}

		private void treeMenuGraphRecordingLastMonthDataClicked(object sender, System.EventArgs e)
		{
			cyviRel.Configurations.DataPeriodSelection dataPeriod = new cyviRel.Configurations.DataPeriodSelection();
			dataPeriod.DataSelectionMode = ConfigurationStore.Configuration.DataSelectionMethod.lastMonth;
			LoadFileRecordingByTime(treeView1.SelectedNode, dataPeriod);
		}

		/// <summary>
		/// Starts from the configured open-file period, sets the chosen mode, lets the user edit it
		/// in FormDataTimePeriodSelect, and on OK loads the selected file with the edited period.
		/// </summary>
		private void SelectTimePeriodFile(ConfigurationStore.Configuration.DataSelectionMethod selectionMethod)
        {
			cyviRel.Configurations.DataPeriodSelection dataSelectionParams = ConfigurationStore.Configuration.GetInstance().GetDataOpenFilePeriod();
			dataSelectionParams.DataSelectionMode = selectionMethod;
			FormDataTimePeriodSelect formPeriodSelect = new FormDataTimePeriodSelect(ref dataSelectionParams);
			if (formPeriodSelect.ShowDialog() == DialogResult.OK)
			{
				// The edited period is read back from the form rather than from the variable
				// passed by ref.
				dataSelectionParams = formPeriodSelect.GetDataPeriod();
				LoadFileByTime(treeView1.SelectedNode, dataSelectionParams);
			}
		}

		/// <summary>
		/// Same dialog flow, loading the whole recording.
		/// </summary>
		private void SelectTimePeriodRecording(ConfigurationStore.Configuration.DataSelectionMethod selectionMethod)
		{
			cyviRel.Configurations.DataPeriodSelection dataSelectionParams = ConfigurationStore.Configuration.GetInstance().GetDataOpenFilePeriod();
			dataSelectionParams.DataSelectionMode = selectionMethod;
			FormDataTimePeriodSelect formPeriodSelect = new FormDataTimePeriodSelect(ref dataSelectionParams);
			if (formPeriodSelect.ShowDialog() == DialogResult.OK)
			{
				dataSelectionParams = formPeriodSelect.GetDataPeriod();
				LoadFileRecordingByTime(treeView1.SelectedNode, dataSelectionParams);
			}
		}

		/// <summary>
		/// The last three ranges need dates from the user, so they go through the dialog helpers.
		/// </summary>
		private void treeMenuGraphFileLastDaysFromDateDataClicked(object sender, System.EventArgs e)
		{
			SelectTimePeriodFile(ConfigurationStore.Configuration.DataSelectionMethod.lastDaysFromDate);
		}

		private void treeMenuGraphRecordingLastDaysFromDateDataClicked(object sender, System.EventArgs e)
		{
			SelectTimePeriodRecording(ConfigurationStore.Configuration.DataSelectionMethod.lastDaysFromDate);
		}

		private void treeMenuGraphFileStartDateToEndDateDataClicked(object sender, System.EventArgs e)
		{
			SelectTimePeriodFile(ConfigurationStore.Configuration.DataSelectionMethod.startDateToEndDate);
		}

		private void treeMenuGraphRecordingStartDateToEndDateDataClicked(object sender, System.EventArgs e)
		{
			SelectTimePeriodRecording(ConfigurationStore.Configuration.DataSelectionMethod.startDateToEndDate);
		}

		private void treeMenuGraphFileLastDaysFromEndDataClicked(object sender, System.EventArgs e)
		{
			SelectTimePeriodFile(ConfigurationStore.Configuration.DataSelectionMethod.lastDaysFromEndOfFile);
		}

		private void treeMenuGraphRecordingLastDaysFromEndDataClicked(object sender, System.EventArgs e)
		{
			SelectTimePeriodRecording(ConfigurationStore.Configuration.DataSelectionMethod.lastDaysFromEndOfFile);
		}

		/// <summary>
		/// Merges the selected node into the target tab with a wait cursor, then expands the target
		/// root so the result shows.
		/// </summary>
		private void treeMenuMergeClicked(object sender, System.EventArgs e)
		{
			if (treeView1.SelectedNode != null)
			{
				this.Cursor = Cursors.WaitCursor;
				MergeNode(treeView1.SelectedNode);
				if (mergeToTabPage != null)
				{
					mergeToTabPage.treeView1.Nodes[0].Expand();
				}
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Runs the export only after the export dialog returns OK, then reloads the general
		/// configuration.
		/// </summary>
		private void treeMenuExportClicked(object sender, System.EventArgs e)
		{
			if (treeView1.SelectedNode != null)
			{
				FormDatabaseTreeExportData formExportData = new FormDatabaseTreeExportData();
				if (formExportData.ShowDialog() == DialogResult.OK)
				{
					ExportNode(treeView1.SelectedNode);

					ConfigurationStore.Configuration.GetInstance().LoadGeneralConfiguration();
				}
			}
		}

		/// <summary>
		/// Expands everything and scrolls back to the root.
		/// </summary>
		private void treeMenuExpandClicked(object sender, System.EventArgs e)
		{
			treeView1.ExpandAll();
			treeView1.Nodes[0].EnsureVisible();
		}

		/// <summary>
		/// Collapses everything but keeps the root open.
		/// </summary>
		private void treeMenuCollapseClicked(object sender, System.EventArgs e)
		{
			treeView1.CollapseAll();
			treeView1.Nodes[0].Expand();
		}

		private void treeMenuRefreshClicked(object sender, System.EventArgs e)
		{
			RefreshDatabaseTree();
		}

		/// <summary>
		/// Reloads from the tree file and opens the root; node changes not yet saved are lost.
		/// </summary>
		public void RefreshDatabaseTree()
        {
			PopulateLocationTreeFromXML();
			treeView1.Nodes[0].Expand();
		}

		/// <summary>
		/// After confirmation, adds location folders that are missing from the tree, then reloads
		/// so they appear.
		/// </summary>
		private void treeMenuRestoreClicked(object sender, System.EventArgs e)
		{
			string confirmString = WordFiles.Words.GetText((int)textIndex.RestoreTreeWarning) + "\n\n" + WordFiles.Words.GetText((int)textIndex.SelectOKToContinue);

			if (MessageBox.Show(confirmString, WordFiles.Words.GetText((int)textIndex.RestoreDatabaseTree), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
            {
				RestoreTreeFromDatabasePath();

				RefreshDatabaseTree();
			}
		}

		/// <summary>
		/// Shows the archive age and path, then on OK archives and reloads the tree.
		/// </summary>
		private void treeMenuArchiveClicked(object sender, System.EventArgs e)
        {
			string message = WordFiles.Words.GetTextPrompt((int)textIndex.ArchiveFilesOlderThan) + "\n\n";
			message += ConfigurationStore.Configuration.GetInstance().GetArchiveAgeDays().ToString();
			message += " ";
			message += WordFiles.Words.GetText((int)textIndex.Days);
			message += "\n\n";

			message += WordFiles.Words.GetTextPrompt((int)textIndex.ArchiveFilePath);
			message += "\n\n";
			message += ConfigurationStore.Configuration.GetInstance().GetArchivePath();
			message += "\n\n";
			message += WordFiles.Words.GetText((int)textIndex.SelectOKToContinue);

			// The tree is reloaded after archiving.
			if (MessageBox.Show(message, WordFiles.Words.GetText((int)textIndex.ArchiveData), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
			{
				ArchiveData();

				RefreshDatabaseTree();
			}
		}

		/// <summary>
		/// After confirmation, deletes locations without data and reloads.
		/// </summary>
		private void treeMenuRemoveEmptyLocationsClicked(object sender, System.EventArgs e)
		{
			string message = WordFiles.Words.GetTextPrompt((int)textIndex.RemoveEmptyLocations);
			message += "\n\n";
			message += WordFiles.Words.GetText((int)textIndex.SelectOKToContinue);

			if (MessageBox.Show(message, WordFiles.Words.GetText((int)textIndex.RemoveEmptyLocations), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
			{
				RemoveEmptyLocations();

				RefreshDatabaseTree();
			}
		}


		/// <summary>
		/// Report for this database.
		/// </summary>
		private void treeMenuDatabaseReportClicked(object sender, System.EventArgs e)
		{
			parentForm.DisplayDatabaseReport(databasePath);
		}

		/// <summary>
		/// Incremental searches are not exact-match; the flag is set on each call because
		/// treeSearch is shared with the exact-match lookups.
		/// </summary>
		public void DoSearchUp(string searchText)
		{
			treeSearch.searchTextExactMatch = false;
			treeSearch.SearchTreeViewUp(treeView1, searchText);
		}

		public void DoSearchDown(string searchText)
		{
			treeSearch.searchTextExactMatch = false;
			treeSearch.SearchTreeViewDown(treeView1, searchText);
		}

		/// <summary>
		/// Looks for a location node with this name in any tree view, including a merge target's.
		/// When nothing is found, or selectSite is false, the previous selection and scroll
		/// position are put back; the return value tells whether a location matched.
		/// </summary>
		public bool SearchTreeForSite(TreeView treeView, string siteName, bool selectSite)
		{
			bool foundSite = false;

			TreeNode selectedNode = treeView.SelectedNode;
			// Selection and top node are saved because the search moves them.
			TreeNode topNode = treeView.TopNode;

			// A local search object keeps this lookup from changing the shared treeSearch state.
			TreeViewSearch treeSearch = new TreeViewSearch();

			bool searchDone;
			string selectedString = "";
			searchDone = treeSearch.SearchTreeView(treeView, siteName);
			if (searchDone == true)
            {
				selectedString = GetNodeTagType(treeView.SelectedNode);
            }

			while( searchDone && selectedString != tagSiteString)
			{
				searchDone = treeSearch.SearchTreeViewFindNext(treeView);
				if (searchDone == true)
				{
					selectedString = GetNodeTagType(treeView.SelectedNode);
				}
			}

			foundSite = false;
			if (selectedString == tagSiteString)
				foundSite = true;

			// With selectSite true and a match, the found location stays selected so the caller
			// can read it.
			if(!foundSite || !selectSite)
            {
				treeView.SelectedNode = selectedNode;
				treeView.TopNode = topNode;
			}

			return foundSite;
		}

		/// <summary>
		/// Finds or creates in the target tree the chain of parents above node and returns the
		/// target counterpart of its direct parent. Example: a location under group "G" gives
		/// parentCnt 2, the root is skipped and "G" is found or created under the target root and
		/// returned.
		/// </summary>
		private void MergeNodeParents(TreeNode node, ref TreeNode newTreeNode)
		{
			int parentCnt = 0;
			TreeNode parent = node;
			string nodeType = GetNodeTagType(node);

			// parentCnt counts ancestors up to the root, e.g. 3 for a file in a location inside a
			// group.
			while(parent.Parent != null)
			{
				parent = parent.Parent;
				parentCnt++;
			}

			TreeNode newParent;
			// Requires mergeToTabPage to be set.
			newParent = mergeToTabPage.treeView1.Nodes[0];

			// Each pass walks down one level, starting from the ancestor just below the root.
			for(int i = 0; i < parentCnt; i++)
			{
				parent = node;
				// Climbs parentCnt - i steps from node to reach the ancestor for this pass.
				for(int j = parentCnt-i; j > 0; j--)
				{
					parent = parent.Parent;
				}
				string parentNodeType;
				parentNodeType = GetNodeTagType(parent);
				bool found = false;
				// The root is matched by the target's own root, so it is skipped.
				if (parentNodeType != tagRootString)
				{
					for (int j = 0; j < newParent.Nodes.Count && found == false; j++)
					{
						// A target child matches on both text and tag.
						if (newParent.Nodes[j].Text == parent.Text &&
							newParent.Nodes[j].Tag == parent.Tag)
						{
							found = true;
							newParent = newParent.Nodes[j];
						}
					}
					// Missing levels are created with the same text and tag.
					if(!found)
					{
						TreeNode newNode;
						newNode = new TreeNode(parent.Text);
						newNode.Tag = parent.Tag;
						newParent.Nodes.Add(newNode);
						newParent = newNode;
					}
				}
			}

			newTreeNode = newParent;
		}

		/// <summary>
		/// Copies the selected node and what it holds into the target tab, then saves the target
		/// tree and tells the parent form which database changed.
		/// </summary>
		private void MergeNode(TreeNode node)
		{
			TreeNode newTreeNode = new TreeNode();
			// The parent chain is built first; file merges do not use it and place themselves
			// through CreateDatabaseTreeSite.
			MergeNodeParents(node, ref newTreeNode);

			string nodeType;
			nodeType = GetNodeTagType(node);
			switch(nodeType)
			{
				case tagRootString:
					MergeRootNode(node, newTreeNode);
					break;
				case tagGroupString:
				case tagSubGroupString:
					MergeGroupNode(node, newTreeNode);
					break;
				case tagSiteString:
					MergeSiteNode(node, newTreeNode);
					break;
				case tagFileString:
					MergeFileNode(node);
					break;
				default:
					break;
			}

			// Saving and notifying happen once, after the whole subtree is merged.
			if (mergeToTabPage != null)
			{
				mergeToTabPage.SaveDatabaseTree();
				parentForm.DatabaseUpdated(mergeToDatabaseTabPath);
			}
		}

		/// <summary>
		/// Merges each top-level group, subgroup and location of the root into the target root.
		/// </summary>
		private void MergeRootNode(TreeNode groupNode, TreeNode newGroupNodeParent)
		{
			string nodeType;
			nodeType = GetNodeTagType(groupNode);

			TreeNode newNode = null;

			if (nodeType==tagRootString)
			{
				newNode = newGroupNodeParent;
				for(int i = 0; i  < groupNode.Nodes.Count; i++)
				{
					nodeType = GetNodeTagType(groupNode.Nodes[i]);
					switch (nodeType)
					{
						case tagGroupString:
						case tagSubGroupString:
							MergeGroupNode(groupNode.Nodes[i], newNode);
							break;
						case tagSiteString:
							MergeSiteNode(groupNode.Nodes[i], newNode);
							break;
					}
				}
			}
		}

		/// <summary>
		/// Finds or creates the matching group under the target parent, then merges its subgroups
		/// and locations into it recursively.
		/// </summary>
		private void MergeGroupNode(TreeNode groupNode, TreeNode newGroupNodeParent)
		{
			string nodeType;
			nodeType = GetNodeTagType(groupNode);

			TreeNode newNode = null;

			if (nodeType==tagGroupString || nodeType==tagSubGroupString)
			{
				bool found = false;
				// If several target children match, the last one found is used.
				for (int i = 0; i < newGroupNodeParent.Nodes.Count; i++)
				{
					if (newGroupNodeParent.Nodes[i].Tag == groupNode.Tag &&  newGroupNodeParent.Nodes[i].Text == groupNode.Text)
					{
						found = true;
						newNode = newGroupNodeParent.Nodes[i];
					}
				}

				if (!found)
				{
					newNode = new TreeNode(groupNode.Text);
					newNode.Tag = groupNode.Tag;
					newGroupNodeParent.Nodes.Add(newNode);
				}

				// Children of other kinds are not merged at this level.
				for (int i = 0; i < groupNode.Nodes.Count; i++)
				{
					nodeType = GetNodeTagType(groupNode.Nodes[i]);
					switch (nodeType)
					{
						case tagSubGroupString:
							MergeGroupNode(groupNode.Nodes[i], newNode);
							break;
						case tagSiteString:
							MergeSiteNode(groupNode.Nodes[i], newNode);
							break;
					}
				}
			}
		}

		/// <summary>
		/// Places the location in the target tree, makes sure its folder exists in both databases,
		/// copies its configuration and four parameter files, then merges its direct file nodes.
		/// </summary>
		private void MergeSiteNode(TreeNode siteNode, TreeNode newSubGroupNodeParent)
		{
			bool found = false;
			TreeNode newSite = null;
			string nodeType;

			nodeType = GetNodeTagType(siteNode);
			if (nodeType==tagSiteString)
			{
				// First looks among the target parent's children by text and tag.
				for (int i = 0; i < newSubGroupNodeParent.Nodes.Count; i++)
				{
					if (newSubGroupNodeParent.Nodes[i].Tag == siteNode.Tag && 
						newSubGroupNodeParent.Nodes[i].Text == siteNode.Text)
					{
						found = true;
						newSite = newSubGroupNodeParent.Nodes[i];
					}
				}

				if (!found)
				{
					// Otherwise a location of that name elsewhere in the target tree is used where
					// it is, rather than creating a second one.
					if (SearchTreeForSite(newSubGroupNodeParent.TreeView, siteNode.Text, true))
					{
						found = true;
						newSite = newSubGroupNodeParent.TreeView.SelectedNode;
					}
					else
					{
						// Only when the target has no such location is a new node created under
						// the parent.
						newSite = new TreeNode(siteNode.Text);
						newSite.Tag = siteNode.Tag;
						newSubGroupNodeParent.Nodes.Add(newSite);
						found = true;
					}
				}

				if (found)
				{
					string mergeToLoggerFolder;
					string siteNodeLoggerFolder;

					// CreateLoggerFolder returns the folder path through its out parameter; the
					// copies run only when both folders are ready.
					if(GCRDatabase.CreateLoggerFolder(mergeToDatabaseTabPath, siteNode.Text, out mergeToLoggerFolder) > 0 &&
						GCRDatabase.CreateLoggerFolder(databasePath, siteNode.Text, out siteNodeLoggerFolder) > 0)
                    {
						// The configuration copy passes false, while the four parameter files
						// below are copied with overwrite set.
						LocationConfiguration.CopyConfigurationFile(siteNodeLoggerFolder, mergeToLoggerFolder, false);
						string sourceFile = siteNodeLoggerFolder + @"\" + siteNode.Text;
						string destinationFile = mergeToLoggerFolder + @"\" + siteNode.Text;
						LocationConfiguration.CopyFile(sourceFile+".prl", destinationFile + ".prl", true);
						LocationConfiguration.CopyFile(sourceFile+".prt", destinationFile + ".prt", true);
						LocationConfiguration.CopyFile(sourceFile+".prc", destinationFile + ".prc", true);
						LocationConfiguration.CopyFile(sourceFile+".pra", destinationFile + ".pra", true);			 
					}

					// merge the site files
					for (int i = 0; i < siteNode.Nodes.Count; i++)
					{
						// Only direct file children are merged; files inside location subfolders
						// are not.
						if (GetNodeTagType(siteNode.Nodes[i]) == tagFileString)
						{
							MergeFileNode(siteNode.Nodes[i]);
						}
					}
				}
			}
		}

		/// <summary>
		/// Copies one data file into the target location folder. User files are copied as they are;
		/// data files must parse, are rewritten in the target, may be exported, and then have their
		/// four companion files copied.
		/// </summary>
		private void MergeFileNode(TreeNode fileNode)
		{
			if (GetNodeTagType(fileNode) == tagFileString)
			{
				string fileName = databasePath;
				fileName += @"\";
				if (fileNode.Parent != null)
				{
					fileName += fileNode.Parent.Text;
					fileName += @"\";
				}

				fileName += GetFileNodeFilename(fileNode);

				string newFileName;

				// The target location folder is created if needed and its path returned.
				if (GCRDatabase.CreateLoggerFolder(mergeToDatabaseTabPath, fileNode.Parent.Text, out newFileName) > 0)
				{
					// ".usr" files are copied byte for byte after the target location node is
					// ensured.
					if(fileName.EndsWith(".usr"))
                    {
						if (mergeToTabPage != null)
						{
							mergeToTabPage.CreateDatabaseTreeSite(fileNode.Parent.Text);
						}

						newFileName += @"\";
						newFileName += GetFileNodeFilename(fileNode);
						LocationConfiguration.CopyFile(fileName, newFileName, true);
					}
					else
                    {
						// check the file can be read before adding it
						gcrDataFileInfo[] fileData;

						// A file that GetGCRDataFileData cannot read is skipped entirely.
						if (GCRDatabase.GetGCRDataFileData(fileName, out fileData))
						{
							if (mergeToTabPage != null)
							{
								mergeToTabPage.CreateDatabaseTreeSite(fileNode.Parent.Text);
							}

							newFileName += @"\";
							newFileName += GetFileNodeFilename(fileNode);

							// One recording is written with the single-recording writer, more with
							// the multiple-recording one.
							if (fileData.Length == 1)
							{
								GCRDatabase.CreateGCRXMLDataFile(newFileName, fileData[0]);
							}
							else
							{
								GCRDatabase.CreateGCRXMLMutlipleRecordingDataFile(newFileName, fileData);
							}

							// Export on import happens only when the target is the Database1 path
							// and that database has createExportDataOnImport set.
							if (mergeToDatabaseTabPath == ConfigurationStore.Configuration.GetInstance().GetConfiguration().Database1.databasePath &&
								ConfigurationStore.Configuration.GetInstance().GetConfiguration().Database1.createExportDataOnImport)
							{
								ExportMergedDataFile(databasePath, newFileName, fileNode.Parent.Text);
							}


							// Each pass swaps the previous extension for the next in both paths,
							// so "X.xml" becomes "X.prp", then "X.prc", "X.pra" and "X.prt", and
							// each is copied with overwrite set.
							string oldExt = ".xml";
							string ext = "";
							for (int i = 0; i < 4; i++)
							{
								switch (i)
								{
									case 0:
										ext = ".prp";
										break;
									case 1:
										ext = ".prc";
										break;
									case 2:
										ext = ".pra";
										break;
									case 3:
										ext = ".prt";
										break;
									default:
										break;
								}

								newFileName = newFileName.Replace(oldExt, ext);
								fileName = fileName.Replace(oldExt, ext);
								LocationConfiguration.CopyFile(fileName, newFileName, true);
								oldExt = ext;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes export files for one data file into Database1's configured export folders. It
		/// makes sure the location's configuration exists there, applies any configured override of
		/// export types and file names, builds the data for the export period with leading padding
		/// when needed, writes the enabled Lmars, CSV and Wesnet files, and finally runs the
		/// multiple-file export.
		/// </summary>
		public void ExportMergedDataFile(string sourceDatabasePath, string mergeFileName, string loggerIdentity)
		{
			string eportDatabase;
			// Work continues only when CreateLoggerFolder returns 2 for the location folder in
			// Database1.
			if (GCRDatabase.CreateLoggerFolder(ConfigurationStore.Configuration.GetInstance().GetConfiguration().Database1.databasePath, loggerIdentity, out eportDatabase) == 2)
			{
				LocationConfigurationStore.LocationConfiguration exportLocationConfiguration = new LocationConfigurationStore.LocationConfiguration(loggerIdentity, eportDatabase);

				// If the export copy of the location configuration cannot be loaded, the source
				// database's configuration is loaded and saved into the export folder.
				if (!exportLocationConfiguration.LoadLocationConfiguration())
				{
					string sourceDatabase;
					if (GCRDatabase.CreateLoggerFolder(sourceDatabasePath, loggerIdentity, out sourceDatabase) == 2)
					{
						LocationConfigurationStore.LocationConfiguration loggingLocationConfiguration = new LocationConfigurationStore.LocationConfiguration(loggerIdentity, sourceDatabase);
						loggingLocationConfiguration.LoadLocationConfiguration();
						loggingLocationConfiguration.SaveLocationConfiguration(eportDatabase);
					}
				}

				gcrDataFileInfo[] fileInfo;
				// The first recording's file number picks the configuration slot used for every
				// setting below.
				if (GCRDatabase.GetGCRDataFileDataInfo(mergeFileName, out fileInfo))
				{
					cyviRel.Configurations.DataPeriodSelection dataPeriod = ConfigurationStore.Configuration.GetInstance().GetDataExportFilePeriod();

					NorveTorData dataGraph = null;
					// calibId is passed by ref to CreateDataForTimePeriod and later to the Wesnet
					// writer.
					int calibId = fileInfo[0].hardwareChannel;
					int fileNumber = fileInfo[0].fileNumber;

					exportdata.ExportData exportData = new exportdata.ExportData();

					// With the override on, the export flags are replaced unless the filename mode
					// is useDatabase, and the file names are set by filename mode.
					if (ConfigurationStore.Configuration.GetInstance().GetConfiguration().Export.ExportTypeAndFilenameOverride.OverrideEnable == true)
                    {
						if (ConfigurationStore.Configuration.GetInstance().GetConfiguration().Export.ExportTypeAndFilenameOverride.FilenameMode != ConfigurationStore.Configuration.ExportFilenameModes.useDatabase)
						{
							exportLocationConfiguration.Wesnet[fileNumber].ExportData = ConfigurationStore.Configuration.GetInstance().GetConfiguration().Export.ExportTypeAndFilenameOverride.WesnetExport;
							exportLocationConfiguration.Lmars[fileNumber].ExportData = ConfigurationStore.Configuration.GetInstance().GetConfiguration().Export.ExportTypeAndFilenameOverride.LmarsExport;
							exportLocationConfiguration.Csv[fileNumber].ExportData = ConfigurationStore.Configuration.GetInstance().GetConfiguration().Export.ExportTypeAndFilenameOverride.CsvExport;
							exportLocationConfiguration.CsvMultipleFiles[fileNumber].ExportData = ConfigurationStore.Configuration.GetInstance().GetConfiguration().Export.ExportTypeAndFilenameOverride.CsvMultipleFilesExport;
						}

						switch (ConfigurationStore.Configuration.GetInstance().GetConfiguration().Export.ExportTypeAndFilenameOverride.FilenameMode)
                        {
							case ConfigurationStore.Configuration.ExportFilenameModes.UseLocationName:
								exportLocationConfiguration.Wesnet[fileNumber].ExportFileFilename = loggerIdentity;
								exportLocationConfiguration.Lmars[fileNumber].ExportFileFilename = loggerIdentity;
								exportLocationConfiguration.Csv[fileNumber].ExportFileFilename = loggerIdentity;
								exportLocationConfiguration.CsvMultipleFiles[fileNumber].ExportFileFilename = loggerIdentity;
								break;
							// Serial mode names every export after the logger serial of the first
							// recording.
							case ConfigurationStore.Configuration.ExportFilenameModes.SerialNumberFileNumber:
								exportLocationConfiguration.Wesnet[fileNumber].ExportFileFilename = fileInfo[0].loggerSerial;
								exportLocationConfiguration.Lmars[fileNumber].ExportFileFilename = fileInfo[0].loggerSerial;
								exportLocationConfiguration.Csv[fileNumber].ExportFileFilename = fileInfo[0].loggerSerial;
								exportLocationConfiguration.CsvMultipleFiles[fileNumber].ExportFileFilename = fileInfo[0].loggerSerial;
								break;
							// These two modes give "<location>_<fileNumber + 1>", e.g. "Main_1"
							// for file number 0; the multiple-file CSV name is left as it is.
							case ConfigurationStore.Configuration.ExportFilenameModes.LocationNameFileNumber:
							case ConfigurationStore.Configuration.ExportFilenameModes.UseLocationName_Serial:
								exportLocationConfiguration.Wesnet[fileNumber].ExportFileFilename = loggerIdentity;
								exportLocationConfiguration.Wesnet[fileNumber].ExportFileFilename += "_";
								exportLocationConfiguration.Wesnet[fileNumber].ExportFileFilename += (fileNumber + 1).ToString();
								exportLocationConfiguration.Lmars[fileNumber].ExportFileFilename = loggerIdentity;
								exportLocationConfiguration.Lmars[fileNumber].ExportFileFilename += "_";
								exportLocationConfiguration.Lmars[fileNumber].ExportFileFilename += (fileNumber + 1).ToString();
								exportLocationConfiguration.Csv[fileNumber].ExportFileFilename = loggerIdentity;
								exportLocationConfiguration.Csv[fileNumber].ExportFileFilename += "_";
								exportLocationConfiguration.Csv[fileNumber].ExportFileFilename += (fileNumber + 1).ToString();
								break;
							case ConfigurationStore.Configuration.ExportFilenameModes.useDatabase:
								break;
							default:
								break;
						}

						// With the suffix option the channel type letter is appended, so a
						// pressure channel gives "Main_1P".
						if (ConfigurationStore.Configuration.GetInstance().GetConfiguration().Export.ExportTypeAndFilenameOverride.FilenameMode == ConfigurationStore.Configuration.ExportFilenameModes.LocationNameFileNumber || ConfigurationStore.Configuration.GetInstance().GetConfiguration().Export.ExportTypeAndFilenameOverride.FilenameMode == ConfigurationStore.Configuration.ExportFilenameModes.UseLocationName_Serial)
						{
							if (ConfigurationStore.Configuration.GetInstance().GetConfiguration().Export.ExportTypeAndFilenameOverride.UseFilenameSuffix == true)
                            {
								// The suffix records the channel type: F for a digital (flow)
								// channel, P for pressure, M for 4-20 mA. Unknown types keep F.
								string filenameEnd = "F";
								switch (fileInfo[0].hardwareChannelType)
								{
									case valbeLia.HardwareChannelType.Digital:
										filenameEnd = "F";
										break;
									case valbeLia.HardwareChannelType.Pressure:
										filenameEnd = "P";
										break;
									case valbeLia.HardwareChannelType.mA420:
										filenameEnd = "M";
										break;
								}

								if (ConfigurationStore.Configuration.GetInstance().GetConfiguration().Export.ExportTypeAndFilenameOverride.FilenameMode == ConfigurationStore.Configuration.ExportFilenameModes.LocationNameFileNumber || ConfigurationStore.Configuration.GetInstance().GetConfiguration().Export.ExportTypeAndFilenameOverride.FilenameMode == ConfigurationStore.Configuration.ExportFilenameModes.UseLocationName_Serial)
								{
									exportLocationConfiguration.Wesnet[fileNumber].ExportFileFilename += filenameEnd;
									exportLocationConfiguration.Lmars[fileNumber].ExportFileFilename += filenameEnd;
									exportLocationConfiguration.Csv[fileNumber].ExportFileFilename += filenameEnd;
								}
							}
                        }
                    }

					// Nothing is written unless at least one of the three formats is enabled and
					// has a file name.
					bool exportFile = false;
					if (exportLocationConfiguration.Lmars[fileNumber].ExportData == true &&
						exportLocationConfiguration.Lmars[fileNumber].ExportFileFilename.Length > 0)
					{
						exportFile = true;
					}

					if (exportLocationConfiguration.Csv[fileNumber].ExportData == true &&
						exportLocationConfiguration.Csv[fileNumber].ExportFileFilename.Length > 0)
					{
						exportFile = true;
					}

					if (exportLocationConfiguration.Wesnet[fileNumber].ExportData == true &&
						exportLocationConfiguration.Wesnet[fileNumber].ExportFileFilename.Length > 0)
					{
						exportFile = true;
					}

					if (exportFile == true)
					{
						bool eventsLogger = false;
						// A recording with data and a sample rate below 1 marks the logger as
						// event based, which is loaded whole and then cut to the period.
						for (int i = 0; i < fileInfo.Count(); i++)
                        {
							if (fileInfo[i].dataLength > 0)
                            {
								if (fileInfo[i].sampleRate < 1)
									eventsLogger = true;
							}
                        }

						if (eventsLogger == true)
						{
							// The last entry loaded from the file is used.
							List<GraphDataLoader.NorveTorDataEx> norveTorList = graphDataLoader.GraphDataLoader.LoadGCRDataFile("", mergeFileName, ConfigurationStore.Configuration.GetInstance().GetConfiguration().Database1.databasePath, loggerIdentity);
							if (norveTorList.Count > 0)
							{
								dataGraph = norveTorList.Last().graphdata;
								dataGraph = graphDataLoader.GraphDataLoader.CreateDataForTimePeriodFromNorveTorData(dataGraph, dataPeriod);
							}
						}
						else
						{
							// Regular loggers build period data from Database1 for this location
							// and file number.
							dataGraph = graphDataLoader.GraphDataLoader.CreateDataForTimePeriod(dataPeriod, ConfigurationStore.Configuration.GetInstance().GetConfiguration().Database1.databasePath, loggerIdentity, fileNumber, ref calibId, (valbeLia.LoggingModes)fileInfo[0].loggingMode, fileInfo[0].unitSensorCode);
						}	

						if (dataGraph != null)
						{
							long dataStartTime = dataGraph.graphData.dataInfo.startTimeUTCTicks;
							long timePeriodStart = dataGraph.graphData.dataInfo.startTimeUTCTicks;
							long exportRecordStart = 0;
							// Only the two start-date modes pad the start; other modes export from
							// the data's own start time.
							switch (dataPeriod.DataSelectionMode)
							{
								case ConfigurationStore.Configuration.DataSelectionMethod.startDateToEndDate:
									timePeriodStart = timeConvert.TimeCoversions.DateToTicks(dataPeriod.StartDateDay, dataPeriod.StartDateMonth, dataPeriod.StartDateYear);

									if (dataGraph.graphData.dataInfo.startTimeUTCTicks > timePeriodStart)
									{
										// When data begins after the period start, the gap in
										// whole samples is prepended. Example: period start at
										// midnight, data at 02:07, 15-minute samples gives 127 /
										// 15 = 8 records, and the start time moves back 2 hours to
										// 00:07.
										exportRecordStart = dataGraph.graphData.dataInfo.startTimeUTCTicks - timePeriodStart;
										exportRecordStart /= dataGraph.graphData.dataInfo.sampleTimeTicks;
									}
									dataStartTime -= exportRecordStart * dataGraph.graphData.dataInfo.sampleTimeTicks;
									break;
								case ConfigurationStore.Configuration.DataSelectionMethod.startDateTimeToEndDateTime:
									timePeriodStart = timeConvert.TimeCoversions.TimeDateToTicks(dataPeriod.StartDateSecond, dataPeriod.StartDateMinute, dataPeriod.StartDateHour, dataPeriod.StartDateDay, dataPeriod.StartDateMonth, dataPeriod.StartDateYear);
									if (dataGraph.graphData.dataInfo.startTimeUTCTicks > timePeriodStart)
									{
										exportRecordStart = dataGraph.graphData.dataInfo.startTimeUTCTicks - timePeriodStart;
										exportRecordStart /= dataGraph.graphData.dataInfo.sampleTimeTicks;
									}
									dataStartTime -= exportRecordStart * dataGraph.graphData.dataInfo.sampleTimeTicks;
									break;
							}

							// Arrays hold the padding followed by the data; padding entries are 0
							// with flag 1.
							float[] data = new float[dataGraph.graphData.dataInfo.length + exportRecordStart];
							ushort[] flag = new ushort[dataGraph.graphData.dataInfo.length + exportRecordStart];

							for (int i = 0; i < data.Length; i++)
							{
								data[i] = 0;
								flag[i] = 1;
								if (i >= exportRecordStart)
								{
									NorveTorData.graphDataValue graphdatavalue;
									graphdatavalue = dataGraph.GetGraphDataValue(i - exportRecordStart);
									data[i] = graphdatavalue.yValue;
									flag[i] = graphdatavalue.dataFlag;
								}
							}

							if (exportLocationConfiguration.Lmars[fileNumber].ExportData == true && exportLocationConfiguration.Lmars[fileNumber].ExportFileFilename.Length > 0)
							{
								// Each format's folder is created before its file is written.
								System.IO.Directory.CreateDirectory(ConfigurationStore.Configuration.GetInstance().GetConfiguration().Export.LmarsExportPath);
								string lmarsFileName = ConfigurationStore.Configuration.GetInstance().GetConfiguration().Export.LmarsExportPath + "\\" + exportLocationConfiguration.Lmars[fileNumber].ExportFileFilename;
								exportData.ExportAsciiLmarsData(lmarsFileName, data, flag, dataStartTime, 0, data.Length, dataGraph.graphData.dataInfo.sampleTimeTicks);
							}

							if (exportLocationConfiguration.Csv[fileNumber].ExportData == true && exportLocationConfiguration.Csv[fileNumber].ExportFileFilename.Length > 0)
							{
								System.IO.Directory.CreateDirectory(ConfigurationStore.Configuration.GetInstance().GetConfiguration().Export.CsvExportPath);
								string csvFileName = ConfigurationStore.Configuration.GetInstance().GetConfiguration().Export.CsvExportPath + "\\" + exportLocationConfiguration.Csv[fileNumber].ExportFileFilename;
								exportData.ExportCSVData(csvFileName, data, flag, dataStartTime, 0, data.Length, dataGraph.graphData.dataInfo.sampleTimeTicks);
							}

							if (exportLocationConfiguration.Wesnet[fileNumber].ExportData == true && exportLocationConfiguration.Wesnet[fileNumber].ExportFileFilename.Length > 0)
							{
								System.IO.Directory.CreateDirectory(ConfigurationStore.Configuration.GetInstance().GetConfiguration().Export.WesnetExportPath);
								string wesnetFileName = ConfigurationStore.Configuration.GetInstance().GetConfiguration().Export.WesnetExportPath + "\\" + exportLocationConfiguration.Wesnet[fileNumber].ExportFileFilename;
								exportData.ExportWesnetData(wesnetFileName, data, dataStartTime, 0, data.Length, dataGraph.graphData.dataInfo.sampleTimeTicks, dataGraph.graphData.dataCalibration.sensorTypeCode, calibId);
							}
						}
					}

					// The multiple-file export runs whenever the file info was read, whether or
					// not the single files above were written.
					exportdata.ExportMultipleFiles exportMultipleFileData = new exportdata.ExportMultipleFiles();
					exportMultipleFileData.ExportDataUsingDatabasePeriodSettingsMultipleFiles(ref exportLocationConfiguration, fileNumber, mergeFileName, loggerIdentity);
				}
			}
		}

		/// <summary>
		/// Export counterpart of MergeNode: walks the selected subtree and exports each data file
		/// it holds.
		/// </summary>
		private void ExportNode(TreeNode node)
        {
			string nodeType = GetNodeTagType(node);
			switch(nodeType)
			{
				case tagRootString:
					ExportRootNode(node);
					break;
				case tagGroupString:
				case tagSubGroupString:
					ExportGroupNode(node);
					break;
				case tagSiteString:
					ExportSiteNode(node);
					break;
				case tagFileString:
					ExportFileNode(node);
					break;
				default:
					break;
			}
        }

		/// <summary>
		/// Exports each top-level group, subgroup and location.
		/// </summary>
		private void ExportRootNode(TreeNode groupNode)
		{
			string nodeType;
			nodeType = GetNodeTagType(groupNode);

			if (nodeType==tagRootString)
			{
				for(int i = 0; i  < groupNode.Nodes.Count; i++)
				{
					nodeType = GetNodeTagType(groupNode.Nodes[i]);
					switch (nodeType)
					{
						case tagGroupString:
						case tagSubGroupString:
							ExportGroupNode(groupNode.Nodes[i]);
							break;
						case tagSiteString:
							ExportSiteNode(groupNode.Nodes[i]);
							break;
					}
				}
			}
		}

		/// <summary>
		/// Recurses into subgroups and locations.
		/// </summary>
		private void ExportGroupNode(TreeNode groupNode)
		{
			string nodeType;
			nodeType = GetNodeTagType(groupNode);

			if (nodeType==tagGroupString || nodeType==tagSubGroupString)
			{
				for (int i = 0; i < groupNode.Nodes.Count; i++)
				{
					nodeType = GetNodeTagType(groupNode.Nodes[i]);
					switch (nodeType)
					{
						case tagSubGroupString:
							ExportGroupNode(groupNode.Nodes[i]);
							break;
						case tagSiteString:
							ExportSiteNode(groupNode.Nodes[i]);
							break;
					}
				}
			}
		}

		/// <summary>
		/// Exports the direct file nodes of a location.
		/// </summary>
		private void ExportSiteNode(TreeNode siteNode)
		{
			string nodeType;

			nodeType = GetNodeTagType(siteNode);
			if (nodeType==tagSiteString)
			{
				for (int i = 0; i < siteNode.Nodes.Count; i++)
				{
					if (GetNodeTagType(siteNode.Nodes[i]) == tagFileString)
					{
						ExportFileNode(siteNode.Nodes[i]);
					}
				}
			}
		}

		/// <summary>
		/// Exports one file if GetGCRDataFileData can read it, using this database as the source
		/// and the parent node text as the location.
		/// </summary>
		private void ExportFileNode(TreeNode fileNode)
		{
			if (GetNodeTagType(fileNode) == tagFileString)
			{
				string fileName = databasePath;
				fileName += @"\";
				if (fileNode.Parent != null)
				{
					fileName += fileNode.Parent.Text;
					fileName += @"\";
				}

				fileName += GetFileNodeFilename(fileNode);

				gcrDataFileInfo[] fileData;
				if (GCRDatabase.GetGCRDataFileData(fileName, out fileData))
				{
					ExportMergedDataFile(databasePath, fileName, fileNode.Parent.Text);
				}
			}
		}

		/// <summary>
		/// Adds missing location folders to the tree file.
		/// </summary>
		private void RestoreTreeFromDatabasePath()
        {
			ProcessAllLocation(processAllLocationMode.RestoreTree);
        }

		/// <summary>
		/// Moves old data files of every location into the archive folder, then copies the tree
		/// file there twice: once under its own name and once with the current date in front.
		/// </summary>
		private void ArchiveData()
        {
			string archivePath = ConfigurationStore.Configuration.GetInstance().GetArchivePath();

			try
			{
				// Nothing happens when the archive path is empty or the same string as the
				// database path.
				if (archivePath != databasePath && archivePath.Length > 0)
				{
					ProcessAllLocation(processAllLocationMode.ArchiveData);

					string currentFolder;
					currentFolder = databasePath;
					currentFolder += @"\";
					currentFolder += treeFileName;

					string destFolder;
					destFolder = archivePath;
					destFolder += @"\";
					destFolder += treeFileName;

					string archiveBackupFolder;
					archiveBackupFolder = archivePath;

					// The dated copy's name is the year, month and day as four, two and two digits
					// followed by the tree file name.
					DateTime dt = DateTime.Now;
					Directory.CreateDirectory(archivePath);

					System.IO.File.Copy(currentFolder, destFolder, true);

					// Errors anywhere in the archive step are shown in a message box.
					archiveBackupFolder += @"\";
					archiveBackupFolder += dt.Year.ToString("D4");
					archiveBackupFolder += dt.Month.ToString("D2");
					archiveBackupFolder += dt.Day.ToString("D2");
					archiveBackupFolder += treeFileName;
					System.IO.File.Copy(currentFolder, archiveBackupFolder, true);
				}
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message, "Archive Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Runs the chosen action for every immediate subfolder of the database except three named
		/// folders, using the folder's last path segment as the location name.
		/// </summary>
		private void ProcessAllLocation(processAllLocationMode mode)
        {
			String[] directories = Directory.GetDirectories(databasePath, "*");

			foreach(string directory in directories)
            {
				// Split on both slash kinds so the last segment is the folder name either way.
				string[] dirName = directory.Split('\\', '/');

				if(dirName.Length > 0)
                {
					string locationName = dirName[dirName.Length - 1];
					if (!locationName.Equals("CyviRel_FTPUpload") && !locationName.Equals("_SYBEVANLogs") && !locationName.Equals("_Archive"))
					{
						switch (mode)
						{
							case processAllLocationMode.RestoreTree:
								RestoreLocationNode(locationName);
								break;
							case processAllLocationMode.ArchiveData:
								ArchiveLocationData(directory, locationName);
								break;
							default:
								break;
						}
					}
				}
            }
        }

		/// <summary>
		/// Adds the location through GCRDatabase when the tree has no location node with that name,
		/// leaving the selection as it was.
		/// </summary>
		private void RestoreLocationNode(string locationName)
        {
			if(!SearchTreeForSite(this.treeView1, locationName, false))
            {
				GCRDatabase.AddNewLocationToDatabaseTree(locationName, databasePath);
			}
		}

		/// <summary>
		/// Moves each data file of a location, with its companion files, into
		/// archive\&lt;location&gt; when all its recordings ended more than the configured number
		/// of days ago.
		/// </summary>
		private void ArchiveLocationData(string folder, string locationName)
        {
			DirectoryInfo locationDirectoryInfo = new DirectoryInfo(folder);

			if (locationDirectoryInfo.Exists)
			{
				FileInfo[] fileInfo = locationDirectoryInfo.GetFiles("*.xml");

				if (fileInfo.Length > 0)
				{
					foreach (FileInfo locationFileInfo in fileInfo)
					{
						gcrDataFileNameInfo sybevanDataFileNameInfo = new gcrDataFileNameInfo();
						// Files whose name GetDataFileInfoFromFilename cannot parse stay where
						// they are.
						if (GCRDatabase.GetDataFileInfoFromFilename(locationFileInfo.Name, locationName, databasePath, out sybevanDataFileNameInfo))
						{
							gcrDataFileInfo[] sybevanDataFileInfoList;
							if (GCRDatabase.GetGCRDataFileDataInfo(locationFileInfo.FullName, out sybevanDataFileInfoList))
							{
								double dataEndTimeTicks;
								double dataEndTimeDateTicksLast = 0;
								foreach (gcrDataFileInfo sybevanDataFileInfo in sybevanDataFileInfoList)
								{
									// Each recording ends at its start plus length × loggingRate ×
									// tickSecond; e.g. 96 samples at loggingRate 900 add 86 400 ×
									// tickSecond. The latest end wins.
									dataEndTimeTicks = timeConvert.TimeCoversions.TimeArraySMHDMYToTicks(sybevanDataFileInfo.dataStartTime);
									dataEndTimeTicks += ((double)sybevanDataFileInfo.dataLength) * ((double)sybevanDataFileInfo.loggingRate) * timeConvert.TimeCoversions.tickSecond;
									if (dataEndTimeTicks > dataEndTimeDateTicksLast)
									{
										dataEndTimeDateTicksLast = dataEndTimeTicks;
									}
								}

								string archiveFolder = ConfigurationStore.Configuration.GetInstance().GetArchivePath();
								long archiveDelayDays = (long)ConfigurationStore.Configuration.GetInstance().GetArchiveAgeDays();
								DateTime currentTime = DateTime.Now;
								// Cut-off is now, as a UTC file time, minus days × 86 400 ×
								// tickSecond; files ending before it are moved.
								double currentTimePeriodTicks = currentTime.ToFileTimeUtc() - (archiveDelayDays * 86400L * timeConvert.TimeCoversions.tickSecond);

								if (dataEndTimeDateTicksLast < currentTimePeriodTicks)
								{
									// could move file
									try
									{
										// Trailing backslashes are trimmed so the location folder
										// joins with a single separator.
										string pathName = archiveFolder.TrimEnd(new char[] { '\\' });
										pathName += @"\";
										pathName += locationName;
										System.IO.Directory.CreateDirectory(pathName);

										pathName += @"\";
										pathName += locationFileInfo.Name;
										System.IO.File.Move(locationFileInfo.FullName, pathName);

										string fullFileName = locationFileInfo.FullName;

										// Companion files follow the same extension chain as in
										// MergeFileNode, and each is moved only if it exists.
										string oldExt = ".xml";
										string ext = "";
										for (int i = 0; i < 4; i++)
										{
											switch (i)
											{
												case 0:
													ext = ".prp";
													break;
												case 1:
													ext = ".prc";
													break;
												case 2:
													ext = ".pra";
													break;
												case 3:
													ext = ".prt";
													break;
												default:
													break;
											}

											pathName = pathName.Replace(oldExt, ext);
											fullFileName = fullFileName.Replace(oldExt, ext);
											// Any move error is ignored and the next file is
											// tried.
											if (System.IO.File.Exists(fullFileName))
											{
												System.IO.File.Move(fullFileName, pathName);
											}
											
											oldExt = ext;
										}
									}
									catch (Exception)
									{
									}
								}
							}
						}
					}
				}
			}
        }

		/// <summary>
		/// Reads location ids from the tree file, and for each location with no data finds its
		/// node, deletes the folder and removes the node; when anything was removed the tree is
		/// saved and reloaded.
		/// </summary>
		private void RemoveEmptyLocations()
        {
			bool treeChanged = false;

			// Ids come from the file, while nodes are removed from the tree view.
			string filename = databasePath + @"\" + treeFileName;
			XmlTextReader textReader = new XmlTextReader(filename);
			textReader.XmlResolver = null;

			XmlReaderSettings settings = new XmlReaderSettings();
			XmlReader reader = XmlReader.Create(textReader, settings);

			try
			{
				while (reader.Read())
				{
					if (reader.IsStartElement() && reader.Name == "Site")
					{
						string readerElementId = reader.GetAttribute("id");
						readerElementId = readerElementId.Trim();

						// CheckSiteHasData decides which locations count as empty.
						if (readerElementId.Length > 0 && CheckSiteHasData(readerElementId) == false)
						{
							bool ret;
							bool foundSite = false;
							TreeNode site = null;
							TreeNode selectedSite = null;
							// Exact-match search; non-location matches are skipped with FindNext.
							ret = treeSearch.SearchTreeViewExactMatch(treeView1, readerElementId);
							while (ret && !foundSite)
							{
								selectedSite = treeView1.SelectedNode;
								if (selectedSite != null)
								{
									string selectedString = GetNodeTagType(selectedSite);

									if (selectedString != tagSiteString)
									{
										ret = treeSearch.SearchTreeViewFindNext(treeView1);
									}
									else
									{
										foundSite = true;
										site = selectedSite;
									}
								}
							}

							if (foundSite)
							{
								if (site != null)
                                {
									// The node is removed only after its folder is deleted.
									if (GCRDatabase.DeleteLoggerFolder(databasePath, site.Text))
									{
										site.Remove();
										treeChanged = true;
									}
								}
							}
						}
					}
				}
				textReader.Close();
			}
			catch (Exception)
			{
			}

			// Save writes the trimmed tree and the reload then reads it back; an exception during
			// the scan still lets the removals made so far be saved.
			if(treeChanged)
            {
				SaveDatabaseTree();
				RefreshDatabaseTree();
			}
		}

		/// <summary>
		/// Reports whether the location folder holds data. In byFile mode a .xml or .usr file
		/// counts when GCRDatabase gives it a non-empty display name, the same test the tree uses
		/// to list a file.
		/// </summary>
		public bool CheckSiteHasData(string siteName)
        {
			bool retVal = false;

			DirectoryInfo locationDirectoryInfo = new DirectoryInfo(databasePath + @"\" + siteName);
			if (locationDirectoryInfo.Exists)
			{
				FileInfo[] fileInfo = locationDirectoryInfo.GetFiles();
				if (fileInfo.Length > 0)
				{
					foreach (FileInfo newFileInfo in fileInfo)
					{
						// only want data .xml and user .usr files
						string dataExtension = newFileInfo.Extension.ToLower();

						if (ConfigurationStore.Configuration.GetInstance().GetGraphFileSelectionMode() == ConfigurationStore.Configuration.DataSelectionMethod.byFile)
                        {
							if (dataExtension == ".xml")
							{
								string filenameString = GCRDatabase.CreateFileTreeDisplayNameFileMode(newFileInfo.Name, siteName, databasePath);
								if (filenameString.Length > 0)
								{
									retVal = true;
								}
							}

							if (dataExtension == ".usr")
							{
								string filenameString = GCRDatabase.CreateFileTreeDisplayNameFileMode(newFileInfo.Name, siteName, databasePath);
								if (filenameString.Length > 0)
								{
									retVal = true;
								}
							}
						}
					}
				}
			}

			return retVal;
		}
	}
}
