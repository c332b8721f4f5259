using System;
using System.Collections.Generic;

namespace SolneDor.UpdateServer
{
    /// <summary>
    /// All groups of the update server.
    /// </summary>
    [Serializable]
    public class Groups
    {
        public List<Group> GroupList = new List<Group>();
    }
}
