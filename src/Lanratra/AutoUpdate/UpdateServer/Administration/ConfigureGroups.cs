/*
 * Opens a group editor for the update server: the constructor loads every group with its clients
 * from the administration service and fills the tree with all groups except "default". Selecting a
 * node builds a fresh GroupInformationPage from the cached list `_groupListInformation`. The
 * buttons create, rename and delete groups on the server, and saving a page goes through
 * Page_OnUpdateGroupHandler. Every server change is followed by a fresh GetAllGroupsWithClients,
 * so the cached list matches the server before the tree is touched. This matters because tree
 * edits can raise AfterSelect, which reads that list.
 */
using System;
using System.Windows.Forms;
using Lanratra.AutoUpdate.Base.Serializable;
using Properties = SolneDor.UpdateServerAdministration.Properties;
using Lanratra.AutoUpdate.UpdateServer.Administration.ServiceClient;
using SolneDor.Base;
using SolneDor.TextResources;
using System.Linq;
using System.Resources;
using Lanratra.AutoUpdate.Base.ServiceContracts;
using SolneDor.UpdateServer.Extenstions;
using SolneDor.UpdateServer;
using SolneDor.UpdateServerAdministration;
using GroupInformation = SolneDor.UpdateServer.Group;
using GroupListInformation = SolneDor.UpdateServer.Groups;

namespace Lanratra.AutoUpdate.UpdateServer.Administration
{
    public partial class ConfigureGroups : Form
    {
        /// <summary>
        /// Resolves to the Properties.Resources table of AdminGui's namespace and assembly.
        /// GetString on it returns null for a missing key.
        /// </summary>
        private static string ResourceName = string.Concat(typeof(AdminGui).Namespace, ".Properties.Resources");
        private static ResourceManager Resources = new ResourceManager(ResourceName, typeof(AdminGui).Assembly);

        #region ------------------- Variables -------------------

        /// <summary>
        /// Receives constructor and service failures that are caught here instead of being shown to
        /// the user.
        /// </summary>
        private readonly ILogger _log = LoggerFactory.GetLogger(typeof(ConfigureGroups));
        /// <summary>
        /// The page currently shown in panel1. It stays null until the first AfterSelect finds its
        /// group, and it is replaced on every later selection.
        /// </summary>
        private GroupInformationPage _page;

        /// <summary>
        /// Starts empty so the tree and the selection code still have a list to walk if loading
        /// fails in the constructor.
        /// </summary>
        private GroupListInformation _groupListInformation = new GroupListInformation();

        /// <summary>
        /// Passed unchanged to each GroupInformationPage this form builds.
        /// </summary>
        private readonly bool _isOnSsiVersion;

        /// <summary>
        /// Assigned only in the constructor's try block; if that block fails before the assignment,
        /// the field stays null.
        /// </summary>
        private IUpdateServerAdministrationContract _updateServerAdministrationContractClient;
        #endregion // Variables

        #region ------------------- Constructors -------------------
        public ConfigureGroups(ServerConfiguration configuration, bool isOnSsiVersion, string selectedGroup)
        {
            // Must run first, because the lines after it use GroupTreeView and icons.
            InitializeComponent();

            _isOnSsiVersion = isOnSsiVersion;

            // A failure here is only logged, so the form still opens with an empty tree.
            try
            {
                _updateServerAdministrationContractClient =
                    new UpdateServerAdministrationClient(configuration.Port);

                _groupListInformation = _updateServerAdministrationContractClient.GetAllGroupsWithClients();

                // Filling the tree can select a node, which raises AfterSelect, so
                // `_groupListInformation` has to be loaded before this call.
                GroupTreeView.UpdateTreeViewAnimation(() => { InitializeGroupTreeViewNodes(selectedGroup); });
            }
            catch (Exception e)
            {
                _log.Error(nameof(ConfigureGroups), $"Exception in constructor! {e}");
            }

            // The order of these four Add calls sets the image indices: 0 client, 1 error, 2
            // folded, 3 unfolded. The group nodes created in this form use index 2.
            icons.Images.Add(Properties.Resources.client_16);
            icons.Images.Add(Properties.Resources.error_16);
            icons.Images.Add(Properties.Resources.folded_16);
            icons.Images.Add(Properties.Resources.unfolded_16);
        }

        /// <summary>
        /// Removes the caption from the window style
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                var cp = base.CreateParams;
                // -0xC00001 is the two's-complement form of ~0xC00000, so the AND clears only
                // those two style bits and keeps the rest. The window's title is then shown
                // through LabelPageCaption on Load.
                cp.Style &= (-0xC00001); // ~WS_CAPTION
                return cp;
            }
        }
        #endregion //Constructors

        #region ------------------- TreeView -------------------
        /// <summary>
        /// Initializes TreeView with all available groups
        /// </summary>
        private void InitializeGroupTreeViewNodes(string selectedGroup)
        {
            //create new nodes for all groups - not for group 'default'
            foreach (GroupInformation tempGroupInformation in _groupListInformation.GroupList)
            {
                // "default" holds the clients that belong to no other group. It gets no node of
                // its own; its clients appear unchecked on every group's page.
                if (!tempGroupInformation.GroupName.Equals("default"))
                {
                    GroupTreeView.Nodes.Add(new TreeNode(tempGroupInformation.GroupName, 2, 2));
                }
            }

            //sort the nodes alphabetically
            GroupTreeView.Sort();
            //set selected Node from config
            foreach (TreeNode node in GroupTreeView.Nodes)
            {
                // A null or unknown selectedGroup matches no node, so the fallback below picks the
                // first node after sorting.
                if (node.Text.Equals(selectedGroup))
                {
                    // Setting SelectedNode raises AfterSelect, which builds the page for this
                    // group.
                    GroupTreeView.SelectedNode = node;
                    break;
                }
            }

            //no selected node found, use the first one
            if (GroupTreeView.Nodes.Count > 0 && GroupTreeView.SelectedNode == null)
            {
                // With an empty tree, nothing is selected and panel1 stays empty.
                GroupTreeView.SelectedNode = GroupTreeView.Nodes[0];
            }
        }

        /// <summary>
        /// Add replacement node for the just created group
        /// </summary>
        /// <param name="displayedText">name of the new group</param>
        /// <returns>the index of the new node - just added at the end</returns>
        private int AddNodeToTreeView(string displayedText)
        {
            // The returned index lets RenameGroupButton_Click select the node it has just added.
            return GroupTreeView.Nodes.Add(new TreeNode(displayedText, 2, 2));
        }

        #endregion //TreeView

        #region ------------------- Button Clicks -------------------
        /// <summary>
        /// Handles click to the add group button
        /// </summary>
        private void NewGroupButton_Click(object sender, EventArgs e)
        {
            AddGroupDialog dialog = new AddGroupDialog();
            dialog.StartPosition = FormStartPosition.CenterParent;
            dialog.ShowDialog(this);
            // Ok is checked instead of the ShowDialog result, so closing the dialog in any other
            // way does nothing.
            if (dialog.Ok)
            {
                if (!string.IsNullOrEmpty(dialog.GroupName))
                {
                    // The duplicate check asks the server, not the tree, so a name like "default",
                    // which has no node, is also rejected if the server reports it.
                    if (_updateServerAdministrationContractClient.GroupExists(dialog.GroupName))
                    {
                        MessageBox.Show(this, Resources.GetString("STR_GROUP_EXISTS"), Resource1.Common_Caption_Info);
                    }
                    else
                    {
                        // Only the name is set; every other setting keeps the default of a new
                        // GroupInformation until the page is saved.
                        GroupInformation tempGroupInformation = new GroupInformation();
                        tempGroupInformation.GroupName = dialog.GroupName;

                        _updateServerAdministrationContractClient.AddOrUpdateGroup(tempGroupInformation);

                        // Reloaded before the node is added, so selecting the new node later finds
                        // the group in the list. The new node is not selected here.
                        _groupListInformation = _updateServerAdministrationContractClient.GetAllGroupsWithClients();
                        GroupTreeView.UpdateTreeViewAnimation(() => { AddNodeToTreeView(dialog.GroupName); });
                    }
                }
                else
                {
                    // An empty name only warns; nothing is sent to the server.
                    MessageBox.Show(this, Resources.GetString("STR_GROUPNAME_NECESSARY"), Resource1.Common_Caption_Warn);
                }
            }
        }

        /// <summary>
        /// Deletes the selected Group from list and TreeView
        /// </summary>
        private void DeleteGroupButton_Click(object sender, EventArgs e)
        {
            if (GroupTreeView.SelectedNode != null)
            {
                string selectedGroupName = GroupTreeView.SelectedNode.Text;

                // The group name fills the resource's format placeholder. A missing resource
                // throws here, before the server is called, and that throw is outside the try
                // below.
                if (MessageBox.Show(this,
                        string.Format(Resources.GetString("STR_DELETE_GROUP_QUESTION") ?? throw new InvalidOperationException("STR_DELETE_GROUP_QUESTION not found!"), selectedGroupName),
                        Resource1.Common_Caption_Question, MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    try
                    {
                        // If the server call throws, the catch only logs, and both the tree and
                        // the list stay unchanged.
                        _updateServerAdministrationContractClient.DeleteGroup(selectedGroupName);
                        // Reloaded first: removing the node can select another one, whose page is
                        // built from this list.
                        _groupListInformation = _updateServerAdministrationContractClient.GetAllGroupsWithClients();
                        GroupTreeView.UpdateTreeViewAnimation(() => { GroupTreeView.Nodes.Remove(GroupTreeView.SelectedNode); });
                        

                        // The name check keeps a page that AfterSelect has already built for a
                        // newly selected group; only a page still showing the deleted group is
                        // taken off the panel.
                        if (_page != null && _page.ActiveGroupName.Equals(selectedGroupName))
                        {
                            panel1.Controls.Remove(_page);
                        }
                    }
                    catch (Exception ex)
                    {
                        _log.Error(nameof(DeleteGroupButton_Click), $"Exception occurred! {ex}");
                    }
                }
            }
        }

        private void QuitButton_Click(object sender, EventArgs e)
        {
            // Closing asks first only when the visible page reports unsaved changes; answering No
            // keeps the form open.
            if (_page != null && _page.Modified)
            {
                if (MessageBox.Show(this, Resources.GetString("STR_CLOSE_QUESTION"),
                        Resource1.Common_Caption_Question, MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) == DialogResult.No)
                    return;
            }
            Close();
        }
        #endregion //Button Clicks

        #region ------------------- TreeView Selections -------------------

        /// <summary>
        /// Get all Information for selected Group and display it on Page( get information from GroupInformation - List)
        /// </summary>
        private void TreeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Fetch group information of new selection
            GroupInformation group = _groupListInformation.GroupList.FirstOrDefault(selectedGroup => selectedGroup.GroupName.Equals(e.Node.Text));
            // A node whose group is missing from the list leaves the current page in place.
            if (group == null)
            {
                return;
            }

            //create new GroupInformationPage for the selected group; the one it replaces is
            //removed from the panel below and not used again
            _page?.Dispose();
            // The page receives the whole group list, not only the selected group.
            _page = new GroupInformationPage(_groupListInformation.GroupList, _isOnSsiVersion);
            _page.groupNameLabel.Text = group.GroupName;
            //set the contents of the page
            panel1.Controls.Clear();
            // Fill makes the page take all of panel1 once its Parent is set below.
            _page.Dock = DockStyle.Fill;

            //set page date and time values from selected groups
            SetPageGroupsDateTime(group);

            // QuitButton_Click reads this flag to decide whether to ask before closing.
            _page.Modified = false;

            _page.ActiveGroupName = e.Node.Text;

            _page.clientListBox.Sorted = true;
            _page.clientListBox.BeginUpdate();
            //mark all IPs of group as checked
            AddClientIPAdresseToPageListBox(e.Node.Text, true);
            _page.clientListBox.EndUpdate();

            _page.clientListBox.Sorted = false;
            _page.clientListBox.BeginUpdate();
            //mark all IPs of group 'default' as unchecked
            AddClientIPAdresseToPageListBox("default", false);
            _page.clientListBox.EndUpdate();

            _page.restartCheckBox.Checked = group.Restart;
            // NumericUpDown.Value throws ArgumentOutOfRangeException for a value outside its
            // Minimum and Maximum, and nothing here catches it.
            _page.numericUpDownDelay.Value = group.UpdateAndPatchDelayMinutes;
            _page.cbNoDistributionToGroup.Checked = group.NoDownload;
            _page.cbTriggerPatchAndUpdateManually.Checked = group.NoUpdateOrPatch;

            _page.Visible = true;

            // Setting Parent adds the page to panel1, whose controls were cleared above, so only
            // this page is shown.
            _page.Parent = panel1;

            // The handlers are attached to each new page. CancelButton_Click detaches them from
            // the page that is current when Cancel is clicked.
            _page.CancelButton.Click += CancelButton_Click;
            _page.UpdateGroupHandler += Page_OnUpdateGroupHandler;
        }

        /// <summary>
        /// Set inputfields of selected group
        /// </summary>
        private void SetPageGroupsDateTime(GroupInformation group)
        {
            try
            {
                // DateTimePicker.Value throws ArgumentOutOfRangeException for dates outside
                // MinDate and MaxDate; DateTime.MinValue is one such date.
                _page.groupUpdateDate.Value = group.UpdateTime;
                _page.groupUpdateTime.Value = group.UpdateTime;

                _page.groupPatchDate.Value = group.PatchTime;
                _page.groupPatchTime.Value = group.PatchTime;

                _page.groupDownloadDate.Value = group.DownloadTime;
                _page.groupDownloadTime.Value = group.DownloadTime;
            }
            catch (ArgumentOutOfRangeException)
            {
                // One bad value resets all six pickers to now, including the ones already set from
                // the group.
                _page.groupUpdateDate.Value = DateTime.Now;
                _page.groupUpdateTime.Value = DateTime.Now;
                _page.groupPatchDate.Value = DateTime.Now;
                _page.groupPatchTime.Value = DateTime.Now;
                _page.groupDownloadDate.Value = DateTime.Now;
                _page.groupDownloadTime.Value = DateTime.Now;
            }
        }

        /// <summary>
        /// Add all ip-adresses of given group to the listbox
        /// </summary>
        /// <param name="groupName">the selected group of ip</param>
        /// <param name="isChecked">if checked or not</param>
        private void AddClientIPAdresseToPageListBox(string groupName, bool isChecked)
        {
            // The break below means only the first group with this name is used, even if the list
            // has duplicates.
            foreach (GroupInformation group in _groupListInformation.GroupList.Where(group => group.GroupName.Equals(groupName)))
            {
                //group is default
                if (groupName == "default")
                {
                    // This sorts the cached list in place by ordinal IP string, so the order stays
                    // for later selections.
                    group.ClientInformations.Sort(
                        (x, y) => string.Compare(x.IPAdress, y.IPAdress, StringComparison.Ordinal));
                }

                foreach (ClientInformation clientInformation in group.ClientInformations)
                {
                    // Clients with a blank address are left out of the page.
                    if (!string.IsNullOrWhiteSpace(clientInformation.IPAdress))
                    {
                        // The second argument sets the item's check state: checked for the
                        // selected group, unchecked for "default".
                        _page.clientListBox.Items.Add(clientInformation.IPAdress, isChecked);
                    }
                }
                break;
            }
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            _page.CancelButton.Click -= CancelButton_Click;
            _page.UpdateGroupHandler -= Page_OnUpdateGroupHandler;
            // Clearing the selection means that selecting any node again, including the same one,
            // raises AfterSelect and rebuilds the page from the stored data.
            GroupTreeView.SelectedNode = null;
        }

        /// <summary>
        /// Update list of groups after change of groups
        /// </summary>
        private void Page_OnUpdateGroupHandler(GroupInformation updatedGroup)
        {
            // Update the group list
            try
            {
                // A failure while saving or reloading is only logged, and the tree is left
                // unchanged.
                _updateServerAdministrationContractClient.AddOrUpdateGroup(updatedGroup);
                _groupListInformation = _updateServerAdministrationContractClient.GetAllGroupsWithClients();

                // find the old treenode to move/replace
                TreeNode updatedTreeNode = new TreeNode();
                // The node is found by the saved group's name. If none matches, updatedTreeNode
                // stays the blank node created above.
                foreach (object element in GroupTreeView.Nodes)
                {
                    if (element is TreeNode treeNodeItem && treeNodeItem.Text == updatedGroup.GroupName)
                    {
                        updatedTreeNode = treeNodeItem;
                        break;
                    }
                }
                // Moving the node to the end and selecting it raises AfterSelect, so the page is
                // rebuilt from the list just reloaded.
                GroupTreeView.UpdateTreeViewAnimation(() =>
                {
                    // remove it and add it to the end of the list
                    GroupTreeView.Nodes.Remove(updatedTreeNode);
                    GroupTreeView.Nodes.Add(updatedTreeNode);

                    // Also select the new new group to show that the change remains!
                    GroupTreeView.SelectedNode = updatedTreeNode;
                });
            }
            catch (Exception ex)
            {
                _log.Error(nameof(Page_OnUpdateGroupHandler), $"Exception occurred! {ex}");
            }
        }
        #endregion //TreeView Selections

        #region ------------------- TreeView Modifications -------------------


        /// <summary>
        /// Renames the selected group on the server, then replaces its node with a node carrying
        /// the new name.
        /// </summary>
        private void RenameGroupButton_Click(object sender, EventArgs e)
        {
            if (GroupTreeView.SelectedNode != null)
            {
                string selectedGroupName = GroupTreeView.SelectedNode.Text;

                // Show dialog to enter new Name
                RenameGroupDialog dialog = new RenameGroupDialog(selectedGroupName);
                dialog.StartPosition = FormStartPosition.CenterParent;
                // As with a new group, only the dialog's Ok flag counts, and an empty name only
                // warns.
                dialog.ShowDialog(this);
                if (dialog.Ok)
                {
                    if (!string.IsNullOrEmpty(dialog.NewName))
                    {
                        // Checking the new name against the server stops a rename onto any group
                        // that already exists.
                        if (_updateServerAdministrationContractClient.GroupExists(dialog.NewName))
                        {
                            MessageBox.Show(this, Resources.GetString("STR_GROUP_EXISTS"), Resource1.Common_Caption_Info);
                        }
                        else
                        {
                            // Update groupname in database
                            _updateServerAdministrationContractClient.RenameGroup(selectedGroupName, dialog.NewName);
                            // Reloaded before the tree changes, because selecting the new node
                            // builds its page from this list.
                            _groupListInformation = _updateServerAdministrationContractClient.GetAllGroupsWithClients();

                            // Update treeview
                            GroupTreeView.UpdateTreeViewAnimation(() =>
                            {
                                // Delete old treeviewnode & add new one
                                GroupTreeView.Nodes.Remove(GroupTreeView.SelectedNode);
                                // The old node is already removed, so the returned index points at
                                // the new node.
                                int changedNode = AddNodeToTreeView(dialog.NewName);
                                GroupTreeView.SelectedNode = GroupTreeView.Nodes[changedNode];
                            });

                            // Takes the page off the panel only if it still shows the old name.
                            if (_page != null && _page.ActiveGroupName.Equals(selectedGroupName))
                            {
                                panel1.Controls.Remove(_page);
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show(this, Resources.GetString("STR_GROUPNAME_NECESSARY"), Resource1.Common_Caption_Warn);
                    }
                }
            }
        }
        #endregion //TreeView Modifications

        #region ------------------- Form -------------------

        /// <summary>
        ///Set form title in label
        /// </summary>
        private void ConfigureGroups_Load(object sender, EventArgs e)
        {
            // The form's title comes from the resources. The caption bar is removed in
            // CreateParams, so the title is copied into this label.
            LabelPageCaption.Text = this.Text;
        }
        #endregion
    }
}
