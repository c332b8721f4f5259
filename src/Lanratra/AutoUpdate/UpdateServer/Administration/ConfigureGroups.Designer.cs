namespace Lanratra.AutoUpdate.UpdateServer.Administration
{
    partial class ConfigureGroups
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigureGroups));
            this.GroupTreeView = new System.Windows.Forms.TreeView();
            this.icons = new System.Windows.Forms.ImageList(this.components);
            this.GroupLabel = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.DeleteGroupButton = new System.Windows.Forms.Button();
            this.RenameGroupButton = new System.Windows.Forms.Button();
            this.NewGroupButton = new System.Windows.Forms.Button();
            this.QuitButton = new System.Windows.Forms.Button();
            this.LabelPageCaption = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // GroupTreeView
            // 
            resources.ApplyResources(this.GroupTreeView, "GroupTreeView");
            this.GroupTreeView.BackColor = System.Drawing.Color.FromArgb(75, 78, 85);
            this.GroupTreeView.ForeColor = System.Drawing.Color.Silver;
            this.GroupTreeView.FullRowSelect = true;
            this.GroupTreeView.HideSelection = false;
            this.GroupTreeView.ImageList = this.icons;
            this.GroupTreeView.Name = "GroupTreeView";
            this.GroupTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TreeView1_AfterSelect);
            // 
            // icons
            // 
            this.icons.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
            resources.ApplyResources(this.icons, "icons");
            this.icons.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // GroupLabel
            // 
            resources.ApplyResources(this.GroupLabel, "GroupLabel");
            this.GroupLabel.Name = "GroupLabel";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.ForeColor = System.Drawing.Color.Silver;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            this.panel1.TabStop = true;
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.DeleteGroupButton);
            this.splitContainer1.Panel1.Controls.Add(this.RenameGroupButton);
            this.splitContainer1.Panel1.Controls.Add(this.NewGroupButton);
            this.splitContainer1.Panel1.Controls.Add(this.GroupTreeView);
            this.splitContainer1.Panel1.Controls.Add(this.GroupLabel);
            this.splitContainer1.Panel2.Controls.Add(this.groupBox1);
            this.splitContainer1.TabStop = false;
            // 
            // DeleteGroupButton
            // 
            resources.ApplyResources(this.DeleteGroupButton, "DeleteGroupButton");
            this.DeleteGroupButton.Name = "DeleteGroupButton";
            this.DeleteGroupButton.UseVisualStyleBackColor = false;
            this.DeleteGroupButton.Click += new System.EventHandler(this.DeleteGroupButton_Click);
            // 
            // RenameGroupButton
            // 
            resources.ApplyResources(this.RenameGroupButton, "RenameGroupButton");
            this.RenameGroupButton.Name = "RenameGroupButton";
            this.RenameGroupButton.UseVisualStyleBackColor = false;
            this.RenameGroupButton.Click += new System.EventHandler(this.RenameGroupButton_Click);
            // 
            // NewGroupButton
            // 
            resources.ApplyResources(this.NewGroupButton, "NewGroupButton");
            this.NewGroupButton.Name = "NewGroupButton";
            this.NewGroupButton.UseVisualStyleBackColor = false;
            this.NewGroupButton.Click += new System.EventHandler(this.NewGroupButton_Click);
            // 
            // QuitButton
            // 
            resources.ApplyResources(this.QuitButton, "QuitButton");
            this.QuitButton.Name = "QuitButton";
            this.QuitButton.UseVisualStyleBackColor = false;
            this.QuitButton.Click += new System.EventHandler(this.QuitButton_Click);
            // 
            // LabelPageCaption
            // 
            resources.ApplyResources(this.LabelPageCaption, "LabelPageCaption");
            this.LabelPageCaption.Name = "LabelPageCaption";
            // 
            // ConfigureGroups
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(60, 64, 69);
            this.ControlBox = false;
            this.Controls.Add(this.LabelPageCaption);
            this.Controls.Add(this.QuitButton);
            this.Controls.Add(this.splitContainer1);
            this.ForeColor = System.Drawing.Color.Silver;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigureGroups";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Load += new System.EventHandler(this.ConfigureGroups_Load);
            this.groupBox1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TreeView GroupTreeView;
        private System.Windows.Forms.Label GroupLabel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button QuitButton;
        private System.Windows.Forms.ImageList icons;
        private System.Windows.Forms.Label LabelPageCaption;
        private System.Windows.Forms.Button DeleteGroupButton;
        private System.Windows.Forms.Button RenameGroupButton;
        private System.Windows.Forms.Button NewGroupButton;
    }
}
