using System;

namespace SolneDor.UpdateServer
{
    /// <summary>
    /// An update: its folder on the server, its version and the MD5 sums of its files ("md5;file").
    /// </summary>
    [Serializable]
    public class UpdateInformation
    {
        public string Path;
        public string Version;
        public DateTime UpdateDateTime;
        public string[] Md5sum = new string[0];
        public bool Available;
    }
}
