using SolneDor.UpdateServer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;

using SolneDor.TextResources;

namespace SolneDor.UpdateServerAdministration
{
    /// <summary>
    /// The Windows form for saved clients.
    /// </summary>
    public class ManageClients : Form
    {
        #region Fields

        private Groups _groups;
        private readonly ServerConfiguration _configuration;

        /// <summary>
        ///  Contains the IP addresses of all clients to delete.
        /// </summary>
        public List<string> ClientsToDelete = new List<string>();
        private IContainer components;

        /// <summary>
        /// Bye Button.
        /// </summary>
        private Button bQuit;

        /// <summary>
        /// DeleteSelectedClients Button.
        /// </summary>
        private Button bDeleteSelectedClients;

        /// <summary>
        /// List of saved clients.
        /// </summary>
        public CheckedListBox clbClients;

        /// <summary>
        /// Selects all clients.
        /// </summary>
        private CheckBox cbSelectAll;

        /// <summary>
        /// The page caption.
        /// </summary>
        private Label LabelPageCaption;

        /// <summary>
        /// The resource name.
        /// </summary>
        public static string ResourceName = typeof(AdminGui).Namespace + @".Properties.Resources";

        /// <summary>
        /// The resource manager.
        /// </summary>
        public static ResourceManager Resources = new ResourceManager(ResourceName, typeof(AdminGui).Assembly);
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageClients"/> class.
        /// </summary>
        /// <param name="groups">List of all groups and clients.</param>
        /// <param name="conf">Server configuration.</param>
        public ManageClients(Groups groups, ServerConfiguration conf)
        {
            this.InitializeComponent();
            this._groups = groups;
            this._configuration = conf;

            // Set before any item is added, so each Add inserts in alphabetical order.
            // CheckedItems then follows that same order.
            this.clbClients.Sorted = true;

            // Suspends repainting until EndUpdate, so the list is drawn once instead of once per
            // added item.
            this.clbClients.BeginUpdate();
            foreach (Group group in groups.GroupList)
            {
                foreach (ClientInformation clientInformation in group.ClientInformations)
                {
                    // Clients whose address is null, empty or whitespace only are left out of the
                    // list.
                    if (!string.IsNullOrWhiteSpace(clientInformation.IPAdress))
                    {
                        this.clbClients.Items.Add(clientInformation.IPAdress);
                    }
                }
            }

            this.clbClients.EndUpdate();
        }
        #endregion

        #region Events

        /// <summary>
        /// Quits this window.
        /// </summary>
        /// <param name="sender">Click event.</param>
        /// <param name="e">E.</param>
        private void Quit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Deletes the selected clients.
        /// </summary>
        /// <param name="sender">Click event.</param>
        /// <param name="e">E.</param>
        private void ButtonDeleteSelectedClients_Click(object sender, EventArgs e)
        {
            // Nothing is sent to the server unless the user answers Yes.
            if (MessageBox.Show(
                    this,
                    Resources.GetString("STR_CONFIRM_DELETE"),
                    Resource1.Common_Caption_Question,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.Yes)
            {
                this.DeleteSelectedClients();
            }
        }

        /// <summary>
        /// Deletes the selected clients.
        /// </summary>
        private void DeleteSelectedClients()
        {
            // The checked items are the address strings added in the constructor or in
            // UpdateClientListBox. Only this delete's addresses are sent.
            this.ClientsToDelete.Clear();
            foreach (string item in this.clbClients.CheckedItems)
            {
                this.ClientsToDelete.Add(item);
            }

            // Connects on the port taken from the server configuration passed to the constructor.
            var gui = new UpdateServerGUIClient(this._configuration.Port);

            try
            {
                gui.DeleteFollowingClients(this.ClientsToDelete);
                // reload the groups
                this._groups = gui.GetAllGroupsWithClients();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Resource1.Common_Caption_Error);
            }

            // Runs whether or not the server calls succeeded. After a failure, shown above, the
            // list is rebuilt from the previous groups. Clearing the items also drops every check mark.
            this.UpdateClientListBox();
        }

        /// <summary>
        /// Updates the clientListBox.
        /// </summary>
        protected void UpdateClientListBox()
        {
            this.clbClients.BeginUpdate();
            this.clbClients.Items.Clear();

            foreach (Group group in this._groups.GroupList)
            {
                foreach (ClientInformation clientInformation in group.ClientInformations)
                {
                    // As in the constructor, clients without an address are left out.
                    if (!string.IsNullOrWhiteSpace(clientInformation.IPAdress))
                    {
                        this.clbClients.Items.Add(clientInformation.IPAdress);
                    }
                }
            }

            this.clbClients.EndUpdate();
        }

        /// <summary>
        /// Enables the delete button when list items are checked.
        /// </summary>
        /// <param name="sender">ItemCheck event.</param>
        /// <param name="e">E.</param>
        private void Clients_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the state changes, so CheckedItems still holds the old set.
            // More than one checked item means at least one stays checked after this change.
            // Otherwise the button follows the new value of this item. For example, with one item
            // checked and being unchecked, Count is 1 and the new value is Unchecked, so the
            // button is disabled.
            if (this.clbClients.CheckedItems.Count > 1 || e.NewValue == CheckState.Checked)
            {
                this.bDeleteSelectedClients.Enabled = true;
            }
            else
            {
                this.bDeleteSelectedClients.Enabled = false;
            }
        }

        /// <summary>
        /// Selects all clients in the listbox.
        /// </summary>
        /// <param name="sender">CheckChanged event.</param>
        /// <param name="e">E.</param>
        private void SelectAll_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Each SetItemChecked call raises ItemCheck, which keeps the delete button enabled
                // or disabled to match.
                if (this.cbSelectAll.Checked)
                {
                    for (int i = 0; i < this.clbClients.Items.Count; i++)
                    {
                        this.clbClients.SetItemChecked(i, true);
                    }
                }
                else
                {
                    for (int i = 0; i < this.clbClients.Items.Count; i++)
                    {
                        this.clbClients.SetItemChecked(i, false);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Called when window is loaded.
        /// </summary>
        /// <param name="sender">Load event.</param>
        /// <param name="e">E.</param>
        private void ManageClients_Load(object sender, EventArgs e)
        {
            // CreateParams removes the caption bar, so this label shows the form text instead.
            // InitializeComponent sets that text from the resources before Load runs.
            this.LabelPageCaption.Text = this.Text;
        }

        /// <summary>
        /// Removes the window caption.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Clearing WS_CAPTION hides the title bar and the window text in it. ControlBox is
                // false as well.
                cp.Style &= ~0x00C00000; //WS_CAPTION
                return cp;
            }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components only on an explicit Dispose, and only if any were
            // created.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ManageClients));
            this.clbClients = new System.Windows.Forms.CheckedListBox();
            this.bQuit = new System.Windows.Forms.Button();
            this.bDeleteSelectedClients = new System.Windows.Forms.Button();
            this.cbSelectAll = new System.Windows.Forms.CheckBox();
            this.LabelPageCaption = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // clbClients
            // 
            this.clbClients.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(78)))), ((int)(((byte)(85)))));
            this.clbClients.CheckOnClick = true;
            this.clbClients.ForeColor = System.Drawing.Color.Silver;
            this.clbClients.FormattingEnabled = true;
            resources.ApplyResources(this.clbClients, "clbClients");
            this.clbClients.Name = "clbClients";
            this.clbClients.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.Clients_ItemCheck);
            // 
            // bQuit
            // 
            resources.ApplyResources(this.bQuit, "bQuit");
            this.bQuit.Name = "bQuit";
            this.bQuit.UseVisualStyleBackColor = false;
            this.bQuit.Click += new System.EventHandler(this.Quit_Click);
            // 
            // bDeleteSelectedClients
            // 
            resources.ApplyResources(this.bDeleteSelectedClients, "bDeleteSelectedClients");
            this.bDeleteSelectedClients.Name = "bDeleteSelectedClients";
            this.bDeleteSelectedClients.UseVisualStyleBackColor = false;
            this.bDeleteSelectedClients.Click += new System.EventHandler(this.ButtonDeleteSelectedClients_Click);
            // 
            // cbSelectAll
            // 
            resources.ApplyResources(this.cbSelectAll, "cbSelectAll");
            this.cbSelectAll.Name = "cbSelectAll";
            this.cbSelectAll.UseVisualStyleBackColor = true;
            this.cbSelectAll.CheckedChanged += new System.EventHandler(this.SelectAll_CheckedChanged);
            // 
            // LabelPageCaption
            // 
            resources.ApplyResources(this.LabelPageCaption, "LabelPageCaption");
            this.LabelPageCaption.Name = "LabelPageCaption";
            // 
            // ManageClients
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(64)))), ((int)(((byte)(69)))));
            this.ControlBox = false;
            this.Controls.Add(this.LabelPageCaption);
            this.Controls.Add(this.cbSelectAll);
            this.Controls.Add(this.bDeleteSelectedClients);
            this.Controls.Add(this.bQuit);
            this.Controls.Add(this.clbClients);
            this.ForeColor = System.Drawing.Color.Silver;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ManageClients";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.ManageClients_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
