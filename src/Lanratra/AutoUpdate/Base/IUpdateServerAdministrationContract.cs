/*
 * Declares the group administration calls that ConfigureGroups makes on the service; the aliases
 * let Group and Groups from SolneDor.UpdateServer appear here as GroupInformation and
 * GroupListInformation.
 */
using GroupInformation = SolneDor.UpdateServer.Group;
using GroupListInformation = SolneDor.UpdateServer.Groups;

namespace Lanratra.AutoUpdate.Base.ServiceContracts
{
    /// <summary>
    /// The service's administration calls that the group screen uses.
    /// </summary>
    public interface IUpdateServerAdministrationContract
    {
        GroupListInformation GetAllGroupsWithClients();
        bool AddOrUpdateGroup(GroupInformation updatedOrNewGroup);
        bool DeleteGroup(string groupName);
        bool RenameGroup(string oldName, string newName);
        /// <summary>
        /// ConfigureGroups checks this before adding or renaming, so a name already in use is shown
        /// to the operator and not sent to AddOrUpdateGroup or RenameGroup.
        /// </summary>
        bool GroupExists(string groupName);
    }
}
