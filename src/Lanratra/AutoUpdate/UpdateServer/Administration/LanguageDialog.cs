/*
 * Lets the user pick one language: a fixed default button plus one radio button per culture from
 * LocalizationHelper.AllCultures, each carrying its CultureInfo in Tag. The Culture property reads
 * and sets the choice through those buttons. The window drops its caption bar and shows its title
 * in a page label when it loads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using SolneDor.TextResources;

namespace Lanratra.AutoUpdate.UpdateServer.Administration
{
    public partial class LanguageDialog : Form
    {

        #region Private Variables

        private List<RadioButton> _radioButtons;

        #endregion
                    
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="LanguageDialog"/> class.
        /// </summary>
        public LanguageDialog()
        {
            this.InitializeComponent();
            this.MyInitializeComponent();
        }
          
        #endregion
        
        #region Properties

        /// <summary>
        /// Gets or sets the culture.
        /// </summary>
        /// <value>The culture.</value>
        public CultureInfo Culture
        {
            get
            {
                foreach (RadioButton radioButton in this._radioButtons)
                {
                    if (radioButton.Checked)
                    {
                        return (CultureInfo)radioButton.Tag;
                    }
                }
                // Reached when no culture button is checked, for example when the default button
                // is chosen. radioButton1 is not in _radioButtons, so AdminGui then falls back to
                // the installed UI culture.
                return null;
            }
            set
            {
                // A null value leaves the buttons as they are, so radioButton1, checked in
                // MyInitializeComponent, stays selected.
                if (value != null)
                {
                    foreach (RadioButton radioButton in this._radioButtons)
                    {
                        // Matches on language only: a value of de-DE checks the de button and
                        // unchecks every other culture button.
                        radioButton.Checked = string.Equals(value.TwoLetterISOLanguageName, ((CultureInfo)radioButton.Tag).TwoLetterISOLanguageName, StringComparison.OrdinalIgnoreCase);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the caption bar from the window.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                createParams.Style &= ~0x00C00000; // WS_CAPTION
                return createParams;
            }
        }

        #endregion
        
        #region Private Methods
                        
        /// <summary>
        /// Places the culture buttons below radioButton1, 20 pixels apart, and sizes the window to
        /// fit. With the two cultures and radioButton1 at Y, the buttons land at Y+20 and Y+40,
        /// locY ends at Y+60 and the minimum height becomes Y+136. Buttons for languages without
        /// texts are disabled.
        /// </summary>
        private void MyInitializeComponent()
        {            
            this._radioButtons = new List<RadioButton>();

            this.Text = Resource1.Menu_Change_Language;
            this.radioButton1.Text = Resource1.Culture_Default;            
            this.radioButton1.Checked = true;
            this.bOK.Text = Resource1.ButtonOK;
            this.bCancel.Text = Resource1.ButtonCancel;
            int locX = this.radioButton1.Location.X;
            int locY = this.radioButton1.Location.Y + 20;
            foreach (CultureInfo culture in SolneDor.Base.LocalizationHelper.AllCultures)
            {
                RadioButton radioButton = new RadioButton();
                this._radioButtons.Add(radioButton);
                this.Controls.Add(radioButton);
                radioButton.AutoSize = true;                
                radioButton.Text = culture.NativeName + " (" + culture.EnglishName + ")";
                radioButton.Enabled = SolneDor.Base.LocalizationHelper.IsValidCulture(culture);
                radioButton.Checked = false;
                radioButton.Tag = culture;
                radioButton.Location = new System.Drawing.Point(locX, locY);
                locY += 20;
            }
            this.MinimumSize = new Size(this.MinimumSize.Width, locY + 76);
        }
                
        #endregion

        #region Eventhandler
        /// <summary>
        /// Implements the trigger to initialise the page.
        /// </summary>
        private void LanguageDialog_Load(Object sender, EventArgs e)
        {
            LabelPageCaption.Text = Text;
        }

        #endregion
    }
}
