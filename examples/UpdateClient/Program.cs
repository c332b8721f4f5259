using System;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using SolneDor.UpdateServer;
using SolneDor.UpdateServer.Enums;

namespace UpdateClient
{
    /// <summary>
    /// An update client: reports its address and state to the update server, then asks for
    /// updates, patches and a restart.
    /// Usage: UpdateClient.exe ADDRESS [STATE]   (STATE: a ClientState name or number, IDLE without it)
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            ChannelServices.RegisterChannel(new TcpClientChannel(), false);
            var server = (SolneDorUpdateServer)Activator.GetObject(typeof(SolneDorUpdateServer),
                string.Format("tcp://localhost:{0}/{1}", ServerConfiguration.Load().Port, UpdateServerGUIClient.ObjectUri));

            var client = new ClientInformation
            {
                IPAdress = args.Length > 0 ? args[0] : null,
                CurrentStateOfClient = (int)(args.Length > 1 ? (ClientState)Enum.Parse(typeof(ClientState), args[1]) : ClientState.IDLE),
            };
            server.SendInformation(client);
            Console.WriteLine("Reported {0} as {1}", client.IPAdress, (ClientState)client.CurrentStateOfClient);

            UpdateInformation update = server.UpdatesAvailable(client);
            UpdateInformation update64 = server.UpdatesAvailable64(client);
            PatchInformation patches = server.PatchesAvailable(client);
            Console.WriteLine("Update x86: {0} {1}", update.Available ? "available" : "none", update.Version);
            Console.WriteLine("Update x64: {0} {1}", update64.Available ? "available" : "none", update64.Version);
            Console.WriteLine("Patches: {0}", patches.Md5sum.Length);
            Console.WriteLine("Restart necessary: {0}", server.RestartNecessary(client));
        }
    }
}
