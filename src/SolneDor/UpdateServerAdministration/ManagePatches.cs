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
    /// The Windows form for available patches.
    /// </summary>
    public class ManagePatches : Form
    {
        #region Fields

        private IContainer components;

        /// <summary>
        /// The page caption.
        /// </summary>
        private Label LabelPageCaption;

        /// <summary>
        /// Selects all patches.
        /// </summary>
        private CheckBox cbSelectAll;

        /// <summary>
        /// DeleteSelectedPatches Button.
        /// </summary>
        private Button bDeleteSelectedPatches;

        /// <summary>
        /// Bye (Quit) Button.
        /// </summary>
        private Button bQuit;

        /// <summary>
        ///  Contains the names of all patches to delete.
        /// </summary>
        public List<string> PatchesToDelete = new List<string>();

        /// <summary>
        /// List of available patches.
        /// </summary>
        public CheckedListBox clbPatches;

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
        /// Initializes a new instance of the <see cref="ManagePatches"/> class.
        /// </summary>
        /// <param name="patches">The patch informations.</param>
        public ManagePatches(PatchInformation patches)
        {
            // Set before any item is added, so patches are inserted and shown in alphabetical
            // order.
            this.InitializeComponent();
            this.clbPatches.Sorted = true;
            // Suspends repainting until EndUpdate, so the list is drawn once.
            this.clbPatches.BeginUpdate();
            foreach (string md5file in patches.Md5sum)
            {
                // Each entry needs at least one ';'. The part after the first ';' is used, so
                // "x;Update1.zip" gives "Update1.zip". An entry without ';' throws
                // IndexOutOfRangeException, and the dialog is not created.
                string item = md5file.Split(';')[1];
                // Replace removes every ".zip" occurrence, not only a trailing one, and is
                // case-sensitive. "Update1.zip" becomes "Update1", while "Update1.ZIP" stays as it
                // is. The caller therefore receives names without the extension.
                item = item.Replace(".zip", string.Empty);
                this.clbPatches.Items.Add(item);
            }

            this.clbPatches.EndUpdate();
        }

        #endregion

        #region Events

        /// <summary>
        /// Selects all patches in the listbox.
        /// </summary>
        /// <param name="sender">CheckChanged event.</param>
        /// <param name="e">E.</param>
        private void SelectAll_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Each SetItemChecked call raises ItemCheck, which updates the delete button.
                if (this.cbSelectAll.Checked)
                {
                    for (int i = 0; i < this.clbPatches.Items.Count; i++)
                    {
                        this.clbPatches.SetItemChecked(i, true);
                    }
                }
                else
                {
                    for (int i = 0; i < this.clbPatches.Items.Count; i++)
                    {
                        this.clbPatches.SetItemChecked(i, false);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Deletes the selected patches.
        /// </summary>
        /// <param name="sender">Click event.</param>
        /// <param name="e">E.</param>
        private void DeleteSelectedPatches_Click(object sender, EventArgs e)
        {
            // Only a Yes answer fills PatchesToDelete and closes the dialog. No leaves it open
            // with the check marks kept.
            if (MessageBox.Show(
                    this,
                    Resources.GetString("STR_CONFIRM_DELETE_PATCHES"),
                    Resource1.Common_Caption_Question,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // The dialog itself deletes nothing. The caller reads PatchesToDelete after the
                // form has closed.
                foreach (string item in this.clbPatches.CheckedItems)
                {
                    this.PatchesToDelete.Add(item);
                }

                this.Close();
            }
        }

        /// <summary>
        /// Quits this window.
        /// </summary>
        /// <param name="sender">Click event.</param>
        /// <param name="e">E.</param>
        private void Quit_Click(object sender, EventArgs e)
        {
            // Cleared so that closing through Quit always hands the caller an empty list.
            this.PatchesToDelete.Clear();
            this.Close();
        }

        /// <summary>
        /// Removes the window caption.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Clearing WS_CAPTION hides the title bar.
                cp.Style &= ~0x00C00000; //WS_CAPTION
                return cp;
            }
        }

        /// <summary>
        /// Enables the delete button when list items are checked.
        /// </summary>
        /// <param name="sender">ItemCheck event.</param>
        /// <param name="e">E.</param>
        private void Patches_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the state changes, so CheckedItems still holds the old set. A
            // count above one, or this item becoming checked, means at least one patch stays
            // checked.
            if (this.clbPatches.CheckedItems.Count > 1 || e.NewValue == CheckState.Checked)
            {
                this.bDeleteSelectedPatches.Enabled = true;
            }
            else
            {
                this.bDeleteSelectedPatches.Enabled = false;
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
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ManagePatches));
            this.LabelPageCaption = new System.Windows.Forms.Label();
            this.cbSelectAll = new System.Windows.Forms.CheckBox();
            this.bDeleteSelectedPatches = new System.Windows.Forms.Button();
            this.bQuit = new System.Windows.Forms.Button();
            this.clbPatches = new System.Windows.Forms.CheckedListBox();
            this.SuspendLayout();
            // 
            // LabelPageCaption
            // 
            resources.ApplyResources(this.LabelPageCaption, "LabelPageCaption");
            this.LabelPageCaption.Name = "LabelPageCaption";
            // 
            // cbSelectAll
            // 
            resources.ApplyResources(this.cbSelectAll, "cbSelectAll");
            this.cbSelectAll.Name = "cbSelectAll";
            this.cbSelectAll.UseVisualStyleBackColor = true;
            this.cbSelectAll.CheckedChanged += new System.EventHandler(this.SelectAll_CheckedChanged);
            // 
            // bDeleteSelectedPatches
            // 
            resources.ApplyResources(this.bDeleteSelectedPatches, "bDeleteSelectedPatches");
            this.bDeleteSelectedPatches.Name = "bDeleteSelectedPatches";
            this.bDeleteSelectedPatches.UseVisualStyleBackColor = false;
            this.bDeleteSelectedPatches.Click += new System.EventHandler(this.DeleteSelectedPatches_Click);
            // 
            // bQuit
            // 
            resources.ApplyResources(this.bQuit, "bQuit");
            this.bQuit.Name = "bQuit";
            this.bQuit.UseVisualStyleBackColor = false;
            this.bQuit.Click += new System.EventHandler(this.Quit_Click);
            // 
            // clbPatches
            // 
            this.clbPatches.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(78)))), ((int)(((byte)(85)))));
            this.clbPatches.CheckOnClick = true;
            this.clbPatches.ForeColor = System.Drawing.Color.Silver;
            this.clbPatches.FormattingEnabled = true;
            resources.ApplyResources(this.clbPatches, "clbPatches");
            this.clbPatches.Name = "clbPatches";
            this.clbPatches.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.Patches_ItemCheck);
            // 
            // ManagePatches
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(64)))), ((int)(((byte)(69)))));
            this.ControlBox = false;
            this.Controls.Add(this.LabelPageCaption);
            this.Controls.Add(this.cbSelectAll);
            this.Controls.Add(this.bDeleteSelectedPatches);
            this.Controls.Add(this.bQuit);
            this.Controls.Add(this.clbPatches);
            this.ForeColor = System.Drawing.Color.Silver;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ManagePatches";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
