namespace Lanratra.AutoUpdate.UpdateServer.Administration
{
	using System.Globalization;
	using System.IO;
	using System.Reflection;
	using System.Xml.Schema;
	using System.Xml.Serialization;
	using SolneDor.Base;
	using SolneDor.Base.Configuration;

	/// <summary>
	/// Settings of the administration GUI.
	/// </summary>
	public class AdminGUISetting
	{
		/// <summary>
		/// Static constructor. constructs an instance of the configuration
		/// configuration utilities class and sets the file name to the 
		/// name of the assembly path plus "AdminGUISetting.xml".
		/// </summary>
		static AdminGUISetting()
		{
			Utils          = new ConfigurationUtils<AdminGUISetting>();
			Utils.ShortFormat = false;
			Utils.FileName = FileUtils.CombinePath(Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase.Substring(8)), "AdminGUISetting.xml");

		}

		/// <summary>
		/// Property that provides the build-in instance of the configuratio.
		/// </summary>
		public static AdminGUISetting Conf
		{
			get
			{
				// The default is built lazily on first read, so Conf never returns null unless
				// null was explicitly assigned and the getter then rebuilds it.
				if (Instance == null)
				{
					Instance = CreateDefault();
				}
				return Instance;
			}
			set { Instance = value; }
		}

		/// <summary>
		/// Creates a default AdminGUISetting object.
		/// </summary>
		/// <returns>An instance of the configuration.</returns>
		public static AdminGUISetting CreateDefault()
		{
			return new AdminGUISetting();
		}

		/// <summary>
		/// Sets the file name to the name of the assembly path plus
		/// "AdminGUISetting.xml" and loads the configuration from it.
		/// </summary>
		public static AdminGUISetting Load()
		{
			// The file name is set again on each load so the path matches the assembly location
			// even if Utils.FileName was changed elsewhere.
			Utils.FileName = FileUtils.CombinePath(Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase.Substring(8)), "AdminGUISetting.xml");
			// The loaded object is returned to the caller; it does not replace Instance, so Conf
			// keeps its current value unless assigned.
			return Utils.LoadFromFile();
		}

		/// <summary>
		/// Access to the LCID element.
		/// </summary>
		[XmlIgnore]
		public CultureInfo Culture
		{
			get
			{
				// A negative LCID, or the 0 of a new setting, means no culture was chosen and yields
				// null; false disables user overrides so the stored culture behaves the same on every
				// machine.
				return LCID > 0 ? new CultureInfo(LCID, false) : null;
			}
			set
			{
				// Null is stored as -1 so the getter maps it back to null.
				LCID = value == null ? -1 : value.LCID;
			}
		}

		/// <summary>
		/// Stores the XML to the configuration file.
		/// </summary>
		/// <returns>Returns true on success, otherwise false.</returns>
		public bool Store()
		{
			// Store writes to the same path that Load reads, next to the assembly.
			Utils.FileName = FileUtils.CombinePath(Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase.Substring(8)), "AdminGUISetting.xml");
			return Utils.StoreToFile(this);
		}

		#region private stuff

		/// <summary>
		/// Instance of utilities class to store and load it.
		/// </summary>
		private static ConfigurationUtils<AdminGUISetting> Utils;

		/// <summary>
		/// Build-in instance of the configuration.
		/// </summary>
		[XmlIgnore]
		private static AdminGUISetting Instance;

		/// <summary>
		/// Field that saves the LCID of the culture selected by the user.
		/// </summary>
		public int LCID;
		#endregion private stuff
	}
}
