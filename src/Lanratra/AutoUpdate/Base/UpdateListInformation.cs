using System;
using System.Collections.Generic;
using SolneDor.UpdateServer;

namespace Lanratra.AutoUpdate.Base.Serializable
{
    /// <summary>
    /// The updates that the service holds.
    /// </summary>
    [Serializable]
    public class UpdateListInformation
    {
        public List<UpdateInformation> UpdateList = new List<UpdateInformation>();
    }

    /// <summary>
    /// The patches that the service holds.
    /// </summary>
    [Serializable]
    public class PatchListInformation
    {
        public List<PatchInformation> PatchList = new List<PatchInformation>();
    }
}
