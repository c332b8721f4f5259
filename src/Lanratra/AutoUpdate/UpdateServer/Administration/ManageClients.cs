/*
 * Shows every client IP from all groups in a sorted checked list and lets the user delete the
 * checked ones from the update server. After confirmation, the checked IPs go to the server
 * through an administration client on the configured port. The group list is then fetched again
 * and the list box rebuilt from it. The delete button follows the check state, Select all toggles
 * every item, and the window's title bar is removed, with its text shown in a label instead.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SolneDor.UpdateServer;
using SolneDor.UpdateServerAdministration;
using GroupListInformation = SolneDor.UpdateServer.Groups;
using Lanratra.AutoUpdate.Base.Serializable;
using System.Resources;
using Lanratra.AutoUpdate.UpdateServer.Administration.ServiceClient;
using SolneDor.TextResources;
using SD = System.Diagnostics;

namespace Lanratra.AutoUpdate.UpdateServer.Administration
{
    public partial class ManageClients : Form
    {

        #region Private Variables

        /// <summary>
        /// Replaced after a successful delete so later rebuilds show the server's current state.
        /// </summary>
        private GroupListInformation _groupListInformation;
        private readonly ServerConfiguration _configuration;

        #endregion

        #region Public Variables

        public static String ResourceName = typeof(AdminGui).Namespace + ".Properties.Resources";

        public static ResourceManager Resources = new ResourceManager(ResourceName, typeof(AdminGui).Assembly);

        /// <summary>
        /// Holds the IPs of the most recent delete request; it is cleared and refilled each time.
        /// </summary>
        public List<string> ClientsToDelete = new List<string>();   

        #endregion 

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageClients"/> class.
        /// </summary>
        public ManageClients(GroupListInformation groupListInformation, ServerConfiguration conf)
        {
            this.InitializeComponent();
            this._groupListInformation = groupListInformation;
            this._configuration = conf;

            // Sorting is set before the items are added. Blank addresses are skipped, and an IP
            // that occurs in several groups appears once per occurrence.
            clbClients.Sorted = true;
            this.clbClients.BeginUpdate();
            foreach (var item in groupListInformation.GroupList)
            {
                foreach (var client in item.ClientInformations)
                {
                    if (!String.IsNullOrWhiteSpace(client.IPAdress))
                        this.clbClients.Items.Add(client.IPAdress);
                }
            }
            this.clbClients.EndUpdate();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Removes the caption bar from the window.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                // Clearing these style bits removes the title bar; ManageClients_Load copies the
                // title into LabelPageCaption so it stays visible.
                createParams.Style &= ~0x00C00000; // WS_CAPTION
                return createParams;
            }
        }

        #endregion

        #region Handlers
        private void Quit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ButtonDeleteSelectedClients_Click(object sender, EventArgs e)
        {
            if ((MessageBox.Show(this, Resources.GetString("STR_CONFIRM_DELETE"), 
                Resource1.Common_Caption_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes))
            {
                this.DeleteSelectedClients();
            }
        }

        #endregion

        #region Protected Methods

        //deletes the checked clients
        private void DeleteSelectedClients()
        {
            // Only this delete's addresses are sent.
            this.ClientsToDelete.Clear();
            // CheckedItems holds the IP strings added by the constructor or UpdateClientListBox.
            foreach (var item in this.clbClients.CheckedItems)
            {
                this.ClientsToDelete.Add(item.ToString());                
            }

            var updateServerClient = new UpdateServerAdministrationClient(_configuration.Port);

            try
            {
                updateServerClient.DeleteFollowingClients(this.ClientsToDelete);
                // The group list is replaced only if both calls succeed. Otherwise the failure is
                // shown and the list box is rebuilt from the data held before.
                this._groupListInformation = updateServerClient.GetAllGroupsWithClients();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Resource1.Common_Caption_Error);
            }
            // Reached whether or not the calls failed, because the catch takes every exception.
            updateServerClient.Dispose();

            // Items.Clear drops all check marks, so nothing is selected after a delete.
            this.UpdateClientListBox();
        }
        
        /// <summary>
        /// Updates the client list box.
        /// </summary>
        protected void UpdateClientListBox()
        {            
            this.clbClients.BeginUpdate();
            // Clearing first keeps removed clients from lingering.
            clbClients.Items.Clear();
            foreach (var item in _groupListInformation.GroupList)
            {
                foreach (var client in item.ClientInformations)
                {                    
                    if (!String.IsNullOrWhiteSpace(client.IPAdress))
                        this.clbClients.Items.Add(client.IPAdress);
                }
            }            
            this.clbClients.EndUpdate();
        }
        #endregion

        #region Trigger

        private void Clients_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the state changes, so CheckedItems still shows the old set.
            // With two checked and one being unchecked the count is 2, so the button stays
            // enabled; with one checked being unchecked the count is 1 and NewValue is Unchecked,
            // so it is disabled.
            if (clbClients.CheckedItems.Count > 1 || e.NewValue == CheckState.Checked) 
                bDeleteSelectedClients.Enabled = true;
            else
                bDeleteSelectedClients.Enabled = false;
        }

        private void SelectAll_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (cbSelectAll.Checked)
                {                    
                    // Each SetItemChecked raises ItemCheck, which keeps the delete button state in
                    // step.
                    for (int i = 0; i < clbClients.Items.Count; i++)
                    {
                        clbClients.SetItemChecked(i, true);
                    }
                }
                else
                {
                    for (int i = 0; i < clbClients.Items.Count; i++)
                    {
                        clbClients.SetItemChecked(i, false);
                    }
                }
            }
            catch (Exception)
            {
                
            }
        }
        #endregion

        /// <summary>
        /// Implements the trigger to initialise the page.
        /// </summary>
        private void ManageClients_Load(Object sender, EventArgs e)
        {
            // The form's Text is otherwise invisible because the title bar is removed.
            LabelPageCaption.Text = Text;
        }
    }
}
