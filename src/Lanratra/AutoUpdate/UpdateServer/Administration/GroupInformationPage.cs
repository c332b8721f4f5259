/*
 * Lets a user edit one group's schedule and settings, then passes the result to a subscriber as a
 * new group object. The host fills the pickers, check boxes and client list, sets ActiveGroupName
 * and subscribes to UpdateGroupHandler. On OK, the download, patch and update times are rebuilt
 * from separate date and time pickers, and the checked client IPs are resolved to client records
 * from the shared group list before the event is raised. Modified tracks unsaved edits so Cancel
 * can ask before hiding the page. Two check boxes disable the pickers they make irrelevant.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Resources;

using SolneDor.UpdateServer;
using SolneDor.UpdateServerAdministration;
using GroupInformation = SolneDor.UpdateServer.Group;
using Lanratra.AutoUpdate.Base.Serializable;
using SolneDor.TextResources;
using SD = System.Diagnostics;

namespace Lanratra.AutoUpdate.UpdateServer.Administration
{
    public partial class GroupInformationPage : UserControl
    {

        #region Private Variables


        public static String ResourceName = typeof(AdminGui).Namespace + ".Properties.Resources";
        /// <summary>
        /// Shared by all instances; string lookups such as the close question and the alternative
        /// check box texts go through it.
        /// </summary>
        public static ResourceManager Resources = new ResourceManager(ResourceName, typeof(AdminGui).Assembly);
        public bool Modified; // true, if any controll within the data page was modified.
        /// <summary>
        /// The caller's list, kept by reference; it is read only on OK, to find client records by
        /// IP address.
        /// </summary>
        private List<GroupInformation> _allGroups;

        #endregion

        #region Public Methods

        /// <summary>
        /// Called when the update time for one group should be changed.
        /// </summary>
        /// <param name="updatedGroup">The updated group information.</param>
        public delegate void UpdateGroup(GroupInformation updatedGroup);

        /// <summary>
        /// The event which is returned when the user likes to change the parameters for a specific group.
        /// </summary>
        public event UpdateGroup UpdateGroupHandler;

        # endregion


        #region Public Variables

        /// <summary>
        /// Set by the host before showing the page; it becomes GroupName of the group sent on OK.
        /// </summary>
        public string ActiveGroupName = string.Empty;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupInformationPage"/> class.
        /// </summary>
        public GroupInformationPage(List<GroupInformation> allGroups, bool isOnSSIVersion)
        {
            InitializeComponent();
            CancelButton.Text = Resource1.ButtonCancel;
            _allGroups = allGroups;

            // Only the three check box captions change; behaviour stays the same.
            if (isOnSSIVersion)
            {
                cbNoDistributionToGroup.Text = Resources.GetString("STR_DONT_DISTRIBUTE_PATCHING_ONSSI");
                cbTriggerPatchAndUpdateManually.Text = Resources.GetString("STR_DONT_START_PATCHING_ONSSI");
                restartCheckBox.Text = Resources.GetString("STR_RESTART_PATCHING_ONSSI");
            }
        }

        #endregion

        #region Eventhandler
        
        private void CancelButton_Click(object sender, EventArgs e)
        {
            // The question is shown only when Modified is true; No keeps the page open, Yes or an
            // unmodified page hides it without resetting Modified.
            if ((Modified) && (MessageBox.Show(this, Resources.GetString("STR_CLOSE_QUESTION"), Resource1.Common_Caption_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No))
                return; // Do nothing
            // Close page
            this.Hide();
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            // Without a subscriber OK does nothing, and Modified stays as it was; OK never hides
            // the page.
            if (UpdateGroupHandler != null)
            {
                GroupInformation updatedGroup = new GroupInformation();

                updatedGroup.GroupName = this.ActiveGroupName;
                // The date comes from one picker and the time of day from another; seconds are
                // kept and milliseconds dropped, so the equality check below compares to the
                // second.
                DateTime updateTime = new DateTime(this.groupUpdateDate.Value.Year, this.groupUpdateDate.Value.Month, this.groupUpdateDate.Value.Day, this.groupUpdateTime.Value.Hour, this.groupUpdateTime.Value.Minute, this.groupUpdateTime.Value.Second);
                DateTime patchTime = new DateTime(this.groupPatchDate.Value.Year, this.groupPatchDate.Value.Month, this.groupPatchDate.Value.Day, this.groupPatchTime.Value.Hour, this.groupPatchTime.Value.Minute, this.groupPatchTime.Value.Second);

                updatedGroup.PatchTime = patchTime;
                // Identical patch and update times are pulled apart, e.g. both 02:00:00 gives
                // update 02:00:15.
                if (patchTime.Equals(updateTime))                
                    updateTime = updateTime.AddSeconds(15);

                updatedGroup.UpdateTime = updateTime;

                // The download pickers are read even when disabled, alongside the NoDownload flag.
                DateTime downloadTime = new DateTime(this.groupDownloadDate.Value.Year, this.groupDownloadDate.Value.Month, this.groupDownloadDate.Value.Day, this.groupDownloadTime.Value.Hour, this.groupDownloadTime.Value.Minute, this.groupDownloadTime.Value.Second);

                updatedGroup.DownloadTime = downloadTime;
                updatedGroup.Restart = this.restartCheckBox.Checked;
                updatedGroup.UpdateAndPatchDelayMinutes = Convert.ToInt32(numericUpDownDelay.Value);

                // Each checked item is cast to string by the foreach. Every group is scanned, so a
                // client IP found in two groups adds two records.
                foreach (string selectedClientIP in clientListBox.CheckedItems)
                {
                    foreach (GroupInformation group in _allGroups)
                    {
                        foreach (ClientInformation client in group.ClientInformations)
                        {
                            if (selectedClientIP.Equals(client.IPAdress))
                            {
                                updatedGroup.ClientInformations.Add(client);
                            }
                        }
                    }
                }
                updatedGroup.NoDownload = this.cbNoDistributionToGroup.Checked;

                updatedGroup.NoUpdateOrPatch = cbTriggerPatchAndUpdateManually.Checked;

                UpdateGroupHandler(updatedGroup);

                this.Modified = false;
            }            
        }

        /// <summary>
        /// Wired to the patch and update pickers and the client list's selection change, so only
        /// those controls mark the page as modified.
        /// </summary>
        private void GroupUpdateDate_ValueChanged(object sender, EventArgs e)
        {
            this.Modified = true;
        }

        private void NoDistributionToGroup_CheckedChanged(object sender, EventArgs e)
        {
            if (cbNoDistributionToGroup.Checked)
            {
                groupDownloadDate.Enabled = false;
                groupDownloadTime.Enabled = false;
                numericUpDownDelay.Enabled = false;
            }
            else
            {
                groupDownloadDate.Enabled = true;
                groupDownloadTime.Enabled = true;
                numericUpDownDelay.Enabled = true;
            }
        }

        private void TriggerPatchAndUpdateManually_CheckedChanged(object sender, EventArgs e)
        {
            if (cbTriggerPatchAndUpdateManually.Checked)
            {
                groupPatchDate.Enabled = false;
                groupPatchTime.Enabled = false;
                groupUpdateDate.Enabled = false;
                groupUpdateTime.Enabled = false;
            }
            else
            {
                groupPatchDate.Enabled = true;
                groupPatchTime.Enabled = true;
                groupUpdateDate.Enabled = true;
                groupUpdateTime.Enabled = true;
            }
        }
        #endregion
    }
}
