/*
 * Forwards each administration request over .NET Remoting to the update server. The constructor
 * registers a TCP client channel once per process and creates a proxy for the server object. Every
 * method then passes its arguments to that proxy and returns its result. Arguments and results are
 * Serializable types that travel by value, so a change to a returned object reaches the server
 * only when it is sent back, as AdminGui does with SetUpdateInformation.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

namespace SolneDor.UpdateServer
{
    /// <summary>
    /// The administration's connection to the update server: every call goes over .NET Remoting to
    /// the server's object at tcp://localhost:{port}/{ObjectUri}.
    /// </summary>
    public class UpdateServerGUIClient : ISolneDorUpdateServerGui
    {
        /// <summary>
        /// Shared with the example UpdateClient, which builds the same URL; the server object has
        /// to be published under this name for either to reach it.
        /// </summary>
        public const string ObjectUri = "SolneDorUpdateServer";

        private static readonly object ChannelLock = new object();
        private static bool _channelRegistered;

        private readonly ISolneDorUpdateServerGui _server;

        public UpdateServerGUIClient(int port)
        {
            // Registering a second TCP channel under the default name fails. The static flag,
            // guarded by the lock for instances built on different threads, lets only the first
            // instance register.
            lock (ChannelLock)
            {
                if (!_channelRegistered)
                {
                    ChannelServices.RegisterChannel(new TcpClientChannel(), false);
                    _channelRegistered = true;
                }
            }
            // Activator.GetObject only builds a proxy and does not contact the server. A stopped
            // server therefore shows up as an exception from the first method call, such as the
            // one RefreshTree catches.
            _server = (ISolneDorUpdateServerGui)Activator.GetObject(typeof(ISolneDorUpdateServerGui),
                string.Format("tcp://localhost:{0}/{1}", port, ObjectUri));
        }

        public ClientInformation[] GetAllClients() => _server.GetAllClients();
        public bool DeleteFollowingClients(List<string> clientsToDelete) => _server.DeleteFollowingClients(clientsToDelete);
        public Groups GetAllGroupsWithClients() => _server.GetAllGroupsWithClients();
        public bool AddOrUpdateGroup(Group updatedOrNewGroup) => _server.AddOrUpdateGroup(updatedOrNewGroup);
        public bool DeleteGroup(string groupName) => _server.DeleteGroup(groupName);
        public bool RenameGroup(string oldName, string newName) => _server.RenameGroup(oldName, newName);
        public bool GroupExists(string groupName) => _server.GroupExists(groupName);
        public void ClearClientList() => _server.ClearClientList();

        public void SetUpdateInformation(UpdateInformation updateInformation, UpdateInformation updateInformation64,
            PatchInformation patchInformation) => _server.SetUpdateInformation(updateInformation, updateInformation64, patchInformation);

        public UpdateInformation GetUpdateInformation() => _server.GetUpdateInformation();
        public UpdateInformation GetUpdateInformation64() => _server.GetUpdateInformation64();
        public PatchInformation GetPatchInformation() => _server.GetPatchInformation();
        public bool CheckForUpdatesOnline() => _server.CheckForUpdatesOnline();
        public bool CheckForPatchesOnline() => _server.CheckForPatchesOnline();
        public DownloadProgress GetPatchDownloadProgress() => _server.GetPatchDownloadProgress();
        public DownloadProgress GetUpdateDownloadProgress() => _server.GetUpdateDownloadProgress();
        public bool StartDistributingPatchesAndUpdate() => _server.StartDistributingPatchesAndUpdate();
        public void StartDownloadOfUpdatesOrPatches() => _server.StartDownloadOfUpdatesOrPatches();
        public bool UpdateOrPatchesReadyForDistribution() => _server.UpdateOrPatchesReadyForDistribution();
        public DateTime GetLastSuccessfulDownloadTime() => _server.GetLastSuccessfulDownloadTime();
        public DateTime GetLastSuccessfulConnectTime() => _server.GetLastSuccessfulConnectTime();
    }
}
