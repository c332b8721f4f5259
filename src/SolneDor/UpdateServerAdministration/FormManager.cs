/*
 * Creates a single FormManager on first read of Instance and, through it, one AdminGui on first
 * read of MainForm, which is returned again afterwards.
 */
namespace SolneDor.UpdateServerAdministration
{
    /// <summary>
    /// Holds the program's main window.
    /// </summary>
    public class FormManager
    {
        private static FormManager _instance;
        private AdminGui _mainForm;

        public static FormManager Instance => _instance ?? (_instance = new FormManager());

        public AdminGui MainForm => _mainForm ?? (_mainForm = new AdminGui());
    }
}
