using System.Resources;

namespace SolneDor.TextResources
{
    /// <summary>
    /// The texts shared by the programs' screens, in the current UI culture.
    /// </summary>
    public class Resource1
    {
        private static ResourceManager _resourceManager;

        public static ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new ResourceManager("SolneDor.TextResources.Resource1", typeof(Resource1).Assembly));

        private static string Get(string name) => ResourceManager.GetString(name);

        public static string Menu_Change_Language => Get(nameof(Menu_Change_Language));
        public static string Culture_Default => Get(nameof(Culture_Default));
        public static string ButtonOK => Get(nameof(ButtonOK));
        public static string ButtonCancel => Get(nameof(ButtonCancel));
        public static string Common_Caption_Question => Get(nameof(Common_Caption_Question));
        public static string Common_Caption_Info => Get(nameof(Common_Caption_Info));
        public static string Common_Caption_Warn => Get(nameof(Common_Caption_Warn));
        public static string Common_Caption_Error => Get(nameof(Common_Caption_Error));
    }
}
