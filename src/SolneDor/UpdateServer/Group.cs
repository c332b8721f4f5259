using System;
using System.Collections.Generic;

namespace SolneDor.UpdateServer
{
    /// <summary>
    /// A group of clients with the times and options for updating them.
    /// </summary>
    [Serializable]
    public class Group
    {
        public string GroupName;
        public List<ClientInformation> ClientInformations = new List<ClientInformation>();
        public bool Restart;
        /// <summary>
        /// At least one minute (the group page allows 1 to 1440).
        /// </summary>
        public int UpdateAndPatchDelayMinutes = 1;
        public bool NoDownload;
        public bool NoUpdateOrPatch;
        public DateTime UpdateTime;
        public DateTime PatchTime;
        public DateTime DownloadTime;
    }
}
