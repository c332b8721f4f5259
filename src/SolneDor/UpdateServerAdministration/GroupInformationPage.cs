/*
 * Edits one group's patch, update and download times, a delay, a restart flag, two opt-out flags
 * and a checked list of client IPs. Editing the patch or update pickers or the client list sets
 * Modified through one shared handler, and Cancel reads that flag before hiding the page. OK
 * builds a new Group from the controls, maps checked IPs back to client records from every group,
 * raises UpdateGroupHandler and then clears Modified. Two checkbox handlers enable or disable the
 * pickers that each flag makes irrelevant.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using SolneDor.UpdateServer;
using SolneDor.TextResources;



namespace SolneDor.UpdateServerAdministration
{
    /// <summary>
    /// Edits one group's schedule, options and client membership. The result reaches the caller
    /// only through UpdateGroupHandler when OK is pressed.
    /// </summary>
    public class GroupInformationPage : UserControl
    {
        /// <summary>
        /// Strings come from the AdminGui assembly's Properties.Resources and are shared by all
        /// instances.
        /// </summary>
        public static string ResourceName = typeof(AdminGui).Namespace + ".Properties.Resources";
        /// <summary>
        /// GetString on this manager returns null for a missing key, so an absent caption leaves
        /// that checkbox with empty text.
        /// </summary>
        public static System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(ResourceName, typeof(AdminGui).Assembly);

        /// <summary>
        /// Raised once per OK press with a newly built Group and nothing else. The group passed to
        /// the constructor is never handed to subscribers.
        /// </summary>
        public event UpdateGroup UpdateGroupHandler;
        /// <summary>
        /// Copied as is into the new group's GroupName on OK. The group name is empty unless
        /// something assigns this field beforehand.
        /// </summary>
        public string ActiveGroupName = string.Empty;
        /// <summary>
        /// Set only by the patch and update pickers and the client list. The download pickers,
        /// delay and checkboxes do not set it, so Cancel gives no prompt for those changes.
        /// </summary>
        public bool Modified;
        public delegate void UpdateGroup(SolneDor.UpdateServer.Group updatedGroup);
        private SolneDor.UpdateServer.Group _displayedgroup;
        /// <summary>
        /// This is the caller's own list, held by reference, so groups added or changed in it
        /// before OK are searched too.
        /// </summary>
        private List<SolneDor.UpdateServer.Group> _allGroups;

        private IContainer components;
        public CheckedListBox clientListBox;
        private Button OKButton;
        private Label label5;
        private Label label4;
        public DateTimePicker groupPatchDate;
        public DateTimePicker groupPatchTime;
        public DateTimePicker groupUpdateDate;
        private Label label3;
        private Label label6;
        public Label groupNameLabel;
        private Label delayLabel;
        private Label labelMinutes;
        private Label labelWarning;
        public CheckBox restartCheckBox;
        public NumericUpDown numericUpDownDelay;
        public DateTimePicker groupUpdateTime;
        internal Button CancelButton;
        private Label label1;
        public CheckBox cbNoDistributionToGroup;
        private Label label2;
        public DateTimePicker groupDownloadTime;
        public DateTimePicker groupDownloadDate;
        public CheckBox cbTriggerPatchAndUpdateManually;

        /// <summary>
        /// InitializeComponent must run first, because the caption assignments below need the
        /// controls to exist.
        /// </summary>
        public GroupInformationPage(Group displayGroup, List<SolneDor.UpdateServer.Group> allGroups, bool isZaldaLiaVersion)
        {
            InitializeComponent();
            _displayedgroup = displayGroup;
            // This runs after ApplyResources, so it replaces whatever Cancel text the page's own
            // resources supplied.
            this.CancelButton.Text = Resource1.ButtonCancel;
            _allGroups = allGroups;

            // Swaps only the three checkbox captions; behaviour stays the same.
            if (isZaldaLiaVersion)
            {
                cbNoDistributionToGroup.Text = Resources.GetString("STR_DONT_DISTRIBUTE_PATCHING_ZALDALIA");
                cbTriggerPatchAndUpdateManually.Text = Resources.GetString("STR_DONT_START_PATCHING_ZALDALIA");
                restartCheckBox.Text = Resources.GetString("STR_RESTART_PATCHING_ZALDALIA");
            }
        }

        private void CancelButton_Click(object sender, System.EventArgs e)
        {
            // Answering "No" keeps the page open with its edits.
            if (this.Modified)
            {
                if (MessageBox.Show(this, Resources.GetString("STR_CLOSE_QUESTION"), Resource1.Common_Caption_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                     return;
                }
            }
            // The page is hidden, not disposed, so its controls keep their values.
            this.Hide();
        }

        /// <summary>
        /// Reads every control's current value into a new Group. OK never hides the page, so it
        /// stays open after a save.
        /// </summary>
        private void OKButton_Click(object sender, System.EventArgs e)
        {
            // With no subscriber, OK does nothing and Modified stays set.
            if (this.UpdateGroupHandler != null)
            {
                Group updatedGroup = new Group();
                updatedGroup.GroupName = this.ActiveGroupName;
                // The date comes from one picker and the time of day from another. Milliseconds
                // are dropped.
                DateTime updateTime = new DateTime(groupUpdateDate.Value.Year, groupUpdateDate.Value.Month,
                    groupUpdateDate.Value.Day, groupUpdateTime.Value.Hour, groupUpdateTime.Value.Minute,
                    groupUpdateTime.Value.Second);

                DateTime patchTime = new DateTime(groupPatchDate.Value.Year, groupPatchDate.Value.Month,
                   groupPatchDate.Value.Day, groupPatchTime.Value.Hour, groupPatchTime.Value.Minute,
                   groupPatchTime.Value.Second);

                updatedGroup.PatchTime = patchTime;

                // Example: patch and update both at 02:00:00 store the update at 02:00:15. Times
                // that differ by even one second are kept as entered.
                if (patchTime.Equals(updateTime)) //workaround, Service decide which first even if both have same time (first is always patching)
                    updateTime = updateTime.AddSeconds(15); //IMPORTANT to give the patching enough time to install the new updater       
                updatedGroup.UpdateTime = updateTime;

                // The download time is not compared with the patch or update time, so any order
                // between them is kept as entered.
                DateTime downloadTime = new DateTime(groupDownloadDate.Value.Year, groupDownloadDate.Value.Month,
                    groupDownloadDate.Value.Day, groupDownloadTime.Value.Hour, groupDownloadTime.Value.Minute,
                    groupDownloadTime.Value.Second);

                updatedGroup.DownloadTime = downloadTime;

                updatedGroup.Restart = restartCheckBox.Checked;
                // The picker limits this to 1–1440 minutes, so the conversion cannot overflow.
                updatedGroup.UpdateAndPatchDelayMinutes = Convert.ToInt32(numericUpDownDelay.Value);
                // Checked items are IP strings, looked up in every group's clients. An IP found in
                // several groups adds each match, and unmatched IPs are dropped.
                foreach (string ipOfClientInGroup in clientListBox.CheckedItems)
                {
                    // The foreach above casts each checked item to string, so the list must hold
                    // only strings or this throws. The cost grows as checked items times all
                    // clients in all groups.
                    foreach (var group in _allGroups)
                    {
                        foreach (var clientInformation in group.ClientInformations)
                        {
                            if (ipOfClientInGroup.Equals(clientInformation.IPAdress))
                            {
                                updatedGroup.ClientInformations.Add(clientInformation);
                            }
                        }
                    }
                }
                // The times from pickers disabled by these flags are still saved.
                updatedGroup.NoDownload = cbNoDistributionToGroup.Checked;
                updatedGroup.NoUpdateOrPatch = cbTriggerPatchAndUpdateManually.Checked;
                // Called synchronously on the UI thread. This page keeps no reference to the Group
                // it passes.
                UpdateGroupHandler(updatedGroup);
                // Cleared only after the handler returns; if the handler throws, it stays set.
                this.Modified = false;
            }
        }

        /// <summary>
        /// Shared by the four patch and update pickers and by clientListBox.SelectedValueChanged.
        /// Setting a picker's Value from code also raises ValueChanged, so filling the page in code
        /// sets Modified. The list event follows the selection rather than the check state, so
        /// toggling an already selected item does not set it.
        /// </summary>
        private void GroupUpdateDate_ValueChanged(object sender, System.EventArgs e)
        {
            Modified = true;
        }

        /// <summary>
        /// Handles the download pickers and the delay as one unit: checking disables all three and
        /// unchecking enables all three.
        /// </summary>
        private void NoDistributionToGroup_CheckedChanged(object sender, EventArgs e)
        {
            if (cbNoDistributionToGroup.Checked)
            {
                groupDownloadDate.Enabled = false;
                groupDownloadTime.Enabled = false;
                // The delay is tied to distribution, not to the manual trigger.
                numericUpDownDelay.Enabled = false;
            }
            else
            {
                groupDownloadDate.Enabled = true;
                groupDownloadTime.Enabled = true;
                numericUpDownDelay.Enabled = true;
            }
        }

        /// <summary>
        /// Only the four patch and update pickers are toggled here; restartCheckBox stays enabled
        /// either way.
        /// </summary>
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

        /// <summary>
        /// The base call also disposes the child controls held in Controls.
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
        /// ApplyResources pulls positions, sizes and captions from the page's own resources, so
        /// layout changes belong there. The delay's limits are set in code. Each decimal is built
        /// from low, middle and high words plus flags, so {1440,0,0,0} means 1440 and {1,0,0,0}
        /// means 1.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupInformationPage));
            this.clientListBox = new System.Windows.Forms.CheckedListBox();
            this.CancelButton = new System.Windows.Forms.Button();
            this.OKButton = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.groupPatchDate = new System.Windows.Forms.DateTimePicker();
            this.groupPatchTime = new System.Windows.Forms.DateTimePicker();
            this.groupUpdateTime = new System.Windows.Forms.DateTimePicker();
            this.groupUpdateDate = new System.Windows.Forms.DateTimePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.groupNameLabel = new System.Windows.Forms.Label();
            this.delayLabel = new System.Windows.Forms.Label();
            this.numericUpDownDelay = new System.Windows.Forms.NumericUpDown();
            this.labelMinutes = new System.Windows.Forms.Label();
            this.restartCheckBox = new System.Windows.Forms.CheckBox();
            this.labelWarning = new System.Windows.Forms.Label();
            this.cbNoDistributionToGroup = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.groupDownloadTime = new System.Windows.Forms.DateTimePicker();
            this.groupDownloadDate = new System.Windows.Forms.DateTimePicker();
            this.cbTriggerPatchAndUpdateManually = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDelay)).BeginInit();
            this.SuspendLayout();
            // 
            // clientListBox
            // 
            resources.ApplyResources(this.clientListBox, "clientListBox");
            this.clientListBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(78)))), ((int)(((byte)(85)))));
            this.clientListBox.CheckOnClick = true;
            this.clientListBox.ForeColor = System.Drawing.Color.Silver;
            this.clientListBox.FormattingEnabled = true;
            this.clientListBox.Name = "clientListBox";
            this.clientListBox.SelectedValueChanged += new System.EventHandler(this.GroupUpdateDate_ValueChanged);
            // 
            // CancelButton
            // 
            resources.ApplyResources(this.CancelButton, "CancelButton");
            this.CancelButton.Name = "CancelButton";
            this.CancelButton.UseVisualStyleBackColor = true;
            this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // OKButton
            // 
            resources.ApplyResources(this.OKButton, "OKButton");
            this.OKButton.Name = "OKButton";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // groupPatchDate
            // 
            this.groupPatchDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.groupPatchDate, "groupPatchDate");
            this.groupPatchDate.Name = "groupPatchDate";
            this.groupPatchDate.ValueChanged += new System.EventHandler(this.GroupUpdateDate_ValueChanged);
            // 
            // groupPatchTime
            // 
            resources.ApplyResources(this.groupPatchTime, "groupPatchTime");
            this.groupPatchTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.groupPatchTime.Name = "groupPatchTime";
            this.groupPatchTime.ShowUpDown = true;
            this.groupPatchTime.ValueChanged += new System.EventHandler(this.GroupUpdateDate_ValueChanged);
            // 
            // groupUpdateTime
            // 
            resources.ApplyResources(this.groupUpdateTime, "groupUpdateTime");
            this.groupUpdateTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.groupUpdateTime.Name = "groupUpdateTime";
            this.groupUpdateTime.ShowUpDown = true;
            this.groupUpdateTime.ValueChanged += new System.EventHandler(this.GroupUpdateDate_ValueChanged);
            // 
            // groupUpdateDate
            // 
            this.groupUpdateDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.groupUpdateDate, "groupUpdateDate");
            this.groupUpdateDate.Name = "groupUpdateDate";
            this.groupUpdateDate.ValueChanged += new System.EventHandler(this.GroupUpdateDate_ValueChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // groupNameLabel
            // 
            resources.ApplyResources(this.groupNameLabel, "groupNameLabel");
            this.groupNameLabel.Name = "groupNameLabel";
            // 
            // delayLabel
            // 
            resources.ApplyResources(this.delayLabel, "delayLabel");
            this.delayLabel.Name = "delayLabel";
            // 
            // numericUpDownDelay
            // 
            resources.ApplyResources(this.numericUpDownDelay, "numericUpDownDelay");
            this.numericUpDownDelay.Maximum = new decimal(new int[] {
            1440,
            0,
            0,
            0});
            this.numericUpDownDelay.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownDelay.Name = "numericUpDownDelay";
            this.numericUpDownDelay.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelMinutes
            // 
            resources.ApplyResources(this.labelMinutes, "labelMinutes");
            this.labelMinutes.Name = "labelMinutes";
            // 
            // restartCheckBox
            // 
            resources.ApplyResources(this.restartCheckBox, "restartCheckBox");
            this.restartCheckBox.Name = "restartCheckBox";
            this.restartCheckBox.UseVisualStyleBackColor = true;
            // 
            // labelWarning
            // 
            resources.ApplyResources(this.labelWarning, "labelWarning");
            this.labelWarning.Name = "labelWarning";
            // 
            // cbNoDistributionToGroup
            // 
            resources.ApplyResources(this.cbNoDistributionToGroup, "cbNoDistributionToGroup");
            this.cbNoDistributionToGroup.Name = "cbNoDistributionToGroup";
            this.cbNoDistributionToGroup.UseVisualStyleBackColor = true;
            this.cbNoDistributionToGroup.CheckedChanged += new System.EventHandler(this.NoDistributionToGroup_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // groupDownloadTime
            // 
            resources.ApplyResources(this.groupDownloadTime, "groupDownloadTime");
            this.groupDownloadTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.groupDownloadTime.Name = "groupDownloadTime";
            this.groupDownloadTime.ShowUpDown = true;
            // 
            // groupDownloadDate
            // 
            this.groupDownloadDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.groupDownloadDate, "groupDownloadDate");
            this.groupDownloadDate.Name = "groupDownloadDate";
            // 
            // cbTriggerPatchAndUpdateManually
            // 
            resources.ApplyResources(this.cbTriggerPatchAndUpdateManually, "cbTriggerPatchAndUpdateManually");
            this.cbTriggerPatchAndUpdateManually.Name = "cbTriggerPatchAndUpdateManually";
            this.cbTriggerPatchAndUpdateManually.UseVisualStyleBackColor = true;
            this.cbTriggerPatchAndUpdateManually.CheckedChanged += new System.EventHandler(this.TriggerPatchAndUpdateManually_CheckedChanged);
            // 
            // GroupInformationPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(64)))), ((int)(((byte)(69)))));
            this.Controls.Add(this.cbTriggerPatchAndUpdateManually);
            this.Controls.Add(this.groupDownloadTime);
            this.Controls.Add(this.groupDownloadDate);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbNoDistributionToGroup);
            this.Controls.Add(this.labelWarning);
            this.Controls.Add(this.restartCheckBox);
            this.Controls.Add(this.labelMinutes);
            this.Controls.Add(this.numericUpDownDelay);
            this.Controls.Add(this.delayLabel);
            this.Controls.Add(this.groupNameLabel);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.groupPatchTime);
            this.Controls.Add(this.groupPatchDate);
            this.Controls.Add(this.groupUpdateTime);
            this.Controls.Add(this.groupUpdateDate);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.clientListBox);
            this.ForeColor = System.Drawing.Color.Silver;
            this.Name = "GroupInformationPage";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDelay)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
