using System;

namespace SolneDor.UpdateServer
{
    /// <summary>
    /// The patches: their folder on the server and the MD5 sums of the patch files ("md5;file").
    /// </summary>
    [Serializable]
    public class PatchInformation
    {
        public string Path;
        public string[] Md5sum = new string[0];
    }
}
