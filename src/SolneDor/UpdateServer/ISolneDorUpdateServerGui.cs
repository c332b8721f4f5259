/*
 * Declares the contract for managing clients and groups and for the update and patch workflow:
 * storing update and patch information, checking online, tracking download progress and starting
 * distribution. It holds no implementation, so every behavior rests on the implementing class.
 */
using System;
using System.Collections.Generic;

namespace SolneDor.UpdateServer
{
    public interface ISolneDorUpdateServerGui
    {
        ClientInformation[] GetAllClients();

        /// <summary>
        /// delete list of clients
        /// </summary>
        bool DeleteFollowingClients(List<String> clientsToDelete);

        Groups GetAllGroupsWithClients();

        /// <summary>
        /// add or update a group
        /// </summary>
        bool AddOrUpdateGroup(Group updatedOrNewGroup);

        bool DeleteGroup(String groupName);

        bool RenameGroup(String oldName, String newName);

        bool GroupExists(String groupName);

        void ClearClientList();

        /// <summary>
        /// Sets all three records in one call, whereas each is read back through its own getter
        /// below.
        /// </summary>
        void SetUpdateInformation(UpdateInformation updateInformation, UpdateInformation updateInformation64,
            PatchInformation patchInformation);

        UpdateInformation GetUpdateInformation();
        UpdateInformation GetUpdateInformation64();
        PatchInformation GetPatchInformation();

        bool CheckForUpdatesOnline();
        bool CheckForPatchesOnline();

        /// <summary>
        /// Patch and update downloads report their progress separately.
        /// </summary>
        DownloadProgress GetPatchDownloadProgress();
        DownloadProgress GetUpdateDownloadProgress();

        bool StartDistributingPatchesAndUpdate();
        void StartDownloadOfUpdatesOrPatches();
        bool UpdateOrPatchesReadyForDistribution();

        DateTime GetLastSuccessfulDownloadTime();
        DateTime GetLastSuccessfulConnectTime();
    }
}
