using SolneDor.Base;
using SolneDor.Base.Configuration;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;

namespace SolneDor.UpdateServerAdministration
{
    /// <summary>
    /// Administration GUI configuration.
    /// </summary>
    public class AdminGUISetting
    {
        /// <summary>
        /// Configuration utilities
        /// </summary>
        static ConfigurationUtils<AdminGUISetting> Utils;

        #region Public Variables
        /// <summary>
        /// Default Locales
        /// </summary>
        public int LCID;

        #endregion

        #region Private Variables
        /// <summary>
        /// The Current unsaved Config.
        /// </summary>
        [XmlIgnore]
        static AdminGUISetting Instance;
        #endregion

        /// <summary>
        /// Static Constructor: Initializes the config xml       
        /// </summary>
        static AdminGUISetting()
        {
            Utils = new ConfigurationUtils<AdminGUISetting>();
            // ShortFormat is turned off for every load and store through this shared helper.
            Utils.ShortFormat = false;
            Utils.FileName = FileUtils.CombinePath(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase.Substring(8)), "AdminGUISetting.xml");
        }

        /// <summary>
        /// Gets or sets the current config
        /// </summary>
        public static AdminGUISetting Conf
        {            
            get
            {
                // The first read with nothing set or loaded yields a default config, so callers
                // never get null.
                if (Instance == null)
                    Instance = AdminGUISetting.CreateDefault();
                return Instance;
            }
            set { Instance = value; }
        }

        /// <summary>
        /// Creates a default config
        /// </summary>
        public static AdminGUISetting CreateDefault() => new AdminGUISetting();

        /// <summary>
        /// Load the saved config
        /// </summary>
        public static AdminGUISetting Load()
        {
            // The file name is rebuilt before each load and store, so both always use the path
            // next to the assembly.
            Utils.FileName = FileUtils.CombinePath(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase.Substring(8)), "AdminGUISetting.xml");
            return Utils.LoadFromFile();
        }
        #region Property-Like Functions
        /// <summary>
        /// Gets/Sets the Language settings
        /// </summary>
        [XmlIgnore]
        public System.Globalization.CultureInfo Culture
        {
            // A negative LCID, or the 0 of a new setting, means no language is chosen and yields
            // null; false disables user overrides of the culture data.
            get => LCID > 0 ? new System.Globalization.CultureInfo(LCID, false) : null;
            set
            {
                // Assigning null stores -1, which the getter turns back into null.
                LCID = value == null ? -1 : value.LCID;
            }
        }
        #endregion

        /// <summary>
        /// Store the config
        /// </summary>
        public bool Store()
        {
            Utils.FileName = FileUtils.CombinePath(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase.Substring(8)), "AdminGUISetting.xml");
            return Utils.StoreToFile(this);
        }


    }

}
