// Stand-in for the SolneDor update server, which commands the update clients of other machines and
// is not rebuilt here. It hosts the server's own exception-catching sink (SolneDor.UpdateServerImpl)
// in its TCP channel and serves both contracts of SolneDor.UpdateServer from memory; see
// UpdateServerStandIn.
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using SolneDor.Base;
using SolneDor.UpdateServer;
using SolneDor.UpdateServerImpl;

namespace UpdateServer
{
    public static class Program
    {
        /// <summary>
        /// Serves the stand-in on the port of the ServerConfiguration, on this machine only.
        /// </summary>
        public static UpdateServerStandIn Start(int port, string dataFolder)
        {
            var properties = new Hashtable { ["port"] = port, ["bindTo"] = "127.0.0.1", ["name"] = "UpdateServer" + port };
            ChannelServices.RegisterChannel(new TcpServerChannel(properties, new ExceptionCatcherSinkProvider()), false);
            var server = new UpdateServerStandIn(dataFolder);
            RemotingServices.Marshal(server, UpdateServerGUIClient.ObjectUri);
            return server;
        }

        /// <param name="args">the data folder; "data" beside the program without it</param>
        public static void Main(string[] args)
        {
            int port = ServerConfiguration.Load().Port;
            string dataFolder = args.Length > 0 ? args[0] : FileUtils.CombinePath(EnvironmentUtils.GetInstallationDirectory(), "data");
            Start(port, dataFolder);
            Console.WriteLine("Update server stand-in on port {0}, data folder {1}", port, dataFolder);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
