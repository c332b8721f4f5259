/*
 * Lets the user pick a UI culture from radio buttons, one for each culture LocalizationHelper
 * lists, placed below a fixed default option. The native title bar is removed and its text is
 * shown in a label. The Culture property reads or presets the choice.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SolneDor.TextResources;
using SolneDor.Base;

namespace SolneDor.UpdateServerAdministration
{
    public class LanguageDialog : Form
    {
        /// <summary>
        /// Win32 title-bar style bits, which CreateParams clears.
        /// </summary>
        private const Int32 WS_CAPTION = 0x00C00000;

        private List<RadioButton> _radioButtons; 
        private System.ComponentModel.IContainer components;
        private RadioButton radioButton1;
        private Button bOK;
        private Button bCancel;
        private Label LabelPageCaption;

        public LanguageDialog()
        {
            InitializeComponent();
            MyInitializeComponent();
        }

        /// <summary>
        /// Buttons are stacked 20 pixels apart below radioButton1. With radioButton1 at Y 40 and
        /// two cultures, locY ends at 100 and the minimum height becomes 176.
        /// </summary>
        private void MyInitializeComponent()
        {
            _radioButtons = new List<RadioButton>();

            // fix texts in other languages
            this.Text = Resource1.Menu_Change_Language;
            this.radioButton1.Text = Resource1.Culture_Default;
            this.radioButton1.Checked = true;
            this.bOK.Text = Resource1.ButtonOK;
            this.bCancel.Text = Resource1.ButtonCancel;

            int locX = this.radioButton1.Location.X;
            int locY = this.radioButton1.Location.Y + 20;

            foreach (CultureInfo ci in LocalizationHelper.AllCultures)
            {
                RadioButton rb = new RadioButton();
                this._radioButtons.Add(rb);

                this.Controls.Add(rb);
                rb.AutoSize = true;
                rb.Text = ci.NativeName + " (" + ci.EnglishName + ")";
                rb.Enabled = LocalizationHelper.IsValidCulture(ci);
                rb.Checked = false;
                rb.Tag = ci;
                rb.Location = new Point(locX, locY);

                locY += 20;
            }

            this.MinimumSize = new Size(this.MinimumSize.Width, locY + 76);
        }

        private void LanguageDialog_Load(object sender, EventArgs e)
        {
            this.LabelPageCaption.Text = this.Text;
        }

        public CultureInfo Culture
        {
            get
            {
                foreach (RadioButton rb in _radioButtons)
                {
                    if (rb.Checked)
                        return (CultureInfo)rb.Tag;
                }

                // Null means the default option is checked, because radioButton1 is not in the
                // list.
                return null;
            }

            set
            {
                // A null value leaves the selection unchanged. Otherwise buttons match on the
                // two-letter language, so de-AT checks a de-DE entry.
                if (value != null)
                {
                    foreach (RadioButton rb in _radioButtons)
                    {
                        rb.Checked = String.Equals(
                            value.TwoLetterISOLanguageName,
                            ((CultureInfo)rb.Tag).TwoLetterISOLanguageName,
                            StringComparison.OrdinalIgnoreCase);
                    }
                }
            }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams result = base.CreateParams;
                result.Style = result.Style & ~WS_CAPTION;
                return result;
            }
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LanguageDialog));
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.bOK = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.LabelPageCaption = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // radioButton1
            // 
            resources.ApplyResources(this.radioButton1, "radioButton1");
            this.radioButton1.Checked = true;
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.TabStop = true;
            this.radioButton1.UseVisualStyleBackColor = true;
            // 
            // bOK
            // 
            resources.ApplyResources(this.bOK, "bOK");
            this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOK.Name = "bOK";
            this.bOK.UseVisualStyleBackColor = false;
            // 
            // bCancel
            // 
            resources.ApplyResources(this.bCancel, "bCancel");
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Name = "bCancel";
            this.bCancel.UseVisualStyleBackColor = false;
            // 
            // LabelPageCaption
            // 
            resources.ApplyResources(this.LabelPageCaption, "LabelPageCaption");
            this.LabelPageCaption.Name = "LabelPageCaption";
            // 
            // LanguageDialog
            // 
            this.AcceptButton = this.bOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(64)))), ((int)(((byte)(69)))));
            this.CancelButton = this.bCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.LabelPageCaption);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.radioButton1);
            this.ForeColor = System.Drawing.Color.Silver;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.Name = "LanguageDialog";
            this.Load += new System.EventHandler(this.LanguageDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
