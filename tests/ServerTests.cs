/*
 * Tests the server's remoting side. A TCP channel built with ExceptionCatcherSinkProvider refuses
 * further calls from an address once one call there has thrown. The update client contract records
 * the state a client sends and reports whether a restart is needed, based on the client's group.
 */
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using SolneDor.UpdateServer;
using SolneDor.UpdateServer.Enums;
using SolneDor.UpdateServerImpl;
using Xunit;

namespace SolneDor.Tests
{
    public class ServerTests
    {
        [Fact]
        public void CallThatThrowsBlocksTheCallersAddress()
        {
            // Touching Server starts the shared server, which the new channel also serves.
            Assert.NotNull(TestServer.Server);
            int port = TestServer.FreePort();
            // Channel names must be unique in ChannelServices, so the port is part of the name.
            var properties = new Hashtable { ["port"] = port, ["bindTo"] = "127.0.0.1", ["name"] = "sink" + port };
            ChannelServices.RegisterChannel(new TcpServerChannel(properties, new ExceptionCatcherSinkProvider()), false);
            var client = new UpdateServerGUIClient(port);

            Assert.True(client.GroupExists("default"));
            // ThrowsAny also accepts subclasses of ArgumentException.
            Assert.ThrowsAny<ArgumentException>(() => client.RenameGroup("no such group", "other"));
            // The same call that succeeded before is now refused on this channel.
            Assert.Throws<RemotingException>(() => client.GroupExists("default"));
            // The block belongs to that channel's sink: the server's own channel still answers.
            Assert.True(new UpdateServerGUIClient(TestServer.Configuration.Port).GroupExists("default"));
        }

        [Fact]
        public void UpdateClientReportsItsStateAndAsksForUpdatesAndRestart()
        {
            // The client is created and thrown away before the proxy is made.
            new UpdateServerGUIClient(TestServer.Configuration.Port);
            var contract = (SolneDorUpdateServer)Activator.GetObject(typeof(SolneDorUpdateServer),
                string.Format("tcp://localhost:{0}/{1}", TestServer.Configuration.Port, UpdateServerGUIClient.ObjectUri));
            var client = new ClientInformation { IPAdress = "10.10.0.1", CurrentStateOfClient = (int)ClientState.PATCH_IN_PROGRESS };

            contract.SendInformation(client);
            // No group with Restart set holds this client yet.
            Assert.False(contract.RestartNecessary(client));
            Assert.NotNull(contract.UpdatesAvailable64(client));
            // Putting the client into a group with Restart set makes RestartNecessary turn true.
            TestServer.Server.AddOrUpdateGroup(new Group { GroupName = "Restarting", Restart = true, ClientInformations = { client } });
            Assert.True(contract.RestartNecessary(client));
            // The state sent with SendInformation is kept in the server's client list.
            Assert.Contains(TestServer.Server.GetAllClients(), known => known.IPAdress == "10.10.0.1" && known.CurrentStateOfClient == (int)ClientState.PATCH_IN_PROGRESS);
        }
    }
}
