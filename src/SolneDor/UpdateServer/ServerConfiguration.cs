using System;
using SolneDor.Base;
using SolneDor.Base.Configuration;
using SolneDor.UpdateServer.Enums;

namespace SolneDor.UpdateServer
{
    /// <summary>
    /// Configuration of the update server, shared by the server and its administration:
    /// ServerConfiguration.xml in the installation directory, the defaults without it.
    /// </summary>
    [Serializable]
    public class ServerConfiguration
    {
        /// <summary>
        /// TCP port of the server's Remoting channel.
        /// </summary>
        public int Port = 8733;

        /// <summary>
        /// The installed product variant.
        /// </summary>
        public Oem Oem = Oem.CAYUGA;

        public static ServerConfiguration Load()
        {
            var utils = new ConfigurationUtils<ServerConfiguration>
            {
                FileName = FileUtils.CombinePath(EnvironmentUtils.GetInstallationDirectory(), "ServerConfiguration.xml")
            };
            return utils.LoadFromFile() ?? new ServerConfiguration();
        }
    }
}
