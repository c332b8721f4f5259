/*
 * Modal dialog that edits a group name. The caller reads Ok and NewName after it closes, and both
 * are written only by the OK button.
 */
using System.Drawing;
using System.Windows.Forms;
using SolneDor.TextResources;

namespace SolneDor.UpdateServerAdministration
{
    /// <summary>
    /// Dialog for renaming a group
    /// </summary>
    public class RenameGroupDialog : Form
    {
        /// <summary>
        /// new name of the group
        /// </summary>
        public string       NewName;

        /// <summary>
        /// true if the dialog is confirmed
        /// </summary>
        public bool         Ok;

        private System.ComponentModel.IContainer components;
        private TextBox textBox1;
        private Label label1;
        private Button button1;
        private Button button2;
        private Label LabelPageCaption;

        private void Button1_Click(object sender, System.EventArgs e)
        {
            Ok      = true;
            // The text is taken as typed. It is not trimmed or checked, so it may be empty or
            // equal to the old name.
            NewName = textBox1.Text;
            Close();
        }

        /// <summary>
        /// Konstruktor des RenameGroupDialogs
        /// </summary>
        /// <param name="oldName">Alter Gruppenname</param>
        public RenameGroupDialog(string oldName)
        {
            InitializeComponent();
            button1.Text = Resource1.ButtonOK;
            button2.Text = Resource1.ButtonCancel;
            textBox1.Text = oldName;
            // Selecting the old name lets the first keystroke replace it.
            textBox1.SelectAll();
        }

        /// <summary>
        /// WindowsStyle
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Clears these style bits from the window style the base form would create.
                cp.Style &= ~0x00C00000;
                return cp;
            }
        }

        private void RenameGroupDialog_Load(object sender, System.EventArgs e)
        {
            // Copies the form's Text, set from resources, into the label.
            LabelPageCaption.Text = Text;
        }

        /// <summary>
        /// Releases the resources of the dialog
        /// </summary>
        /// <param name="disposing">true if managed resources should be released</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RenameGroupDialog));
            textBox1 = new TextBox();
            label1 = new Label();
            button1 = new Button();
            button2 = new Button();
            LabelPageCaption = new Label();
            SuspendLayout();
            // textBox1
            resources.ApplyResources(textBox1, "textBox1");
            textBox1.Name = "textBox1";
            // label1
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // button1
            resources.ApplyResources(button1, "button1");
            button1.Name = "button1";
            button1.UseVisualStyleBackColor = false;
            button1.Click += Button1_Click;
            // button2
            button2.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(button2, "button2");
            button2.Name = "button2";
            button2.UseVisualStyleBackColor = false;
            // LabelPageCaption
            resources.ApplyResources(LabelPageCaption, "LabelPageCaption");
            LabelPageCaption.Name = "LabelPageCaption";
            // RenameGroupDialog
            AcceptButton = button1;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(60, 64, 69);
            CancelButton = button2;
            ControlBox = false;
            Controls.Add(LabelPageCaption);
            Controls.Add(button2);
            Controls.Add(button1);
            Controls.Add(label1);
            Controls.Add(textBox1);
            ForeColor = Color.Silver;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "RenameGroupDialog";
            Load += RenameGroupDialog_Load;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
