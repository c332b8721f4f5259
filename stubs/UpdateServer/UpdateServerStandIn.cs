// Stand-in for the SolneDor update server's state: clients and groups in memory, updates and
// patches in a data folder, and the folder online/ in it standing in for the manufacturer's
// download server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using SolneDor.UpdateServer;

namespace UpdateServer
{
    public class UpdateServerStandIn : MarshalByRefObject, ISolneDorUpdateServerGui, SolneDorUpdateServer
    {
        private const string DefaultGroup = "default";

        private readonly object _lock = new object();
        private readonly List<Group> _groups = new List<Group> { new Group { GroupName = DefaultGroup } };
        private readonly string _updates, _updates32, _updates64, _patches, _online;
        private UpdateInformation _update, _update64;
        private PatchInformation _patch;
        private readonly DownloadProgress _updateProgress = new DownloadProgress();
        private readonly DownloadProgress _patchProgress = new DownloadProgress();
        private readonly List<string> _downloaded = new List<string>();
        private DateTime _lastDownload, _lastConnect;

        public UpdateServerStandIn(string dataFolder)
        {
            string Folder(params string[] parts) =>
                Directory.CreateDirectory(Path.Combine(new[] { dataFolder }.Concat(parts).ToArray())).FullName + Path.DirectorySeparatorChar;
            _updates = Folder("updates");
            _updates32 = Folder("updates", "x86");
            _updates64 = Folder("updates", "x64");
            _patches = Folder("patches");
            _online = Folder("online");
            Folder("online", "updates");
            Folder("online", "patches");
            _update = new UpdateInformation { Path = _updates32 };
            _update64 = new UpdateInformation { Path = _updates64 };
            _patch = new PatchInformation { Path = _patches };
        }

        public override object InitializeLifetimeService() => null;

        #region Clients and groups
        private Group FindGroup(string name) => _groups.FirstOrDefault(group => group.GroupName == name);

        private Group GroupOf(string address) =>
            _groups.FirstOrDefault(group => group.ClientInformations.Any(client => client.IPAdress == address));

        public void SendInformation(ClientInformation clientInformation)
        {
            if (string.IsNullOrWhiteSpace(clientInformation?.IPAdress))
                throw new ArgumentException("A client report needs the client's address.");
            lock (_lock)
            {
                Group group = GroupOf(clientInformation.IPAdress) ?? FindGroup(DefaultGroup);
                group.ClientInformations.RemoveAll(client => client.IPAdress == clientInformation.IPAdress);
                group.ClientInformations.Add(clientInformation);
            }
        }

        public ClientInformation[] GetAllClients()
        {
            lock (_lock)
                return _groups.SelectMany(group => group.ClientInformations).ToArray();
        }

        public bool DeleteFollowingClients(List<string> clientsToDelete)
        {
            lock (_lock)
                foreach (Group group in _groups)
                    group.ClientInformations.RemoveAll(client => clientsToDelete.Contains(client.IPAdress));
            return true;
        }

        public void ClearClientList()
        {
            lock (_lock)
                _groups.ForEach(group => group.ClientInformations.Clear());
        }

        public Groups GetAllGroupsWithClients()
        {
            lock (_lock)
                return new Groups { GroupList = _groups.ToList() };
        }

        /// <summary>
        /// The group's clients leave their old groups; the clients it no longer holds go back to
        /// the group "default".
        /// </summary>
        public bool AddOrUpdateGroup(Group updatedOrNewGroup)
        {
            if (string.IsNullOrWhiteSpace(updatedOrNewGroup?.GroupName))
                throw new ArgumentException("A group needs a name.");
            lock (_lock)
            {
                Group old = FindGroup(updatedOrNewGroup.GroupName);
                if (old != null)
                {
                    _groups.Remove(old);
                    FindGroup(DefaultGroup).ClientInformations.AddRange(old.ClientInformations);
                }
                var addresses = updatedOrNewGroup.ClientInformations.Select(client => client.IPAdress).ToList();
                foreach (Group group in _groups)
                    group.ClientInformations.RemoveAll(client => addresses.Contains(client.IPAdress));
                _groups.Add(updatedOrNewGroup);
            }
            return true;
        }

        public bool DeleteGroup(string groupName)
        {
            lock (_lock)
            {
                Group group = FindGroup(groupName);
                if (group == null || groupName == DefaultGroup)
                    return false;
                _groups.Remove(group);
                FindGroup(DefaultGroup).ClientInformations.AddRange(group.ClientInformations);
                return true;
            }
        }

        public bool RenameGroup(string oldName, string newName)
        {
            lock (_lock)
            {
                Group group = FindGroup(oldName);
                if (group == null || oldName == DefaultGroup || FindGroup(newName) != null)
                    throw new ArgumentException("The group '" + oldName + "' cannot be renamed to '" + newName + "'.");
                group.GroupName = newName;
                return true;
            }
        }

        public bool GroupExists(string groupName)
        {
            lock (_lock)
                return FindGroup(groupName) != null;
        }
        #endregion

        #region Updates and patches
        public void SetUpdateInformation(UpdateInformation updateInformation, UpdateInformation updateInformation64,
            PatchInformation patchInformation)
        {
            lock (_lock)
            {
                _update = updateInformation ?? _update;
                _update64 = updateInformation64 ?? _update64;
                _patch = patchInformation ?? _patch;
                _update.Path = _updates32;
                _update64.Path = _updates64;
                _patch.Path = _patches;
            }
        }

        public UpdateInformation GetUpdateInformation() => _update;
        public UpdateInformation GetUpdateInformation64() => _update64;
        public PatchInformation GetPatchInformation() => _patch;

        public UpdateInformation UpdatesAvailable(ClientInformation clientInformation) => _update;
        public UpdateInformation UpdatesAvailable64(ClientInformation clientInformation) => _update64;
        public PatchInformation PatchesAvailable(ClientInformation clientInformation) => _patch;

        public bool RestartNecessary(ClientInformation clientInformation)
        {
            lock (_lock)
                return GroupOf(clientInformation.IPAdress)?.Restart ?? false;
        }
        #endregion

        #region Download server (the folder online/)
        /// <summary>
        /// The packages in online/updates (or online/patches) that are not downloaded yet, with
        /// the folder each one is downloaded to.
        /// </summary>
        private List<Tuple<string, string>> NewPackages(bool patches)
        {
            string target = patches ? _patches : _updates;
            return Directory.GetFiles(Path.Combine(_online, patches ? "patches" : "updates"), "*.zip")
                .Where(file => !File.Exists(Path.Combine(target, Path.GetFileName(file))))
                .Select(file => Tuple.Create(file, target)).ToList();
        }

        private bool CheckOnline(bool patches)
        {
            bool found = NewPackages(patches).Count > 0;
            _lastConnect = DateTime.Now;
            return found;
        }

        public bool CheckForUpdatesOnline() => CheckOnline(false);
        public bool CheckForPatchesOnline() => CheckOnline(true);

        public DownloadProgress GetPatchDownloadProgress() => _patchProgress;
        public DownloadProgress GetUpdateDownloadProgress() => _updateProgress;

        /// <summary>
        /// Copies the new updates, then the new patches, in the background.
        /// </summary>
        public void StartDownloadOfUpdatesOrPatches()
        {
            _lastConnect = DateTime.Now;
            var updates = NewPackages(false);
            var patches = NewPackages(true);
            _updateProgress.Running = updates.Count > 0;
            _patchProgress.Running = patches.Count > 0;
            Task.Run(() =>
            {
                Download(updates, _updateProgress);
                Download(patches, _patchProgress);
                _lastDownload = DateTime.Now;
            });
        }

        private void Download(List<Tuple<string, string>> packages, DownloadProgress progress)
        {
            for (int i = 0; i < packages.Count; i++)
            {
                progress.CurrentFile = Path.GetFileName(packages[i].Item1);
                progress.Percent = i * 100 / packages.Count;
                string target = Path.Combine(packages[i].Item2, progress.CurrentFile);
                File.Copy(packages[i].Item1, target);
                lock (_lock)
                    _downloaded.Add(target);
            }
            progress.Percent = 100;
            progress.Running = false;
        }

        public bool UpdateOrPatchesReadyForDistribution()
        {
            lock (_lock)
                return _downloaded.Count > 0 && !_updateProgress.Running && !_patchProgress.Running;
        }

        /// <summary>
        /// Makes what was downloaded available to the clients: the patches are listed in the
        /// patch information, the updates are marked available.
        /// </summary>
        public bool StartDistributingPatchesAndUpdate()
        {
            if (!UpdateOrPatchesReadyForDistribution())
                return false;
            lock (_lock)
            {
                var patches = _downloaded.Where(file => file.StartsWith(_patches)).ToList();
                _patch.Md5sum = _patch.Md5sum.Concat(patches.Select(file => Md5(file) + ";" + Path.GetFileName(file))).ToArray();
                if (patches.Count < _downloaded.Count)
                    _update.Available = _update64.Available = true;
                _downloaded.Clear();
            }
            return true;
        }

        private static string Md5(string file)
        {
            using (var md5 = MD5.Create())
            using (var stream = File.OpenRead(file))
                return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLower();
        }

        public DateTime GetLastSuccessfulDownloadTime() => _lastDownload;
        public DateTime GetLastSuccessfulConnectTime() => _lastConnect;
        #endregion
    }
}
