/*
 * Names the states an update client can report, from idle through downloads, patching and
 * rollback.
 */
namespace SolneDor.UpdateServer.Enums
{
    public enum ClientState
    {
        UNKNOWN = -1,
        IDLE = 0,
        /// <summary>
        /// Values count up from IDLE, so this is 1 and ROLLBACK_WHILE_UPDATING is 10.
        /// </summary>
        DOWNLOAD_UPDATE_PACKAGE,
        UPDATE_IN_PROGRESS,
        PATCH_IN_PROGRESS,
        DOWNLOAD_PATCH_PACKAGE,
        DOWNLOAD_FINISHED,
        WAITING_FOR_DOWNLOAD,
        DOWNLOAD_COMPLETE_AND_WAITING,
        DOWNLOAD_REJECTED_MAXIMUM_REACHED,
        ROLLBACK_WHILE_PATCHING,
        ROLLBACK_WHILE_UPDATING,
    }
}
