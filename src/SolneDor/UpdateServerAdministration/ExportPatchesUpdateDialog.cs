/*
 * Copies export material into a folder the caller chose, on a BackgroundWorker, while a small
 * status form with a marquee bar stays open. The constructor stores its inputs and starts the
 * worker at once. DoWork copies either the patch files into a "patches" subfolder or the matching
 * x86 and x64 update files into an "updates" subfolder. It then copies the importer tool files
 * into the export root. Any exception stops the copying and becomes the worker's result, which the
 * completion handler shows before it closes the form.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using SolneDor.UpdateServer;
using SolneDor.TextResources;
using System.IO;
using SolneDor.Base;

namespace SolneDor.UpdateServerAdministration
{
    /// <summary>
    /// The form has no control box and no buttons, so in this code it closes only when the worker's
    /// completion handler calls Close.
    /// </summary>
    public class ExportPatchesUpdateDialog : Form
    {
        private IContainer components;
        private ProgressBar progressBar1;
        private Label StatusLabel;
        /// <summary>
        /// Target folder chosen by the caller; a blank value makes DoWork copy nothing at all.
        /// </summary>
        private String _exportPath = String.Empty;
        private BackgroundWorker ExportBackgroundWorker;

        /// <summary>
        /// The inputs are stored before RunWorkerAsync because DoWork reads them on the worker
        /// thread, and starting the worker earlier could let it see unset fields. The handlers are
        /// attached before the start so that completion is not missed.
        /// </summary>
        public ExportPatchesUpdateDialog(UpdateInformation info, UpdateInformation info64, PatchInformation patch, String exportPath, Boolean patches)
        {

            this.InitializeComponent();
            this.UpdateInfo = info;
            this.UpdateInfo64 = info64;
            this.PatchInfo = patch;
            _exportOfPatches = patches;
            _exportPath = exportPath;

            this.ExportBackgroundWorker.DoWork += new DoWorkEventHandler(ExportBackgroundWorker_DoWork);
            this.ExportBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(ExportBackgroundWorker_RunWorkerCompleted);
            this.ExportBackgroundWorker.WorkerReportsProgress = true;
            this.ExportBackgroundWorker.ProgressChanged += new ProgressChangedEventHandler(ExportBackgroundWorker_ProgressChanged);
            this.ExportBackgroundWorker.RunWorkerAsync();
            this.Cursor = Cursors.WaitCursor;
        }

        private void ExportBackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // The label shows whatever string a progress report carries; a non-string user state
            // leaves it blank, because the 'as' cast yields null.
            this.StatusLabel.Text = e.UserState as String;
        }

        private void ExportBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The dialog closes whether the export succeeded, failed or copied nothing. A failure,
            // handed on by DoWork as its result, is shown here on the dialog's own thread.
            if (e.Result is Exception ex)
                MessageBox.Show(this, ex.Message, Resource1.Common_Caption_Error);
            this.Close();
        }

        private void ExportBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // With a blank export path every step is skipped, including the importer copy, and
                // the form then closes with no message.
                if (!String.IsNullOrWhiteSpace(_exportPath))
                {
                    if (PatchInfo != null)
                    {
                        // Patches and updates are exclusive: true exports only the patch folder,
                        // false only the update files.
                        if (_exportOfPatches)
                        {
                            if (Directory.Exists(this._exportPath))
                            {
                                var path = FileUtils.CombinePath(_exportPath, "patches");

                                // CreateDirectory returns the folder if it already exists. Copies
                                // made with overwrite set replace files of the same name from an
                                // earlier export.
                                var directoryInfo = Directory.CreateDirectory(path);
                                if (directoryInfo.Exists)
                                {
                                    // Only the top-level files of the patch folder are copied;
                                    // subfolders are not walked. A missing patch folder makes
                                    // GetFiles throw, and the catch below handles it.
                                    foreach (var oldPatch in Directory.GetFiles(PatchInfo.Path))
                                    {
                                        FileInfo oFile = new FileInfo(oldPatch);
                                        if (oFile.Exists)
                                        {
                                            var pathToCopy = FileUtils.CombinePath(directoryInfo.FullName, oFile.Name);
                                            File.Copy(oldPatch, pathToCopy, true);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //Copy the Update only if user didnt selected the exporting of patches
                    if (!_exportOfPatches)
                    {
                        if (UpdateInfo != null)
                        {
                            if (Directory.Exists(_exportPath))
                            {
                                if (!String.IsNullOrWhiteSpace(this.UpdateInfo.Version))
                                {
                                    if (Directory.Exists(UpdateInfo.Path))
                                    {
                                        var path = FileUtils.CombinePath(_exportPath, "updates");

                                        var directoryInfo = Directory.CreateDirectory(path);
                                        if (directoryInfo.Exists)
                                        {
                                            // Candidates come from the parent of the update's
                                            // folder, not from the folder itself. A file is taken
                                            // only when its name contains both the version text
                                            // and "x86".
                                            var parent = new DirectoryInfo(UpdateInfo.Path).Parent;
                                            if (parent != null)
                                                foreach (var file in parent.GetFiles())
                                                {
                                                    if (file.Exists && file.Name.Contains(UpdateInfo.Version) && file.Name.Contains("x86"))
                                                    {
                                                        var pathToCopy = FileUtils.CombinePath(directoryInfo.FullName, file.Name);
                                                        File.Copy(file.FullName, pathToCopy, true);
                                                    }
                                                }
                                        }
                                    }
                                }
                            }
                        }
                        // The 64-bit pass repeats the same steps with "x64" and writes into the
                        // same "updates" folder. Each pass runs on its own, so a null entry for
                        // one architecture still lets the other be exported.
                        if (UpdateInfo64 != null)
                        {
                            if (Directory.Exists(_exportPath))
                            {
                                if (!String.IsNullOrWhiteSpace(this.UpdateInfo64.Version))
                                {
                                    if (Directory.Exists(UpdateInfo64.Path))
                                    {
                                        var path = FileUtils.CombinePath(_exportPath, "updates");

                                        var directoryInfo = Directory.CreateDirectory(path);
                                        if (directoryInfo.Exists)
                                        {
                                            var parent = new DirectoryInfo(UpdateInfo64.Path).Parent;
                                            if (parent != null)
                                                foreach (var file in parent.GetFiles())
                                                {
                                                    if (file.Exists && file.Name.Contains(UpdateInfo64.Version) && file.Name.Contains("x64"))
                                                    {
                                                        var pathToCopy = FileUtils.CombinePath(directoryInfo.FullName, file.Name);
                                                        File.Copy(file.FullName, pathToCopy, true);
                                                    }
                                                }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The importer tool files from the installation directory go straight into the
                    // export root, not into a subfolder, in both modes. This step does not check
                    // that the export path exists, so a missing target makes File.Copy throw and
                    // the error is reported.
                    var dir = new DirectoryInfo(SolneDor.Base.EnvironmentUtils.GetInstallationDirectory());
                    if (dir.Exists && (Directory.Exists(FileUtils.CombinePath(dir.FullName, "Tools", "Update", "UpdateService", "Importer"))))
                    {
                        var dirUpdateImporter = new DirectoryInfo(FileUtils.CombinePath(dir.FullName, "Tools", "Update","UpdateService", "Importer" ));
                        foreach (var file in dirUpdateImporter.GetFiles())
                        {
                            File.Copy(file.FullName, FileUtils.CombinePath(_exportPath, file.Name), true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Storing the exception as the result, instead of rethrowing it, leaves e.Error
                // empty; the completion handler looks only at Result.
                e.Result = ex;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Marquee style animates without a value, so the bar needs no progress updates.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportPatchesUpdateDialog));
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.StatusLabel = new System.Windows.Forms.Label();
            this.ExportBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // StatusLabel
            // 
            resources.ApplyResources(this.StatusLabel, "StatusLabel");
            this.StatusLabel.Name = "StatusLabel";
            // 
            // ExportPatchesUpdateDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(78)))), ((int)(((byte)(85)))));
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.StatusLabel);
            this.ForeColor = System.Drawing.Color.Silver;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ExportPatchesUpdateDialog";
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Public fields, set once by the constructor and read by DoWork on the worker thread.
        /// </summary>
        public UpdateInformation UpdateInfo;
        public UpdateInformation UpdateInfo64;
        public PatchInformation PatchInfo;
        /// <summary>
        /// True selects the patch export and false the update export; the importer tools are copied
        /// in either case.
        /// </summary>
        private bool _exportOfPatches;
    }
}
