/*
 * Main administration window; it works on the update server only through an UpdateServerGUIClient
 * on the configured port. The constructor loads the saved settings and sets the UI culture before
 * building controls and texts, then fills the tree from the server's groups. Menu commands open
 * dialogs or call the server, then rebuild the tree or show a message. The download command starts
 * a 500 ms timer that polls the server's progress into the status bar until no download runs. Menu
 * item names double as resource keys, which ApplyTexts uses to re-text the menus after a language
 * change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using SolneDor.TextResources;
using SolneDor.UpdateServer;
using SolneDor.UpdateServer.Enums;

namespace SolneDor.UpdateServerAdministration
{
    /// <summary>
    /// The main window: the update server's groups with their clients and the commands of the
    /// administration.
    /// </summary>
    public class AdminGui : Form
    {
        private static ResourceManager Resources => Properties.Resources.ResourceManager;

        private readonly ServerConfiguration _configuration;
        private readonly ISolneDorUpdateServerGui _server;

        internal TreeView ServerTreeView;
        internal ToolStripStatusLabel StatusLabel;
        private System.Windows.Forms.Timer _downloadTimer;

        public AdminGui()
        {
            // Conf must be loaded before ApplyLanguage reads its Culture, and the culture must be
            // set before any resource text is fetched below.
            AdminGUISetting.Conf = AdminGUISetting.Load();
            ApplyLanguage();
            _configuration = ServerConfiguration.Load();
            _server = new UpdateServerGUIClient(_configuration.Port);
            InitializeComponent();
            ApplyTexts();
            RefreshTree();
        }

        #region Tree
        /// <summary>
        /// Shows every group with the folder of its worst client state, and under it each client
        /// with the icon and text of its state.
        /// </summary>
        internal void RefreshTree()
        {
            // The old nodes are cleared before the server is called, so a failing call leaves only
            // the groups added so far plus an error node.
            ServerTreeView.BeginUpdate();
            ServerTreeView.Nodes.Clear();
            try
            {
                var stateProvider = new ClientStateProvider();
                foreach (Group group in _server.GetAllGroupsWithClients().GroupList)
                {
                    int folder = ImagesProvider.GreenFolder;
                    var groupNode = new TreeNode(group.GroupName);
                    foreach (ClientInformation client in group.ClientInformations)
                    {
                        string status = stateProvider.Get(client, out int imageIndex);
                        groupNode.Nodes.Add(new TreeNode(client.IPAdress + " - " + status, imageIndex, imageIndex));
                        // Folder colour only escalates: any red client makes the folder red, and a
                        // yellow one turns only a green folder yellow. Clients that are yellow,
                        // red, yellow give a red folder.
                        if (imageIndex == ImagesProvider.RedBall)
                            folder = ImagesProvider.RedFolder;
                        else if (imageIndex == ImagesProvider.YellowBall && folder == ImagesProvider.GreenFolder)
                            folder = ImagesProvider.YellowFolder;
                    }
                    groupNode.ImageIndex = groupNode.SelectedImageIndex = folder;
                    ServerTreeView.Nodes.Add(groupNode);
                }
                ServerTreeView.ExpandAll();
            }
            catch (Exception e)
            {
                ServerTreeView.Nodes.Add(new TreeNode(e.Message, ImagesProvider.Error, ImagesProvider.Error));
            }
            // Runs after both the normal and the error path, so drawing resumes either way.
            ServerTreeView.EndUpdate();
        }

        /// <summary>
        /// The group of the selected node, or null.
        /// </summary>
        private string SelectedGroupName()
        {
            TreeNode node = ServerTreeView.SelectedNode;
            // A client node's text is its address and state, so its parent is used instead. A
            // group node has no parent and names itself.
            return node == null ? null : (node.Parent ?? node).Text;
        }
        #endregion

        #region Clients and groups
        private void ManageClients_Click(object sender, EventArgs e)
        {
            using (var dialog = new ManageClients(_server.GetAllGroupsWithClients(), _configuration))
                dialog.ShowDialog(this);
            RefreshTree();
        }

        private void ConfigureGroups_Click(object sender, EventArgs e)
        {
            using (var dialog = new ConfigureGroups(_configuration, _configuration.Oem == Oem.ZALDALIA, SelectedGroupName()))
                dialog.ShowDialog(this);
            RefreshTree();
        }

        private void ClearClientList_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(this, Resources.GetString("STR_CLEAR_CLIENT_LIST_QUESTION"), Resource1.Common_Caption_Question,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                ClearClientList();
        }

        internal void ClearClientList()
        {
            _server.ClearClientList();
            RefreshTree();
        }
        #endregion

        #region Patches and updates
        private void ManagePatches_Click(object sender, EventArgs e)
        {
            PatchInformation patches = _server.GetPatchInformation();
            using (var dialog = new ManagePatches(patches))
            {
                dialog.ShowDialog(this);
                // Deletion happens after the dialog closes and works on the patch information
                // fetched before it opened.
                DeletePatches(patches, dialog.PatchesToDelete);
            }
        }

        /// <summary>
        /// Deletes each named patch file (name.zip) and its MD5 entry and sends the patch
        /// information to the server.
        /// </summary>
        internal void DeletePatches(PatchInformation patches, List<string> names)
        {
            // An empty list returns before any file is touched or the server is called.
            if (names.Count == 0)
                return;
            foreach (string name in names)
                File.Delete(Path.Combine(patches.Path, name + ".zip"));
            // Entries have the form md5;file. For abc;fix1.zip, the file part fix1.zip loses .zip,
            // and the entry is dropped when fix1 is among the names.
            patches.Md5sum = patches.Md5sum.Where(entry => !names.Contains(entry.Split(';')[1].Replace(".zip", string.Empty))).ToArray();
            // SetUpdateInformation replaces all three records, so the current update records are
            // fetched and sent back unchanged alongside the new patch list.
            _server.SetUpdateInformation(_server.GetUpdateInformation(), _server.GetUpdateInformation64(), patches);
        }

        private void ImportUpdate_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Multiselect = true, Filter = Resources.GetString("STR_IMPORT_FILTER") })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    ImportUpdate(dialog.FileNames);
            }
        }

        /// <summary>
        /// Imports the packages into the server's update folders and sends the new update
        /// information. The packages are kept in the parent of the update folder, where the export
        /// takes them from.
        /// </summary>
        internal void ImportUpdate(string[] files)
        {
            UpdateInformation info = _server.GetUpdateInformation();
            // The parent of the update folder: for an update Path of ...\Download\Update this is
            // ...\Download.
            string downloadDirectory = new DirectoryInfo(info.Path).Parent.FullName;
            using (var import = new PerformUpdateOrPatchImport(info, _server.GetUpdateInformation64(), downloadDirectory, files))
            {
                import.ShowDialog(this);
                // Sent after the dialog closes whatever its result, with the patch information
                // fetched anew and left unchanged.
                _server.SetUpdateInformation(import.UpdateInfo, import.UpdateInfo64, _server.GetPatchInformation());
            }
        }

        private void ExportPatches_Click(object sender, EventArgs e) => Export(true);

        private void ExportUpdate_Click(object sender, EventArgs e) => Export(false);

        private void Export(bool patches)
        {
            using (var folder = new FolderBrowserDialog())
            {
                if (folder.ShowDialog(this) == DialogResult.OK)
                    Export(folder.SelectedPath, patches);
            }
        }

        internal void Export(string folder, bool patches)
        {
            // The dialog gets all three records; the patches flag decides what it exports.
            using (var dialog = new ExportPatchesUpdateDialog(_server.GetUpdateInformation(), _server.GetUpdateInformation64(),
                       _server.GetPatchInformation(), folder, patches))
                dialog.ShowDialog(this);
        }
        #endregion

        #region Server operations
        private void ShowInformation(string text)
        {
            MessageBox.Show(this, text, Resource1.Common_Caption_Info, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void CheckForUpdates_Click(object sender, EventArgs e) => ShowInformation(CheckOnline(false));

        private void CheckForPatches_Click(object sender, EventArgs e) => ShowInformation(CheckOnline(true));

        /// <summary>
        /// Each check asks the server and turns the boolean answer into one of two message texts.
        /// </summary>
        internal string CheckOnline(bool patches)
        {
            if (patches)
                return Resources.GetString(_server.CheckForPatchesOnline() ? "STR_NEW_PATCHES" : "STR_NO_NEW_PATCHES");
            return Resources.GetString(_server.CheckForUpdatesOnline() ? "STR_NEW_UPDATES" : "STR_NO_NEW_UPDATES");
        }

        private void Download_Click(object sender, EventArgs e)
        {
            _server.StartDownloadOfUpdatesOrPatches();
            // The timer keeps polling until ShowDownloadProgress reports that neither download
            // runs.
            _downloadTimer.Start();
        }

        /// <summary>
        /// Shows the progress of the running download; false when the download has ended.
        /// </summary>
        internal bool ShowDownloadProgress()
        {
            DownloadProgress updates = _server.GetUpdateDownloadProgress();
            DownloadProgress patches = _server.GetPatchDownloadProgress();
            // When both downloads run, update progress is shown; null means neither runs.
            DownloadProgress running = updates.Running ? updates : patches.Running ? patches : null;
            // The format text receives the percent as {0} and the current file as {1}. running ==
            // updates compares references, which is how the text for updates or patches is chosen.
            StatusLabel.Text = running == null
                ? Resources.GetString("STR_DOWNLOAD_FINISHED")
                : string.Format(Resources.GetString(running == updates ? "STR_DOWNLOADING_UPDATES" : "STR_DOWNLOADING_PATCHES"),
                    running.Percent, running.CurrentFile);
            return running != null;
        }

        private void DownloadTimer_Tick(object sender, EventArgs e)
        {
            if (!ShowDownloadProgress())
                _downloadTimer.Stop();
        }

        private void Distribute_Click(object sender, EventArgs e) => ShowInformation(Distribute());

        internal string Distribute()
        {
            // Distribution starts only when the server reports something ready. Otherwise the
            // nothing-to-distribute text is returned without a start request.
            if (!_server.UpdateOrPatchesReadyForDistribution())
                return Resources.GetString("STR_NOTHING_TO_DISTRIBUTE");
            return Resources.GetString(_server.StartDistributingPatchesAndUpdate() ? "STR_DISTRIBUTION_STARTED" : "STR_DISTRIBUTION_NOT_STARTED");
        }

        private void Times_Click(object sender, EventArgs e) => ShowInformation(LastTimes());

        internal string LastTimes()
        {
            // Each time is formatted into its own text, and the two texts are shown on separate
            // lines.
            return string.Format(Resources.GetString("STR_LAST_DOWNLOAD"), _server.GetLastSuccessfulDownloadTime()) + Environment.NewLine +
                   string.Format(Resources.GetString("STR_LAST_CONNECT"), _server.GetLastSuccessfulConnectTime());
        }
        #endregion

        #region Language
        private static void ApplyLanguage()
        {
            // A stored null culture means the system's language, so the installed UI culture is
            // used instead. Resource lookups on this thread follow this setting.
            Thread.CurrentThread.CurrentUICulture = AdminGUISetting.Conf.Culture ?? CultureInfo.InstalledUICulture;
        }

        private void Language_Click(object sender, EventArgs e)
        {
            // The dialog opens on the stored culture. A null culture leaves its default button
            // checked, and choosing that button returns null again.
            using (var dialog = new LanguageDialog { Culture = AdminGUISetting.Conf.Culture })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    ChangeLanguage(dialog.Culture);
            }
        }

        /// <summary>
        /// Stores the language (null for the system's) and shows the texts in it.
        /// </summary>
        internal void ChangeLanguage(CultureInfo culture)
        {
            // The choice is stored first, so the next start loads it, and then applied. The texts
            // and tree are rebuilt after the culture changes, so they appear in the new language.
            AdminGUISetting.Conf.Culture = culture;
            AdminGUISetting.Conf.Store();
            ApplyLanguage();
            ApplyTexts();
            RefreshTree();
        }

        /// <summary>
        /// Shows the window's title and menus in the current language; each menu item is named
        /// after the resource key of its text.
        /// </summary>
        private void ApplyTexts()
        {
            Text = Resources.GetString("STR_TITLE");
            foreach (ToolStripMenuItem menu in MainMenuStrip.Items)
            {
                // Each top menu and item is looked up by its Name. The language item alone takes
                // its text from Resource1, with an ellipsis appended.
                menu.Text = Resources.GetString(menu.Name);
                foreach (ToolStripMenuItem item in menu.DropDownItems)
                    item.Text = item.Name == nameof(Resource1.Menu_Change_Language)
                        ? Resource1.Menu_Change_Language + "..."
                        : Resources.GetString(item.Name);
            }
        }
        #endregion

        /// <summary>
        /// Menu items are built with no text and a resource key as Name, and ApplyTexts fills in
        /// their text later. The tree is added first and the menu last, so under WinForms docking
        /// the menu takes the top, the status strip the bottom and the tree fills the rest. The
        /// image list holds ImagesProvider.Images, whose positions are the indices RefreshTree uses
        /// for folders and balls.
        /// </summary>
        private void InitializeComponent()
        {
            var menu = new MenuStrip();
            menu.Items.Add(new ToolStripMenuItem(null, null,
                new ToolStripMenuItem(null, null, (s, e) => RefreshTree(), Keys.F5) { Name = "STR_MENU_REFRESH" },
                new ToolStripMenuItem(null, null, Language_Click, nameof(Resource1.Menu_Change_Language)),
                new ToolStripMenuItem(null, null, (s, e) => Close(), "STR_MENU_EXIT")) { Name = "STR_MENU_FILE" });
            menu.Items.Add(new ToolStripMenuItem(null, null,
                new ToolStripMenuItem(null, null, ManageClients_Click, "STR_MENU_MANAGE_CLIENTS"),
                new ToolStripMenuItem(null, null, ConfigureGroups_Click, "STR_MENU_CONFIGURE_GROUPS"),
                new ToolStripMenuItem(null, null, ClearClientList_Click, "STR_MENU_CLEAR_CLIENT_LIST")) { Name = "STR_MENU_CLIENTS" });
            menu.Items.Add(new ToolStripMenuItem(null, null,
                new ToolStripMenuItem(null, null, ManagePatches_Click, "STR_MENU_MANAGE_PATCHES"),
                new ToolStripMenuItem(null, null, ImportUpdate_Click, "STR_MENU_IMPORT_UPDATE"),
                new ToolStripMenuItem(null, null, ExportPatches_Click, "STR_MENU_EXPORT_PATCHES"),
                new ToolStripMenuItem(null, null, ExportUpdate_Click, "STR_MENU_EXPORT_UPDATE")) { Name = "STR_MENU_UPDATES" });
            menu.Items.Add(new ToolStripMenuItem(null, null,
                new ToolStripMenuItem(null, null, CheckForUpdates_Click, "STR_MENU_CHECK_UPDATES"),
                new ToolStripMenuItem(null, null, CheckForPatches_Click, "STR_MENU_CHECK_PATCHES"),
                new ToolStripMenuItem(null, null, Download_Click, "STR_MENU_DOWNLOAD"),
                new ToolStripMenuItem(null, null, Distribute_Click, "STR_MENU_DISTRIBUTE"),
                new ToolStripMenuItem(null, null, Times_Click, "STR_MENU_TIMES")) { Name = "STR_MENU_SERVER" });

            var icons = new ImageList { ColorDepth = ColorDepth.Depth32Bit };
            icons.Images.AddRange(ImagesProvider.Images);
            ServerTreeView = new TreeView
            {
                Dock = DockStyle.Fill,
                ImageList = icons,
                BackColor = Color.FromArgb(75, 78, 85),
                ForeColor = Color.Silver,
                HideSelection = false,
            };
            StatusLabel = new ToolStripStatusLabel();
            var status = new StatusStrip();
            status.Items.Add(StatusLabel);
            _downloadTimer = new System.Windows.Forms.Timer { Interval = 500 };
            _downloadTimer.Tick += DownloadTimer_Tick;

            Controls.Add(ServerTreeView);
            Controls.Add(status);
            Controls.Add(menu);
            MainMenuStrip = menu;
            BackColor = Color.FromArgb(60, 64, 69);
            ClientSize = new Size(860, 620);
        }
    }
}
