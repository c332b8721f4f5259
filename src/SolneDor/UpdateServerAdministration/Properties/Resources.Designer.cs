using System.Drawing;
using System.Resources;

namespace SolneDor.UpdateServerAdministration.Properties
{
    /// <summary>
    /// The program's images; its texts are read by name through ResourceManager.
    /// </summary>
    public class Resources
    {
        private static ResourceManager _resourceManager;

        public static ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new ResourceManager("SolneDor.UpdateServerAdministration.Properties.Resources", typeof(Resources).Assembly));

        private static Bitmap Get(string name) => (Bitmap)ResourceManager.GetObject(name);

        public static Bitmap client_16 => Get(nameof(client_16));
        public static Bitmap error_16 => Get(nameof(error_16));
        public static Bitmap red_ball => Get(nameof(red_ball));
        public static Bitmap yellow_ball => Get(nameof(yellow_ball));
        public static Bitmap green_ball => Get(nameof(green_ball));
        public static Bitmap folded_red => Get(nameof(folded_red));
        public static Bitmap folded_yellow => Get(nameof(folded_yellow));
        public static Bitmap folded_green => Get(nameof(folded_green));
        public static Bitmap folded_16 => Get(nameof(folded_16));
        public static Bitmap unfolded_16 => Get(nameof(unfolded_16));
    }
}
