/*
 * A dialog that lists the update server's groups in a tree, lets the user add, rename and delete
 * them, and edits the selected group's settings on a page in the right-hand panel. The constructor
 * fetches all groups with their clients through a GUI client bound to the configured port and
 * builds a tree node for every group except "default". Selecting a node builds a fresh
 * GroupInformationPage from the cached _groups snapshot. Every server change made here (add,
 * rename, delete, saving the page) is followed by a re-fetch of _groups, so the next selection
 * shows current server data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Reflection;
using System.Linq;
using System.Windows.Forms;
using SolneDor.TextResources;
using SolneDor.UpdateServer;
using SolneDor.UpdateServer.Extenstions;

namespace SolneDor.UpdateServerAdministration
{
  public class ConfigureGroups : Form
  {
    #region Fields

    private GroupInformationPage _page;
    private readonly bool _isOnSsiVersion;
    /// <summary>
    /// Messages looked up by key through Resources come from AdminGui's namespace and assembly, not
    /// this form's; GetString returns null for a missing key.
    /// </summary>
    private static string ResourceName = typeof(AdminGui).Namespace + ".Properties.Resources";
    private static ResourceManager Resources = new ResourceManager(ResourceName, typeof(AdminGui).Assembly);
    /// <summary>
    /// Cached snapshot of the server's groups, replaced as a whole after each server call; the
    /// instance it starts with remains if the first fetch throws.
    /// </summary>
    private Groups _groups = new Groups();
    private ISolneDorUpdateServerGui _updateServerGUIClient;

    private System.ComponentModel.IContainer components;
    private TreeView GroupTreeView;
    private Label GroupLabel;
    private GroupBox groupBox1;
    private Panel panel1;
    private SplitContainer splitContainer1;
    private Button QuitButton;
    private ImageList icons;
    private Label LabelPageCaption;
    private Button DeleteGroupButton;
    private Button RenameGroupButton;
    private Button NewGroupButton;

    #endregion

    #region Constructor
    public ConfigureGroups(ServerConfiguration configuration, bool isOnSsiVersion, string selectedGroup)
    {
      // Must run first: the tree view, image list and panel used below are created here.
      InitializeComponent();
      _isOnSsiVersion = isOnSsiVersion;

      try
      {
        _updateServerGUIClient = new UpdateServerGUIClient(configuration.Port);
        _groups = _updateServerGUIClient.GetAllGroupsWithClients();
        GroupTreeView.UpdateTreeViewAnimation(() => InitializeGroupTreeViewNodes(selectedGroup));
      }
      catch (Exception ex)
      {
        // The tree stays empty; the failure is shown.
        MessageBox.Show(this, ex.Message, Resource1.Common_Caption_Error);
      }

      // Image indices follow add order: client 0, error 1, folded 2, unfolded 3; group nodes use
      // index 2 for both normal and selected images.
      icons.Images.Add(SolneDor.UpdateServerAdministration.Properties.Resources.client_16);
      icons.Images.Add(SolneDor.UpdateServerAdministration.Properties.Resources.error_16);
      icons.Images.Add(SolneDor.UpdateServerAdministration.Properties.Resources.folded_16);
      icons.Images.Add(SolneDor.UpdateServerAdministration.Properties.Resources.unfolded_16);
    }

    private void InitializeGroupTreeViewNodes(string selectedGroup)
    {
      foreach (Group existingGroup in _groups.GroupList)
      {
        // The "default" group gets no node; its clients instead appear unchecked on every group's
        // page.
        if (!existingGroup.GroupName.Equals("default"))
        {
          GroupTreeView.Nodes.Add(new TreeNode(existingGroup.GroupName, 2, 2));
        }
      }

      // Sorting happens before the selection search so that a renamed group is found at its new
      // position.
      GroupTreeView.Sort();

      // if a group got renamed its position in the list changed, too.
      // We want to keep the selection, therefore search it in nodes list
      foreach (TreeNode node in GroupTreeView.Nodes)
      {
        // A null selectedGroup matches no node, so the first node is selected below.
        if (node.Text.Equals(selectedGroup))
        {
          GroupTreeView.SelectedNode = node;
          break;
        }
      }

      // if no group is selected select the first group
      if (GroupTreeView.Nodes.Count > 0 && GroupTreeView.SelectedNode == null)
      {
        // Setting SelectedNode raises AfterSelect, which builds the page for that group.
        GroupTreeView.SelectedNode = GroupTreeView.Nodes[0];
      }
    }

    /// <summary>
    /// Returns the index of the new node in the Nodes collection, which callers use to select it.
    /// </summary>
    private int AddNodeToTreeView(string displayedText)
    {
      return GroupTreeView.Nodes.Add(new TreeNode(displayedText, 2, 2));
    }
    #endregion

    #region Button Clicks
    private void NewGroupButton_Click(object sender, EventArgs e)
    {
      AddGroupDialog dialog = new AddGroupDialog();
      dialog.StartPosition = FormStartPosition.CenterParent;
      dialog.ShowDialog(this);

      if (dialog.Ok)
      {
        if (!string.IsNullOrEmpty(dialog.GroupName))
        {
          // Duplicate names are checked on the server before anything is added; on a duplicate
          // nothing changes.
          if (_updateServerGUIClient.GroupExists(dialog.GroupName))
          {
            MessageBox.Show(this, Resources.GetString("STR_GROUP_EXISTS"), Resource1.Common_Caption_Info);
            return;
          }

          Group newGroup = new Group
          {
            GroupName = dialog.GroupName
          };

          _updateServerGUIClient.AddOrUpdateGroup(newGroup);

          _groups = _updateServerGUIClient.GetAllGroupsWithClients();
          // The new node is added but not selected, so the page currently shown stays in place.
          GroupTreeView.UpdateTreeViewAnimation(() => AddNodeToTreeView(dialog.GroupName));
        }
        else
          MessageBox.Show(this, Resources.GetString("STR_GROUPNAME_NECESSARY"), Resource1.Common_Caption_Warn);
      }
    }

    private void DeleteGroupButton_Click(object sender, EventArgs e)
    {
      if (GroupTreeView.SelectedNode != null)
      {
        string groupName = GroupTreeView.SelectedNode.Text;

        // The format string is resolved outside the try block, so a missing resource key throws
        // past the catch below; the group name fills the first placeholder.
        DialogResult result = MessageBox.Show(this, string.Format(Resources.GetString("STR_DELETE_GROUP_QUESTION") ??
                              throw new InvalidOperationException("STR_DELETE_GROUP_QUESTION not found!"), groupName), 
                              Resource1.Common_Caption_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        if (result == DialogResult.Yes)
        {
          try
          {
            _updateServerGUIClient.DeleteGroup(groupName);
            // Refreshed first: removing the selected node can move the selection and raise
            // AfterSelect, whose page is built from _groups.
            _groups = _updateServerGUIClient.GetAllGroupsWithClients();

            GroupTreeView.UpdateTreeViewAnimation(() => GroupTreeView.Nodes.Remove(GroupTreeView.SelectedNode));

            // If removing the node moved the selection, AfterSelect has already replaced _page
            // with another group's page, so this name check leaves that page in place.
            if (_page != null && _page.ActiveGroupName.Equals(groupName))
            {
              panel1.Controls.Remove(_page);
            }
          }
          catch (Exception ex)
          {
            MessageBox.Show(this, ex.Message, Resource1.Common_Caption_Error);
          }
        }
      }
    }

    private void QuitButton_Click(object sender, EventArgs e)
    {
      // Confirmation is asked only when the page reports unsaved changes; answering No keeps the
      // dialog open.
      if ((_page != null) && _page.Modified)
      {
        DialogResult result = MessageBox.Show(this, Resources.GetString("STR_CLOSE_QUESTION"),
          Resource1.Common_Caption_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        if (result == DialogResult.No)
          return;
      }

      Close();
    }

    #endregion

    #region Events
    private void TreeView1_AfterSelect(object sender, TreeViewEventArgs e)
    {
      // Matching is by node text against the cached snapshot; with no match the previous page
      // stays as it is.
      Group selectedGroup = _groups.GroupList.FirstOrDefault(group => group.GroupName.Equals(e.Node.Text));
      if (selectedGroup == null)
      {
        return;
      }
      // The page it replaces is removed from the panel below and not used again.
      _page?.Dispose();
      _page = new GroupInformationPage(selectedGroup, _groups.GroupList, _isOnSsiVersion)
      {
        groupNameLabel = { Text = selectedGroup.GroupName }
      };
      // Clearing drops the old page from the panel; the new page is attached at the end by setting
      // its Parent.
      panel1.Controls.Clear();
      _page.Dock = DockStyle.Fill;

      SetPageGroupsDateTime(selectedGroup);

      _page.Modified = false;
      _page.ActiveGroupName = e.Node.Text;
      // While Sorted is true the group's own clients are placed alphabetically; turning it off
      // afterwards keeps them there and appends the default group's clients below, unchecked, in
      // the order the cached list gives them.
      _page.clientListBox.Sorted = true;
      _page.clientListBox.BeginUpdate();
      AddClientIPAdresseToPageListBox(e.Node.Text, true);
      _page.clientListBox.EndUpdate();
      _page.clientListBox.Sorted = false;
      _page.clientListBox.BeginUpdate();
      AddClientIPAdresseToPageListBox("default", false);
      _page.clientListBox.EndUpdate();
      _page.restartCheckBox.Checked = selectedGroup.Restart;
      _page.numericUpDownDelay.Value = selectedGroup.UpdateAndPatchDelayMinutes;
      _page.cbNoDistributionToGroup.Checked = selectedGroup.NoDownload;
      _page.cbTriggerPatchAndUpdateManually.Checked = selectedGroup.NoUpdateOrPatch;
      _page.Visible = true;
      _page.Parent = panel1;
      _page.CancelButton.Click += CancelButton_Click;
      _page.UpdateGroupHandler += Page_OnUpdateGroupHandler;
    }

    /// <summary>
    /// DateTimePicker.Value throws ArgumentOutOfRangeException for dates outside its
    /// MinDate..MaxDate; a group whose UpdateTime is default(DateTime), year 1, fails at the first
    /// setter and all six pickers then show the current time.
    /// </summary>
    private void SetPageGroupsDateTime(Group group)
    {
      try
      {
        _page.groupUpdateDate.Value = group.UpdateTime;
        _page.groupUpdateTime.Value = group.UpdateTime;

        _page.groupPatchDate.Value = group.PatchTime;
        _page.groupPatchTime.Value = group.PatchTime;

        _page.groupDownloadDate.Value = group.DownloadTime;
        _page.groupDownloadTime.Value = group.DownloadTime;
      }
      catch (ArgumentOutOfRangeException)
      {
        _page.groupUpdateDate.Value = DateTime.Now;
        _page.groupUpdateTime.Value = DateTime.Now;

        _page.groupPatchDate.Value = DateTime.Now;
        _page.groupPatchTime.Value = DateTime.Now;

        _page.groupDownloadDate.Value = DateTime.Now;
        _page.groupDownloadTime.Value = DateTime.Now;
      }
    }

    private void AddClientIPAdresseToPageListBox(string groupName, bool isChecked)
    {
      // Only the first group with that name is used because of the break.
      foreach (Group group in _groups.GroupList.Where(group => group.GroupName.Equals(groupName)))
      {
        if (groupName == "default")
        {
          group.ClientInformations.Sort((x, y) => string.Compare(x.IPAdress, y.IPAdress, StringComparison.Ordinal));
        }
        foreach (ClientInformation clientInformation in group.ClientInformations)
        {
          // Clients without an address are left out of the list.
          if (!string.IsNullOrWhiteSpace(clientInformation.IPAdress))
          {
            _page.clientListBox.Items.Add(clientInformation.IPAdress, isChecked);
          }
        }
        break;
      }
    }

    private void CancelButton_Click(object sender, EventArgs e)
    {
      // Unhooks this page's handlers, then clears the selection so that clicking the same node
      // again raises AfterSelect and builds a fresh page.
      _page.CancelButton.Click -= CancelButton_Click;
      _page.UpdateGroupHandler -= Page_OnUpdateGroupHandler;
      GroupTreeView.SelectedNode = null;
    }

    private void Page_OnUpdateGroupHandler(Group updatedGroup)
    {
      try
      {
        _updateServerGUIClient.AddOrUpdateGroup(updatedGroup);
        // Re-fetched before the node is reselected so the rebuilt page reads the saved values.
        _groups = _updateServerGUIClient.GetAllGroupsWithClients();

        TreeNode updatedTreeNode = new TreeNode();
        // The node is found by the group's name; if none matches, the empty node created above is
        // used.
        foreach (TreeNode oldNode in GroupTreeView.Nodes)
        {
          if (oldNode != null && oldNode.Text == updatedGroup.GroupName)
          {
            updatedTreeNode = oldNode;
            break;
          }
        }

        GroupTreeView.UpdateTreeViewAnimation(() =>
        {
          // Removing and adding again moves the node to the end of the list; selecting it again
          // rebuilds the page from the refreshed snapshot.
          GroupTreeView.Nodes.Remove(updatedTreeNode);
          GroupTreeView.Nodes.Add(updatedTreeNode);
          GroupTreeView.SelectedNode = updatedTreeNode;
        });
      }
      catch (Exception ex)
      {
        MessageBox.Show(this, ex.Message, Resource1.Common_Caption_Error);
      }
    }

    private void RenameGroupButton_Click(object sender, EventArgs e)
    {
      if (GroupTreeView.SelectedNode != null)
      {
        string selectedGroupName = GroupTreeView.SelectedNode.Text;
        RenameGroupDialog dialog = new RenameGroupDialog(selectedGroupName);
        dialog.StartPosition = FormStartPosition.CenterParent;
        dialog.ShowDialog(this);

        if (dialog.Ok)
        {
          if (!string.IsNullOrEmpty(dialog.NewName))
          {
            if (_updateServerGUIClient.GroupExists(dialog.NewName))
            {
              MessageBox.Show(this, Resources.GetString("STR_GROUP_EXISTS"), Resource1.Common_Caption_Info);
              return;
            }

            // The server rename comes first, then the snapshot is refreshed, then the old node is
            // replaced by one carrying the new name.
            _updateServerGUIClient.RenameGroup(selectedGroupName, dialog.NewName);
            _groups = _updateServerGUIClient.GetAllGroupsWithClients();
            GroupTreeView.UpdateTreeViewAnimation(() =>
            {
              GroupTreeView.Nodes.Remove(GroupTreeView.SelectedNode);
              int i = AddNodeToTreeView(dialog.NewName);
              // Selecting the new node raises AfterSelect, which builds a page under the new name
              // from the refreshed snapshot.
              GroupTreeView.SelectedNode = GroupTreeView.Nodes[i];
            });

            if (_page != null && _page.ActiveGroupName.Equals(selectedGroupName))
            {
              panel1.Controls.Remove(_page);
            }
          }
          else
          {
            MessageBox.Show(this, Resources.GetString("STR_GROUPNAME_NECESSARY"), Resource1.Common_Caption_Warn);
          }
        }
      }
    }

    private void ConfigureGroups_Load(object sender, EventArgs e)
    {
      // The label shows the form's title because CreateParams removes the caption bar.
      LabelPageCaption.Text = Text;
    }
    #endregion

    protected override CreateParams CreateParams
    {
      get
      {
        CreateParams cp = base.CreateParams;
        // Clearing the WS_CAPTION bits removes the window's title bar while the sizable border
        // stays.
        cp.Style &= ~0xC00000; // CAPTION
        return cp;
      }
    }

    #region Designer
    /// <summary>
    /// components owns the image list, so the icons are disposed with the form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Wires AfterSelect, the button Click handlers and Load; layout, text and icon streams come
    /// from the form's resource file.
    /// </summary>
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigureGroups));
      GroupTreeView = new TreeView();
      icons = new ImageList(components);
      GroupLabel = new Label();
      groupBox1 = new GroupBox();
      panel1 = new Panel();
      splitContainer1 = new SplitContainer();
      DeleteGroupButton = new Button();
      RenameGroupButton = new Button();
      NewGroupButton = new Button();
      QuitButton = new Button();
      LabelPageCaption = new Label();
      groupBox1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)splitContainer1).BeginInit();
      splitContainer1.Panel1.SuspendLayout();
      splitContainer1.Panel2.SuspendLayout();
      splitContainer1.SuspendLayout();
      SuspendLayout();
      // 
      // GroupTreeView
      // 
      resources.ApplyResources(GroupTreeView, "GroupTreeView");
      GroupTreeView.BackColor = Color.FromArgb(75, 78, 85);
      GroupTreeView.ForeColor = Color.Silver;
      GroupTreeView.FullRowSelect = true;
      GroupTreeView.HideSelection = false;
      GroupTreeView.ImageList = icons;
      GroupTreeView.Name = "GroupTreeView";
      GroupTreeView.AfterSelect += TreeView1_AfterSelect;
      // 
      // icons
      // 
      icons.ColorDepth = ColorDepth.Depth16Bit;
      resources.ApplyResources(icons, "icons");
      icons.TransparentColor = Color.Transparent;
      // 
      // GroupLabel
      // 
      resources.ApplyResources(GroupLabel, "GroupLabel");
      GroupLabel.Name = "GroupLabel";
      // 
      // groupBox1
      // 
      resources.ApplyResources(groupBox1, "groupBox1");
      groupBox1.Controls.Add(panel1);
      groupBox1.ForeColor = Color.Silver;
      groupBox1.Name = "groupBox1";
      groupBox1.TabStop = false;
      // 
      // panel1
      // 
      resources.ApplyResources(panel1, "panel1");
      panel1.Name = "panel1";
      // 
      // splitContainer1
      // 
      resources.ApplyResources(splitContainer1, "splitContainer1");
      splitContainer1.Name = "splitContainer1";
      splitContainer1.Panel1.Controls.Add(DeleteGroupButton);
      splitContainer1.Panel1.Controls.Add(RenameGroupButton);
      splitContainer1.Panel1.Controls.Add(NewGroupButton);
      splitContainer1.Panel1.Controls.Add(GroupTreeView);
      splitContainer1.Panel1.Controls.Add(GroupLabel);
      splitContainer1.Panel2.Controls.Add(groupBox1);
      // 
      // DeleteGroupButton
      // 
      resources.ApplyResources(DeleteGroupButton, "DeleteGroupButton");
      DeleteGroupButton.Name = "DeleteGroupButton";
      DeleteGroupButton.UseVisualStyleBackColor = false;
      DeleteGroupButton.Click += DeleteGroupButton_Click;
      // 
      // RenameGroupButton
      // 
      resources.ApplyResources(RenameGroupButton, "RenameGroupButton");
      RenameGroupButton.Name = "RenameGroupButton";
      RenameGroupButton.UseVisualStyleBackColor = false;
      RenameGroupButton.Click += RenameGroupButton_Click;
      // 
      // NewGroupButton
      // 
      resources.ApplyResources(NewGroupButton, "NewGroupButton");
      NewGroupButton.Name = "NewGroupButton";
      NewGroupButton.UseVisualStyleBackColor = false;
      NewGroupButton.Click += NewGroupButton_Click;
      // 
      // QuitButton
      // 
      resources.ApplyResources(QuitButton, "QuitButton");
      QuitButton.Name = "QuitButton";
      QuitButton.UseVisualStyleBackColor = false;
      QuitButton.Click += QuitButton_Click;
      // 
      // LabelPageCaption
      // 
      resources.ApplyResources(LabelPageCaption, "LabelPageCaption");
      LabelPageCaption.Name = "LabelPageCaption";
      // 
      // ConfigureGroups
      // 
      resources.ApplyResources(this, "$this");
      AutoScaleMode = AutoScaleMode.Font;
      BackColor = Color.FromArgb(60, 64, 69);
      ControlBox = false;
      Controls.Add(LabelPageCaption);
      Controls.Add(QuitButton);
      Controls.Add(splitContainer1);
      ForeColor = Color.Silver;
      FormBorderStyle = FormBorderStyle.SizableToolWindow;
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "ConfigureGroups";
      ShowIcon = false;
      ShowInTaskbar = false;
      SizeGripStyle = SizeGripStyle.Show;
      Load += ConfigureGroups_Load;
      groupBox1.ResumeLayout(false);
      splitContainer1.Panel1.ResumeLayout(false);
      splitContainer1.Panel1.PerformLayout();
      splitContainer1.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)splitContainer1).EndInit();
      splitContainer1.ResumeLayout(false);
      ResumeLayout(false);
      PerformLayout();
    }
    #endregion
  }
}
