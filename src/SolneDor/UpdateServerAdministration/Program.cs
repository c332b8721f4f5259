using System;
using System.Windows.Forms;

namespace SolneDor.UpdateServerAdministration
{
    /// <summary>
    /// Entry point; the main form is taken from FormManager.Instance, so the application lives as
    /// long as that form.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // Both calls must run before any window is created, otherwise
            // SetCompatibleTextRenderingDefault throws.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(
                FormManager.Instance.MainForm);
        }

    }
}
