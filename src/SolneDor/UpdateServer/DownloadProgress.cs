using System;

namespace SolneDor.UpdateServer
{
    /// <summary>
    /// How far a download of updates or patches from the manufacturer's server has come.
    /// </summary>
    [Serializable]
    public class DownloadProgress
    {
        public bool Running;
        public int Percent;
        public string CurrentFile;
    }
}
