/*
 * Tests shared library helpers: file names attached to features and OEMs by attributes,
 * recognition of update package names, XML storage of settings through ConfigurationUtils, and zip
 * extraction through SharpZipLib.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using ICSharpCode.SharpZipLib.Zip;
using SolneDor.Base;
using SolneDor.Base.Configuration;
using SolneDor.UpdateServer.Enums;
using SolneDor.UpdateServerAdministration;
using Xunit;

namespace SolneDor.Tests
{
    public class LibraryTests
    {
        [Fact]
        public void AttributesNameFilesPerFeatureAndOem()
        {
            // The attributes are read by reflection from the enum field itself, and Single then
            // demands exactly one of them for ZALDALIA.
            var patchNames = typeof(Feature).GetField(nameof(Feature.NATIVE_CLIENT_X86)).GetCustomAttributes<PatchFileNameAttribute>().ToList();
            Assert.Equal(5, patchNames.Count);
            Assert.Equal("_ManualZaldaLia_", patchNames.Single(name => name.Oem == Oem.ZALDALIA).FileName);
            Assert.Equal("VMS_SetupPackage_V", OemExtension.GetUpdateFileName(Oem.LANRATRA_VMS));
        }

        [Fact]
        public void UpdatePackagesAreRecognizedByTheUpdateFileNames()
        {
            // A leading folder in the path does not stop the name from being recognized.
            Assert.True(ProductHelper.IsValidUpdateFilePackage("/in/SolneDor_V5.2.1.7_x86.zip"));
            Assert.True(ProductHelper.IsValidUpdateFilePackage("OcularisRecorder_V3_x64.zip"));
            Assert.True(ProductHelper.IsValidUpdateFilePackage("VMS_SetupPackage_V1_x64.zip"));
            // A name without a known update file prefix is rejected, and so is a blank string.
            Assert.False(ProductHelper.IsValidUpdateFilePackage("Unspecific_x86.zip"));
            Assert.False(ProductHelper.IsValidUpdateFilePackage(" "));
        }

        [Fact]
        public void ConfigurationIsStoredAndLoadedAsXml()
        {
            string file = Path.Combine(TestServer.TempFolder(), "setting.xml");
            var utils = new ConfigurationUtils<AdminGUISetting> { FileName = file };
            // Loading a file that does not exist yet returns null.
            Assert.Null(utils.LoadFromFile());
            Assert.True(utils.StoreToFile(new AdminGUISetting { LCID = 1031 }));
            Assert.Equal(1031, utils.LoadFromFile().LCID);
            // The path runs through an existing file, so no folder can be made there; StoreToFile
            // reports false.
            Assert.False(new ConfigurationUtils<AdminGUISetting> { FileName = Path.Combine(file, "no", "folder") }.StoreToFile(new AdminGUISetting()));
        }

        [Fact]
        public void ArchiveIsExtracted()
        {
            string folder = TestServer.TempFolder();
            Directory.CreateDirectory(Path.Combine(folder, "in", "sub"));
            File.WriteAllText(Path.Combine(folder, "in", "sub", "a.txt"), "content");
            // Zipping "in" recursively gives the archive an entry for sub/a.txt.
            new FastZip().CreateZip(Path.Combine(folder, "a.zip"), Path.Combine(folder, "in"), true, "");

            // SetupZiplib has to report OK before the extractor is used.
            Assert.Equal(Error.OK, ZipUtils.SetupZiplib());
            ArchiveExtractorFactory.CreateSharpZipLibExtractor().ExtractArchive(Path.Combine(folder, "a.zip"), Path.Combine(folder, "out"));
            // The folder structure inside the archive is kept on extraction.
            Assert.Equal("content", File.ReadAllText(Path.Combine(folder, "out", "sub", "a.txt")));
        }
    }
}
