namespace Lanratra.AutoUpdate.UpdateServer.Administration
{
    partial class ManageClients
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Button bQuit;
        private System.Windows.Forms.Button bDeleteSelectedClients;
        public System.Windows.Forms.CheckedListBox clbClients;
        private System.Windows.Forms.CheckBox cbSelectAll;
        private System.Windows.Forms.Label LabelPageCaption;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManageClients));
            this.clbClients = new System.Windows.Forms.CheckedListBox();
            this.bQuit = new System.Windows.Forms.Button();
            this.bDeleteSelectedClients = new System.Windows.Forms.Button();
            this.cbSelectAll = new System.Windows.Forms.CheckBox();
            this.LabelPageCaption = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // clbClients
            // 
            this.clbClients.BackColor = System.Drawing.Color.FromArgb(75, 78, 85);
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
            this.BackColor = System.Drawing.Color.FromArgb(60, 64, 69);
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
