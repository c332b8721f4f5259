/*
 * Thin wrappers around SharpZipLib. SetupZiplib switches entry names to Unicode and, on failure,
 * logs the exception and reports an Error code. Extraction goes through IArchiveExtractor, and the
 * factory hands out its only implementation.
 */
using System;
using ICSharpCode.SharpZipLib.Zip;

namespace SolneDor.Base
{
    public enum Error
    {
        OK = 0,
        ZIPLIB_SETUP_FAILED = 1,
    }

    public static class ZipUtils
    {
        /// <summary>
        /// Makes the zip library read and write entry names as Unicode.
        /// </summary>
        public static Error SetupZiplib()
        {
            try
            {
                ZipStrings.UseUnicode = true;
                return Error.OK;
            }
            catch (Exception e)
            {
                LoggerFactory.GetLogger(typeof(ZipUtils)).Error(nameof(SetupZiplib), e.Message);
                // The exception is not rethrown, so callers learn of the failure only from this
                // code.
                return Error.ZIPLIB_SETUP_FAILED;
            }
        }
    }

    public interface IArchiveExtractor
    {
        void ExtractArchive(string archive, string folder);
    }

    public static class ArchiveExtractorFactory
    {
        public static IArchiveExtractor CreateSharpZipLibExtractor() => new SharpZipLibExtractor();

        private class SharpZipLibExtractor : IArchiveExtractor
        {
            public void ExtractArchive(string archive, string folder)
            {
                new FastZip().ExtractZip(archive, folder, null);
            }
        }
    }
}
