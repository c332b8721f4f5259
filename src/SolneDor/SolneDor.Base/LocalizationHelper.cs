using System.Globalization;
using SolneDor.TextResources;

namespace SolneDor.Base
{
    public static class LocalizationHelper
    {
        /// <summary>
        /// The languages the programs have texts for.
        /// </summary>
        public static CultureInfo[] AllCultures => new[] { new CultureInfo("en"), new CultureInfo("de") };

        /// <summary>
        /// Whether texts for the culture's language can be found: English is built in, other
        /// languages need their satellite assembly.
        /// </summary>
        public static bool IsValidCulture(CultureInfo culture)
        {
            return culture.TwoLetterISOLanguageName == "en"
                || Resource1.ResourceManager.GetResourceSet(culture, true, false) != null;
        }
    }
}
