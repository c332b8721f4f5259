/*
 * Copies the files from every listed patch and update directory, plus the importer files from the
 * installation, into one export directory. The copying runs on a BackgroundWorker that the
 * constructor starts, so the dialog stays responsive while it shows a marquee progress bar and a
 * wait cursor. DoWork never lets an exception escape; it returns it as the result instead.
 * RunWorkerCompleted then shows any error and closes the dialog, so the dialog always ends by
 * closing itself.
 */
using Lanratra.AutoUpdate.Base.Serializable;
using SolneDor.Base;
using SolneDor.UpdateServer;
using SolneDor.TextResources;
using System;
using System.ComponentModel;
using System.IO;
using System.IO.Abstractions;
using System.Windows.Forms;

namespace Lanratra.AutoUpdate.UpdateServer.Administration
{
    /// <summary>
    /// Export Updates and Patches for installation at clientside
    /// </summary>
    public partial class ExportPatchesUpdateDialog : Form
    {
        #region ------------------- Variables -------------------
        /// <summary>
        /// The target directory. It is created if missing, and every copied file lands directly in
        /// it.
        /// </summary>
        private readonly IDirectoryInfo _exportDirectoryInfo;
        private readonly IFileSystem _fileSystem;
        /// <summary>
        /// Either list may be null, and DoWork then skips that kind of file.
        /// </summary>
        private readonly UpdateListInformation _updateListInformation;
        private readonly PatchListInformation _patchListInformation;

        #endregion //Variables

        #region ------------------- Constructors -------------------
        public ExportPatchesUpdateDialog(IFileSystem fileSystem, UpdateListInformation updateListInformation, PatchListInformation patchListInformation,
            IDirectoryInfo exportDirectoryInfo)
        {
            InitializeComponent();

            _fileSystem = fileSystem;
            _updateListInformation = updateListInformation;
            _patchListInformation = patchListInformation;
            _exportDirectoryInfo = exportDirectoryInfo;

            // The handlers are attached before RunWorkerAsync so the completion event cannot be
            // missed.
            ExportBackgroundWorker.DoWork += ExportBackgroundWorker_DoWork;
            ExportBackgroundWorker.RunWorkerCompleted += ExportBackgroundWorker_RunWorkerCompleted;
            ExportBackgroundWorker.WorkerReportsProgress = true;
            ExportBackgroundWorker.ProgressChanged += ExportBackgroundWorker_ProgressChanged;
            ExportBackgroundWorker.RunWorkerAsync();
            // Set here, on the thread that owns the dialog, not in DoWork.
            Cursor = Cursors.WaitCursor;
        }
        #endregion //Constructors

        #region ------------------- BackgroundWorker Export -------------------
        private void ExportBackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Any UserState that is not a string clears the label, because `as` yields null.
            StatusLabel.Text = e.UserState as string;
        }

        private void ExportBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // DoWork catches its own exceptions and hands them on as the result, so this runs after
            // both success and failure, and shows the failure on the dialog's own thread.
            if (e.Result is Exception exception)
                MessageBox.Show(this, exception.Message, Resource1.Common_Caption_Error);
            // Runs after success and after failure alike, so the dialog closes in both cases.
            Close();
        }

        private void ExportBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Creating the directory first means the copy targets below exist.
                if (!_exportDirectoryInfo.Exists)
                {
                    _exportDirectoryInfo.Create();
                }

                if (_patchListInformation != null)
                {
                    foreach (PatchInformation tempPatchInformation in _patchListInformation.PatchList)
                    {
                        // Directory.GetFiles returns only the files directly in that directory. A
                        // missing path throws, which ends the whole export.
                        string[] patchFiles = _fileSystem.Directory.GetFiles(tempPatchInformation.Path);
                        // copy patches from patcheslist to export folder
                        foreach (string patchFile in patchFiles)
                        {
                            IFileInfo patchFileInfo = _fileSystem.FileInfo.New(patchFile);
                            if (patchFileInfo.Exists)
                            {
                                // Overwrite is on, so if two patches have a file with the same
                                // name, the one copied last stays in the export directory.
                                _fileSystem.File.Copy(patchFile,
                                _fileSystem.Path.Combine(_exportDirectoryInfo.FullName, patchFileInfo.Name), true);
                            }
                        }
                    }
                }

                if (_updateListInformation != null)
                {
                    // copy updates from updates list to export folder
                    foreach (UpdateInformation tempUpdateInformation in _updateListInformation.UpdateList)
                    {
                        // Updates are copied after the patches, so an update file overwrites a
                        // patch file with the same name.
                        string[] updateFiles = _fileSystem.Directory.GetFiles(tempUpdateInformation.Path);
                        foreach (string updateFile in updateFiles)
                        {
                            IFileInfo updateFileInfo = _fileSystem.FileInfo.New(updateFile);
                            if (updateFileInfo.Exists)
                            {
                                _fileSystem.File.Copy(updateFileInfo.FullName,
                                _fileSystem.Path.Combine(_exportDirectoryInfo.FullName, updateFileInfo.Name), true);
                            }
                        }
                    }
                }


                // A missing installation directory, or a missing importer folder under it, skips
                // the importer files without an error.
                IDirectoryInfo installationPathDirectoryInfo =
                    _fileSystem.DirectoryInfo.New(EnvironmentUtils.GetInstallationDirectory());

                if (installationPathDirectoryInfo.Exists)
                {
                    IDirectoryInfo importerDirectoryInfo = _fileSystem.DirectoryInfo.New(_fileSystem.Path.Combine(
                            installationPathDirectoryInfo.FullName, "Tools", "Update", "UpdateService", "Importer"));

                    // copy the importer files needed for the setup on the client
                    if (importerDirectoryInfo.Exists)
                    {
                        // Copy files from importer-dir
                        foreach (IFileInfo file in importerDirectoryInfo.GetFiles())
                        {
                            // The importer files go straight into the export directory, next to
                            // the patch and update files.
                            _fileSystem.File.Copy(file.FullName,
                                _fileSystem.Path.Combine(_exportDirectoryInfo.FullName, file.Name), true);
                        }
                    }
                }

            }
            catch (Exception exception)
            {
                // Export stops at the first failure, and any files already copied stay in the
                // export directory.
                e.Result = exception;
            }
        }
        #endregion //BackgroundWorker Export
    }
}
