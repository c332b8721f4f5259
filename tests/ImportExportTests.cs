/*
 * Tests that the administration GUI imports update packages into the running server and exports
 * stored update and patch archives. Package builds a zip from a temporary content folder that
 * holds an MSI made by the external msibuild tool, a prerequisites folder and a readme. The import
 * test feeds that zip together with a renamed copy, then reads the stored result back from the
 * server over its port. The export test seeds the server's data folders and version information
 * directly, then checks which archives each export copies. Both tests use the one shared
 * TestServer.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using SolneDor.UpdateServer;
using SolneDor.UpdateServerAdministration;
using Xunit;

namespace SolneDor.Tests
{
    public class ImportExportTests
    {
        /// <summary>
        /// An update package as the manufacturer ships it: the product's MSI (built with msitools),
        /// the setup prerequisites and one more file.
        /// </summary>
        private static string Package(string name, string version)
        {
            // The content folder sits inside a fresh temp folder, so the zip written beside it
            // later is not part of the tree being zipped.
            string content = Directory.CreateDirectory(Path.Combine(TestServer.TempFolder(), "content")).FullName;
            Directory.CreateDirectory(Path.Combine(content, "ISSetupPrerequisites"));
            File.WriteAllText(Path.Combine(content, "ISSetupPrerequisites", "runtime.txt"), "runtime");
            File.WriteAllText(Path.Combine(content, "readme.txt"), "readme " + version);
            // Creates the MSI with a Property table whose ProductVersion row holds the given
            // version; import reads the version from there.
            var msibuild = Process.Start(new ProcessStartInfo("msibuild", "\"" + Path.Combine(content, "SolneDor_Cayuga.msi") + "\"" +
                " -q \"CREATE TABLE `Property` (`Property` CHAR(72) NOT NULL, `Value` LONGCHAR NOT NULL PRIMARY KEY `Property`)\"" +
                " -q \"INSERT INTO `Property` (`Property`, `Value`) VALUES ('ProductVersion', '" + version + "')\"") { UseShellExecute = false });
            // The MSI must exist before the folder is zipped.
            msibuild.WaitForExit();
            string package = Path.Combine(Path.GetDirectoryName(content), name);
            // Recursive with an empty filter, so all files go in, with ISSetupPrerequisites kept
            // as a subfolder.
            new FastZip().CreateZip(package, content, true, "");
            return package;
        }

        [Fact]
        public void ImportedPackageSetsTheServersUpdateInformation()
        {
            // The name follows the SolneDor_V<version>_x86 pattern that marks a file as an update
            // package.
            string package = Package("SolneDor_V5.2.1.7_x86.zip", "5.2.1.7");
            // Same content under a name that is not an update file name; it must not end up among
            // the server's downloads.
            string other = Path.Combine(Path.GetDirectoryName(package), "Other_x86.zip");
            File.Copy(package, other);

            using (var gui = new AdminGui())
                gui.ImportUpdate(new[] { package, other });

            // Read through the server's port, so this checks what the server stored, not the GUI's
            // own state.
            UpdateInformation info = new UpdateServerGUIClient(TestServer.Configuration.Port).GetUpdateInformation();
            Assert.Equal("5.2.1.7", info.Version);
            Assert.True(info.Available);
            // The prerequisites folder is expected to arrive in the update path as a separate zip.
            Assert.True(File.Exists(Path.Combine(info.Path, "ISSetupPrerequisites.zip")));
            var files = Directory.GetFiles(info.Path).Select(Path.GetFileName).OrderBy(name => name);
            // Each Md5sum entry carries the file name in its second semicolon-separated field, and
            // the names must match the folder's files exactly.
            Assert.Equal(files, info.Md5sum.Select(entry => entry.Split(';')[1]).OrderBy(name => name));
            Assert.Contains("SolneDor_Cayuga.msi", files);
            string downloads = Path.Combine(TestServer.DataFolder, "updates");
            Assert.True(File.Exists(Path.Combine(downloads, "SolneDor_V5.2.1.7_x86.zip")));
            Assert.False(File.Exists(Path.Combine(downloads, "Other_x86.zip")));

            // The usual form of a folder, without a separator at its end, finds the MSI too.
            string folder = Directory.CreateDirectory(Path.Combine(TestServer.TempFolder(), "x86")).FullName;
            var info64 = new UpdateInformation { Path = Directory.CreateDirectory(Path.Combine(TestServer.TempFolder(), "x64")).FullName };
            using (var import = new PerformUpdateOrPatchImport(new UpdateInformation { Path = folder }, info64, Path.GetDirectoryName(folder), new[] { package }))
            {
                import.ShowDialog();
                // The version comes from the ProductVersion property written into the MSI.
                Assert.Equal("5.2.1.7", import.UpdateInfo.Version);
            }
        }

        [Fact]
        public void UpdatePackagesOrPatchesAreExported()
        {
            string downloads = Path.Combine(TestServer.DataFolder, "updates");
            foreach (string name in new[] { "SolneDor_V6.0.1_x86.zip", "SolneDor_V6.0.2_x64.zip", "SolneDor_V6.0.0_x86.zip" })
                File.WriteAllText(Path.Combine(downloads, name), name);
            File.WriteAllText(Path.Combine(TestServer.DataFolder, "patches", "P_Export.zip"), "patch");
            // x86 is set to 6.0.1 and x64 to 6.0.2, so the export should take only those two
            // archives and leave out 6.0.0.
            TestServer.Server.SetUpdateInformation(new UpdateInformation { Version = "6.0.1" }, new UpdateInformation { Version = "6.0.2" }, null);
            string updates = TestServer.TempFolder(), patches = TestServer.TempFolder();

            using (var gui = new AdminGui())
            {
                // False exports updates and true exports patches, each into its own subfolder of
                // the target.
                gui.Export(updates, false);
                gui.Export(patches, true);
            }
            Assert.Equal(new[] { "SolneDor_V6.0.1_x86.zip", "SolneDor_V6.0.2_x64.zip" },
                Directory.GetFiles(Path.Combine(updates, "updates")).Select(Path.GetFileName).OrderBy(name => name));
            Assert.False(Directory.Exists(Path.Combine(updates, "patches")));
            Assert.True(File.Exists(Path.Combine(patches, "patches", "P_Export.zip")));
            Assert.False(Directory.Exists(Path.Combine(patches, "updates")));
        }
    }
}
