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
        public int UpdateAndPatchDelayMinutes;
        public bool NoDownload;
        public bool NoUpdateOrPatch;
        public DateTime UpdateTime;
        public DateTime PatchTime;
        public DateTime DownloadTime;
    }
}
