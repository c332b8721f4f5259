namespace Lanratra.AutoUpdate.UpdateServer.Administration
{
    partial class GroupInformationPage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public System.Windows.Forms.CheckedListBox clientListBox;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        public System.Windows.Forms.DateTimePicker groupPatchDate;
        public System.Windows.Forms.DateTimePicker groupPatchTime;
        public System.Windows.Forms.DateTimePicker groupUpdateDate;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label6;
        public System.Windows.Forms.Label groupNameLabel;
        private System.Windows.Forms.Label delayLabel;
        private System.Windows.Forms.Label labelMinutes;
        private System.Windows.Forms.Label labelWarning;
        public System.Windows.Forms.CheckBox restartCheckBox;
        public System.Windows.Forms.NumericUpDown numericUpDownDelay;
        public System.Windows.Forms.DateTimePicker groupUpdateTime;
        internal System.Windows.Forms.Button CancelButton;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.CheckBox cbNoDistributionToGroup;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.DateTimePicker groupDownloadTime;
        public System.Windows.Forms.DateTimePicker groupDownloadDate;
        public System.Windows.Forms.CheckBox cbTriggerPatchAndUpdateManually;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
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
            this.clientListBox.BackColor = System.Drawing.Color.FromArgb(75, 78, 85);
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
            this.numericUpDownDelay.Maximum = new decimal(new int[] { 1440, 0, 0, 0 });
            this.numericUpDownDelay.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownDelay.Name = "numericUpDownDelay";
            this.numericUpDownDelay.Value = new decimal(new int[] { 1, 0, 0, 0 });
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
            this.BackColor = System.Drawing.Color.FromArgb(60, 64, 69);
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

        #endregion
    }
}
