using System;

namespace SolneDor.UpdateServer
{
    /// <summary>
    /// A client of the update server: its address and its state (a ClientState value).
    /// </summary>
    [Serializable]
    public class ClientInformation
    {
        public string IPAdress;
        public int CurrentStateOfClient;
    }
}
