/*
 * Imports new 32-bit and 64-bit update packages on a BackgroundWorker while a small marquee dialog
 * shows status text. The constructor starts the worker. DoWork first copies the selected package
 * files into the download directory. Then, for each architecture, it extracts at most one matching
 * zip and flattens its contents into that architecture's Path. After that it zips the
 * ISSetupPrerequisites folder, reads ProductVersion from the MSI and records an MD5 list. Finally
 * it replaces UpdateInfo or UpdateInfo64 with a new object. RunWorkerCompleted shows any error and
 * closes the dialog, so both public fields hold their final values only once it has closed.
 */
using ICSharpCode.SharpZipLib.Zip;
using SolneDor.Base;
using SolneDor.TextResources;
using SolneDor.UpdateServer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using WindowsInstaller;

namespace SolneDor.UpdateServerAdministration
{
    /// <summary>
    /// Helper class to perform the import in a backround worker while the import
    /// info dialog is shown.
    /// </summary>
    public class PerformUpdateOrPatchImport : Form
    {
        /// <summary>
        /// Information about the new 32 bit update
        /// </summary>
        public UpdateInformation UpdateInfo;

        /// <summary>
        /// Information about the new 64 bit update
        /// </summary>
        public UpdateInformation UpdateInfo64;

        /// <summary>
        /// List of the new update files including 32 and 64 bit
        /// </summary>
        private string[] _newUpdateFiles;

        private IContainer components;
        private ProgressBar progressBar1;
        private Label label1;
        /// <summary>
        /// Created in InitializeComponent and wired in the constructor. All status text goes
        /// through its ReportProgress calls.
        /// </summary>
        private BackgroundWorker ImportBackgroundWorker;
        /// <summary>
        /// Shows the message of each ReportProgress call.
        /// </summary>
        private Label StatusLabel;

        /// <summary>
        /// Directory to which the new update files are copied
        /// </summary>
        private string _updateDownloadDirectory = string.Empty;

        /// <summary>
        /// Name of the cayuga msi file
        /// </summary>
        private readonly string _msiFileName = "SolneDor_Cayuga.msi";

        /// <summary>
        /// Constructor of the perform update import dialog
        /// </summary>
        /// <param name="info">Update information of the 32 bit version</param>
        /// <param name="info64">Update information of the 64 bit version</param>
        /// <param name="updateDownloadDirectory">Directory to wich the new update files should be store</param>
        /// <param name="newFiles">List of new update files to import</param>
        public PerformUpdateOrPatchImport(UpdateInformation info, UpdateInformation info64, string updateDownloadDirectory, string[] newFiles)
        {
            InitializeComponent();
            UpdateInfo = info;
            UpdateInfo64 = info64;
            _updateDownloadDirectory = updateDownloadDirectory;
            _newUpdateFiles = newFiles;


            // The handlers are attached before RunWorkerAsync so no event is missed. The work
            // starts at construction, not when the dialog is shown.
            ImportBackgroundWorker.DoWork += ImportBackgroundWorker_DoWork;
            ImportBackgroundWorker.RunWorkerCompleted += ImportBackgroundWorker_RunWorkerCompleted;

            // ReportProgress throws InvalidOperationException unless this is true, and DoWork
            // calls it throughout.
            ImportBackgroundWorker.WorkerReportsProgress = true;
            ImportBackgroundWorker.ProgressChanged += ImportBackgroundWorker_ProgressChanged;
            ImportBackgroundWorker.RunWorkerAsync();


            Cursor = Cursors.WaitCursor;
        }

        /// <summary>
        /// Report BackgroundWorker Mehode die eine Meldung des Background Workers darstellt
        /// </summary>
        /// <param name="sender">-</param>
        /// <param name="e">erhält die Statusausgabe</param>
        private void ImportBackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Any state that is not a string sets the text to null.
            StatusLabel.Text = e.UserState as string;
        }

        /// <summary>
        /// Run Completed Methode - Closed das Worker Fenster
        /// </summary>
        /// <param name="sender">-</param>
        /// <param name="e">-</param>
        private void ImportBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // This runs after DoWork has ended, whether it finished or threw, so UpdateInfo and
            // UpdateInfo64 hold their final values here. An exception of DoWork is shown.
            if (e.Error != null)
                MessageBox.Show(this, e.Error.Message, Resource1.Common_Caption_Error);
            Cursor = Cursors.Default;
            // Hiding first and then closing ends the dialog after the import.
            Visible = false;
            Close();
        }

        /// <summary>
        /// Update Import Prozess im Background laufen lassen - arbietet Update File ab 32bit oder 64bit
        /// </summary>
        /// <param name="sender">-</param>
        /// <param name="e">-</param>
        private void ImportBackgroundWorker_DoWork(object sender, DoWorkEventArgs e) {
            // The result is kept until the prerequisites zip is built. If setup failed, that zip
            // is not created and the final check may reset the update info.
            var zipLibError = ZipUtils.SetupZiplib();

            ImportBackgroundWorker.ReportProgress(0, "Checking the selected files for a valid update...");
            // A file is skipped without notice if it is missing, fails the package name check, or
            // has neither "x86" nor "x64" in its path. Existing copies are overwritten.
            foreach (var filename in _newUpdateFiles)
            {
                FileInfo fileInfo = new FileInfo(filename);
                if (fileInfo.Exists)
                {
                    if (ProductHelper.IsValidUpdateFilePackage(filename))
                    {
                        if (filename.Contains("x86") || filename.Contains("x64"))
                        {
                            File.Copy(filename, FileUtils.CombinePath(_updateDownloadDirectory, fileInfo.Name), true);
                        }
                    }
                }
            }

            bool x64 = false;
            bool x86 = false;

            // The 32-bit import runs only when Path is set and the directory exists.
            if (UpdateInfo != null && UpdateInfo.Path != null && !UpdateInfo.Path.Equals(string.Empty))
            {
                if (Directory.Exists(UpdateInfo.Path))
                {
                    // new DateTime() is DateTime.MinValue.
                    UpdateInfo.UpdateDateTime = new DateTime();
                    if (!UpdateInfo.Path.Equals(string.Empty))
                    {

                        string[] zipFiles = Directory.GetFiles(this._updateDownloadDirectory, "*.zip");
                        foreach (string zipFile in zipFiles)
                        {
                            if (ProductHelper.IsValidUpdateFilePackage(zipFile))
                            {
                                bool update32bit = true;
                                // update32bit is true when the zip name already contains the
                                // current Version, so such a zip is treated as already imported.
                                // For example, with Version "1.2.0", "Pkg_x86_1.3.0.zip" gets
                                // false and may be imported, while "Pkg_x86_1.2.0.zip" is skipped.
                                // An empty Version lets any x86 zip through.
                                if (string.IsNullOrWhiteSpace(UpdateInfo.Version))
                                {
                                    update32bit = false;
                                }
                                else
                                {
                                    if (zipFile.Contains(UpdateInfo.Version))
                                    {
                                        update32bit = true;
                                    }
                                    else
                                    {
                                        update32bit = false;
                                    }
                                }
                                if (zipFile.Contains("x86") && !update32bit)
                                {
                                    bool found = false;
                                    // Substring match of each selected file's name in the zip's
                                    // full path. Only zips the user picked this time are imported,
                                    // not older ones lying in the download directory.
                                    foreach (var filename in _newUpdateFiles)
                                    {
                                        FileInfo fileInfo = new FileInfo(filename);
                                        if (zipFile.Contains(fileInfo.Name))
                                        {
                                            found = true;
                                            break;
                                        }
                                    }
                                    if (found)
                                    {
                                        ImportBackgroundWorker.ReportProgress(0, "New update files for 32 bit found, importing the files...");

                                        IArchiveExtractor extractor = ArchiveExtractorFactory.CreateSharpZipLibExtractor();
                                        string zipFileName = new FileInfo(zipFile).Name;
                                        // A blank name leaves the zip loop without setting x86, so
                                        // nothing is imported for 32 bit.
                                        if (string.IsNullOrWhiteSpace(zipFileName))
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            // Extracts into a subfolder of Path named after the
                                            // whole zip file name, extension included.
                                            extractor.ExtractArchive(zipFile, FileUtils.CombinePath(UpdateInfo.Path, zipFileName));

                                            string sourceFolder = FileUtils.CombinePath(UpdateInfo.Path, zipFileName);
                                            string destinationFolder = UpdateInfo.Path;

                                            Array.ForEach(Directory.GetFiles(sourceFolder, "*", SearchOption.AllDirectories),
                                                originalFileLocation =>
                                                {
                                                    var originalFileInfo = new FileInfo(originalFileLocation);
                                                    // Swaps the extraction folder prefix for Path, which
                                                    // moves every file up one level while keeping its
                                                    // subfolders. For example,
                                                    // "C:\U32\Pkg_x86.zip\bin\a.dll" becomes
                                                    // "C:\U32\bin\a.dll".
                                                    var destFileInfo = new FileInfo(originalFileLocation.Replace(sourceFolder, destinationFolder));
                                                    Directory.CreateDirectory(destFileInfo.DirectoryName);
                                                    // An existing target is removed because MoveTo does
                                                    // not overwrite. If the delete fails, the error is
                                                    // ignored, MoveTo then throws, and DoWork ends with
                                                    // that exception shown by RunWorkerCompleted.
                                                    try
                                                    {
                                                        if (destFileInfo.Exists)
                                                        {
                                                            destFileInfo.Delete();
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    ImportBackgroundWorker.ReportProgress(0, "New update files for 32 bit found, importing the files...(" + destFileInfo.Name + ")");
                                                    originalFileInfo.MoveTo(destFileInfo.FullName);
                                                });
                                            // Removes the emptied extraction folder. Failures
                                            // leave it in place without error.
                                            try
                                            {
                                                Directory.Delete(sourceFolder, true);
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        // Only the first matching zip is imported for 32 bit. The
                                        // break skips any later ones.
                                        x86 = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Mirrors the 32-bit block with "x64", UpdateInfo64 and the x64 flag.
            if (UpdateInfo64.Path != null && !UpdateInfo64.Path.Equals(string.Empty))
            {
                if (Directory.Exists(UpdateInfo64.Path))
                {
                    UpdateInfo64.UpdateDateTime = new DateTime();
                    if (!UpdateInfo64.Path.Equals(string.Empty))
                    {

                        string[] zipFiles = Directory.GetFiles(this._updateDownloadDirectory, "*.zip");
                        foreach (string zipFile in zipFiles)
                        {
                            if (ProductHelper.IsValidUpdateFilePackage(zipFile))
                            {
                                bool update64bit = true;
                                if (string.IsNullOrWhiteSpace(UpdateInfo64.Version))
                                {
                                    update64bit = false;
                                }
                                else
                                {
                                    if (zipFile.Contains(UpdateInfo64.Version))
                                    {
                                        update64bit = true;
                                    }
                                    else
                                    {
                                        update64bit = false;
                                    }
                                }
                                // As for 32 bit, the zip must contain "x64", must not contain the
                                // current 64-bit Version, and must match a selected file.
                                if (zipFile.Contains("x64") && !update64bit)
                                {
                                    bool found = false;
                                    foreach (var filename in _newUpdateFiles)
                                    {
                                        FileInfo fileInfo = new FileInfo(filename);
                                        if (zipFile.Contains(fileInfo.Name))
                                        {
                                            found = true;
                                            break;
                                        }
                                    }
                                    if (found)
                                    {
                                        ImportBackgroundWorker.ReportProgress(0, "New update files for 64 bit found, importing the files...");

                                        IArchiveExtractor extractor = ArchiveExtractorFactory.CreateSharpZipLibExtractor();
                                        string zipFileName = new FileInfo(zipFile).Name;
                                        if (string.IsNullOrWhiteSpace(zipFileName))
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            extractor.ExtractArchive(zipFile, FileUtils.CombinePath(UpdateInfo64.Path, zipFileName));

                                            string sourceFolder = FileUtils.CombinePath(UpdateInfo64.Path, zipFileName);
                                            string destinationFolder = UpdateInfo64.Path;

                                            Array.ForEach(Directory.GetFiles(sourceFolder, "*", SearchOption.AllDirectories),
                                                originalFileLocation =>
                                                {
                                                    var originalFileInfo = new FileInfo(originalFileLocation);
                                                    var destFileInfo = new FileInfo(originalFileLocation.Replace(sourceFolder, destinationFolder));
                                                    Directory.CreateDirectory(destFileInfo.DirectoryName);
                                                    try
                                                    {
                                                        if (destFileInfo.Exists)
                                                        {
                                                            destFileInfo.Delete();
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    ImportBackgroundWorker.ReportProgress(0, "New update files for 64 bit found, importing the files...(" + destFileInfo.Name + ")");
                                                    originalFileInfo.MoveTo(destFileInfo.FullName);
                                                });
                                            try
                                            {
                                                Directory.Delete(sourceFolder, true);
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        x64 = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Builds a fresh object from Path alone. Version, Md5sum, Available and UpdateDateTime
            // are set below, and no other field of the old UpdateInfo is copied.
            if (x86)
            {
                UpdateInformation info = new UpdateInformation();
                info.Path = UpdateInfo.Path;
                info.UpdateDateTime = new System.DateTime();
                if (!string.IsNullOrWhiteSpace(info.Path))
                {
                    //Zip ISSetupPrerequisites
                    if (zipLibError == Error.OK)
                    {
                        ImportBackgroundWorker.ReportProgress(0, "Preparing files for 32 bit update...");
                        FastZip fastZip = new FastZip();
                        // Recursively zips the ISSetupPrerequisites folder under Path into
                        // ISSetupPrerequisites.zip next to it. Empty filters include every file
                        // and folder.
                        fastZip.CreateZip(FileUtils.CombinePath(info.Path, "ISSetupPrerequisites.zip"), FileUtils.CombinePath(info.Path, "ISSetupPrerequisites"), true, "", "");
                    }

                    // Windows Installer is created late-bound through its ProgID (COM on Windows; on
                    // Mono the class of the program or beside it whose ProgId fits).
                    Installer installer = (Installer)Microsoft.VisualBasic.Interaction.CreateObject("WindowsInstaller.Installer");
                    try
                    {
                        // Mode 0 opens the database read-only. The MSI lies in Path, which may end
                        // with a separator or not.
                        Database database = installer.OpenDatabase(FileUtils.CombinePath(info.Path, _msiFileName), 0);
                        // Windows Installer SQL on the Property table. A record's fields are
                        // 1-based, so row[1] is the Value column.
                        string query = "SELECT `Value` FROM `Property` WHERE `Property` = 'ProductVersion'";
                        WindowsInstaller.View view = database.OpenView(query);
                        view.Execute(null);

                        WindowsInstaller.Record row = view.Fetch();
                        // If a row is found, Version gets the MSI ProductVersion. Any exception in
                        // this block is swallowed, which leaves Version at its default.
                        if (row != null)
                        {
                            info.Version = row[1];
                            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(row);
                        }
                        else
                        {
                            view.Close();
                            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(view);
                            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(database);
                            installer = null;
                        }
                        view.Close();
                        System.Runtime.InteropServices.Marshal.FinalReleaseComObject(view);

                        try
                        {
                            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(database);
                            installer = null;
                        }
                        catch (Exception) { }
                    }
                    catch (Exception)
                    {
                    }

                    // Only files directly in Path are hashed, not subfolders. The new
                    // ISSetupPrerequisites.zip and the MSI are included.
                    string[] filenames = Directory.GetFiles(info.Path);
                    List<string> md5SumList = new List<string>();
                    ImportBackgroundWorker.ReportProgress(0, "Generating hash sums for 32 bit...");
                    foreach (string file in filenames)
                    {
                        FileInfo fileInfo = new FileInfo(file);
                        if (fileInfo.Exists)
                        {
                            string md5 = ComputeMd5Sum(fileInfo.FullName);
                            ImportBackgroundWorker.ReportProgress(0, "Generating hash sums for 32 bit...(" + fileInfo.Name + ")");
                            // Each entry has the form "hash;name", for example "<32 lowercase hex
                            // digits>;SolneDor_Cayuga.msi".
                            md5SumList.Add(md5 + ";" + fileInfo.Name);
                        }
                    }

                    info.Md5sum = md5SumList.ToArray();
                    // Set even when the version could not be read.
                    info.Available = true;

                    UpdateInfo = info;
                }
            }
            // Same steps as for 32 bit, applied to UpdateInfo64's Path.
            if (x64)
            {
                UpdateInformation info = new UpdateInformation();
                info.Path = UpdateInfo64.Path;
                info.UpdateDateTime = new System.DateTime();
                if (!string.IsNullOrWhiteSpace(info.Path))
                {
                    //Zip ISSetupPrerequisites
                    if (zipLibError == Error.OK)
                    {
                        ImportBackgroundWorker.ReportProgress(0, "Preparing files for 64 bit update...");
                        FastZip fastZip = new FastZip();
                        fastZip.CreateZip(FileUtils.CombinePath(info.Path, "ISSetupPrerequisites.zip"), FileUtils.CombinePath(info.Path, "ISSetupPrerequisites"), true, "", "");
                    }

                    Installer installer = (Installer)Microsoft.VisualBasic.Interaction.CreateObject("WindowsInstaller.Installer");
                    try
                    {
                        Database database = installer.OpenDatabase(FileUtils.CombinePath(info.Path, _msiFileName), 0);
                        string query = "SELECT `Value` FROM `Property` WHERE `Property` = 'ProductVersion'";
                        WindowsInstaller.View view = database.OpenView(query);
                        view.Execute(null);

                        WindowsInstaller.Record row = view.Fetch();
                        if (row != null)
                        {
                            info.Version = row[1];
                            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(row);
                        }
                        else
                        {
                            view.Close();
                            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(view);
                            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(database);
                            installer = null;
                        }
                        view.Close();
                        System.Runtime.InteropServices.Marshal.FinalReleaseComObject(view);
                        try
                        {
                            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(database);
                            installer = null;
                        }
                        catch (Exception) { }
                    }
                    catch (Exception)
                    {
                    }

                    string[] filenames = Directory.GetFiles(info.Path);
                    List<string> md5SumList = new List<string>();
                    ImportBackgroundWorker.ReportProgress(0, "Generating hash sums for 64 bit...");
                    foreach (string file in filenames)
                    {
                        FileInfo fileInfo = new FileInfo(file);
                        if (fileInfo.Exists)
                        {
                            string md5 = ComputeMd5Sum(fileInfo.FullName);
                            ImportBackgroundWorker.ReportProgress(0, "Generating hash sums for 64 bit...(" + fileInfo.Name + ")");
                            md5SumList.Add(md5 + ";" + fileInfo.Name);
                        }
                    }

                    info.Md5sum = md5SumList.ToArray();
                    info.Available = true;

                    UpdateInfo64 = info;
                }
            }

            // Without ISSetupPrerequisites.zip, which is missing for example when zip setup
            // failed, the imported info is replaced by an empty one: blank Path and Version, and
            // no hashes. This check runs only for an architecture that was imported.
            if (x86 && !UpdateInfo.Path.Equals(string.Empty))
            {
                if (!File.Exists(FileUtils.CombinePath(UpdateInfo.Path, "ISSetupPrerequisites.zip")))
                {
                    UpdateInfo = new UpdateInformation();
                    UpdateInfo.Path = "";
                    UpdateInfo.Md5sum = new string[] { };
                    UpdateInfo.Version = "";
                }
            }
            // Same reset for 64 bit when its prerequisites zip is missing.
            if (x64 && !UpdateInfo64.Path.Equals(string.Empty))
            {
                if (!File.Exists(FileUtils.CombinePath(UpdateInfo64.Path, "ISSetupPrerequisites.zip")))
                {
                    UpdateInfo64 = new UpdateInformation();
                    UpdateInfo64.Path = "";
                    UpdateInfo64.Md5sum = new string[] { };
                    UpdateInfo64.Version = "";
                }
            }
        }

        /// <summary>
        /// Md5 Summe berechnen
        /// </summary>
        /// <param name="file">Name der Datei zu der die Md5 Summe berechnet werden soll</param>
        /// <returns>die berechnete Md5 Summe</returns>
        private string ComputeMd5Sum(string file)
        {
            // The file is read whole to hash it. The stream is closed once the hash is computed.
            var stream = File.OpenRead(file);
            var cryptoServiceProvider = new MD5CryptoServiceProvider();
            var hash = cryptoServiceProvider.ComputeHash(stream);
            stream.Close();
            // Turns the 16 hash bytes into 32 lowercase hex digits. For example, bytes 0x0A,0xFF
            // give "0A-FF", which becomes "0aff".
            return BitConverter.ToString(hash).Replace("-", "").ToLower();
        }

        /// <summary>
        /// Releases the resources of the dialog
        /// </summary>
        /// <param name="disposing">true if managed resources should be released</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The marquee progress bar ignores the percent passed to ReportProgress, which is always
        /// 0. ControlBox false removes the title-bar close box. Only RunWorkerCompleted closes the
        /// dialog.
        /// </summary>
        private void InitializeComponent()
        {
            progressBar1 = new ProgressBar();
            label1 = new Label();
            ImportBackgroundWorker = new BackgroundWorker();
            StatusLabel = new Label();
            SuspendLayout();
            // progressBar1
            progressBar1.ImeMode = ImeMode.NoControl;
            progressBar1.Location = new Point(19, 61);
            progressBar1.Name = "progressBar1";
            progressBar1.Size = new Size(529, 23);
            progressBar1.Style = ProgressBarStyle.Marquee;
            progressBar1.TabIndex = 4;
            // label1
            label1.ImeMode = ImeMode.NoControl;
            label1.Location = new Point(16, 13);
            label1.Name = "label1";
            label1.Size = new Size(540, 20);
            label1.TabIndex = 3;
            label1.Text = "Import may take several minutes. Do not interrupt this process.";
            // StatusLabel
            StatusLabel.Location = new Point(16, 35);
            StatusLabel.Name = "StatusLabel";
            StatusLabel.Size = new Size(532, 23);
            StatusLabel.TabIndex = 5;
            // PerformUpdateOrPatchImport
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.FromArgb(75, 78, 85);
            ClientSize = new Size(572, 96);
            ControlBox = false;
            Controls.Add(StatusLabel);
            Controls.Add(progressBar1);
            Controls.Add(label1);
            ForeColor = Color.Silver;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "PerformUpdateOrPatchImport";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Import";
            ResumeLayout(false);
        }
    }
}
