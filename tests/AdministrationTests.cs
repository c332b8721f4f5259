/*
 * Drives the administration windows against the in-memory update server of TestServer. The tests
 * check tree icons and texts, client and group edits, patch deletion and the
 * download-and-distribute cycle. Most tests first report clients or groups to TestServer.Server,
 * then open a window and compare its controls or the server's state afterwards. Private members
 * are reached through TestServer.Field and TestServer.Call. Each test uses its own client
 * addresses and group names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SolneDor.UpdateServer;
using SolneDor.UpdateServer.Enums;
using SolneDor.UpdateServerAdministration;
using Xunit;

namespace SolneDor.Tests
{
    public class AdministrationTests
    {
        /// <summary>
        /// CurrentStateOfClient holds the state as an int, so the enum is cast; only the address
        /// and the state are set.
        /// </summary>
        private static ClientInformation Client(string address, ClientState state) =>
            new ClientInformation { IPAdress = address, CurrentStateOfClient = (int)state };

        private static TreeNode Node(TreeNodeCollection nodes, string text) => nodes.Cast<TreeNode>().Single(node => node.Text == text);

        [Fact]
        public void MainWindowShowsGroupsAndClientsWithTheirStates()
        {
            var server = TestServer.Server;
            server.SendInformation(Client("10.1.0.1", ClientState.IDLE));
            server.SendInformation(Client("10.1.0.2", ClientState.ROLLBACK_WHILE_UPDATING));
            server.AddOrUpdateGroup(new Group { GroupName = "Updating", ClientInformations = { Client("10.1.0.3", ClientState.UPDATE_IN_PROGRESS) } });

            using (var gui = new AdminGui())
            {
                TreeNode group = Node(gui.ServerTreeView.Nodes, "Updating");
                // Updating holds only an in-progress client and is expected yellow; default,
                // holding one idle and one rollback client, is expected red below.
                Assert.Equal(ImagesProvider.YellowFolder, group.ImageIndex);
                Assert.Equal(ImagesProvider.YellowBall, Node(group.Nodes, "10.1.0.3 - Update in progress").ImageIndex);
                TreeNode defaultGroup = Node(gui.ServerTreeView.Nodes, "default");
                Assert.Equal(ImagesProvider.RedFolder, defaultGroup.ImageIndex);
                Assert.Equal(ImagesProvider.GreenBall, Node(defaultGroup.Nodes, "10.1.0.1 - Idle").ImageIndex);
                Assert.Equal(ImagesProvider.RedBall, Node(defaultGroup.Nodes, "10.1.0.2 - Rollback of the update").ImageIndex);
            }
        }

        [Fact]
        public void MainWindowShowsTheErrorWhenTheServerIsNotReached()
        {
            Assert.NotNull(TestServer.Server);
            // No server listens on a free port, so the window is expected to show a single node
            // with the error image instead of groups.
            TestServer.WriteConfiguration(new ServerConfiguration { Port = TestServer.FreePort() });
            try
            {
                using (var gui = new AdminGui())
                    Assert.Equal(ImagesProvider.Error, Assert.Single(gui.ServerTreeView.Nodes.Cast<TreeNode>()).ImageIndex);
            }
            finally
            {
                // Restoring the configuration in finally lets later tests reach the server even
                // when an assertion above fails.
                TestServer.WriteConfiguration(TestServer.Configuration);
            }
        }

        [Fact]
        public void EveryClientStateHasItsIconAndText()
        {
            var provider = new ClientStateProvider();
            var texts = new HashSet<string>();
            // UNKNOWN is left out of the loop because it gets the fallback text checked after it.
            foreach (ClientState state in Enum.GetValues(typeof(ClientState)).Cast<ClientState>().Where(state => state != ClientState.UNKNOWN))
            {
                texts.Add(provider.Get(Client("x", state), out int image));
                // Expected image by state: IDLE gives green, any state whose name starts with
                // ROLLBACK gives red, and every other state gives yellow.
                int expected = state == ClientState.IDLE ? ImagesProvider.GreenBall
                    : state.ToString().StartsWith("ROLLBACK") ? ImagesProvider.RedBall : ImagesProvider.YellowBall;
                Assert.Equal(expected, image);
            }
            // The set keeps distinct texts, so the states other than UNKNOWN must give exactly 11
            // different texts between them.
            Assert.Equal(11, texts.Count);
            Assert.Equal("Unknown state", provider.Get(Client("x", ClientState.UNKNOWN), out int unknownImage));
            Assert.Equal(ImagesProvider.RedBall, unknownImage);
            // A null client gives the same fallback text as UNKNOWN; its image is discarded.
            Assert.Equal("Unknown state", provider.Get(null, out _));
        }

        [Fact]
        public void CheckedClientsAreDeletedOnTheServer()
        {
            var server = TestServer.Server;
            server.SendInformation(Client("10.2.0.1", ClientState.IDLE));
            server.SendInformation(Client("10.2.0.2", ClientState.IDLE));

            using (var dialog = new ManageClients(server.GetAllGroupsWithClients(), TestServer.Configuration))
            {
                var selectAll = TestServer.Field<CheckBox>(dialog, "cbSelectAll");
                selectAll.Checked = true;
                Assert.Equal(dialog.clbClients.Items.Count, dialog.clbClients.CheckedItems.Count);
                selectAll.Checked = false;
                dialog.clbClients.SetItemChecked(dialog.clbClients.Items.IndexOf("10.2.0.1"), true);
                TestServer.Call(dialog, "DeleteSelectedClients");
                Assert.DoesNotContain("10.2.0.1", dialog.clbClients.Items.Cast<string>());
                Assert.DoesNotContain(server.GetAllClients(), client => client.IPAdress == "10.2.0.1");

                // A second delete in the same window sends only its own addresses: 10.2.0.1,
                // reported again meanwhile, stays. A client without an address is not listed.
                server.SendInformation(Client("10.2.0.1", ClientState.IDLE));
                server.AddOrUpdateGroup(new Group { GroupName = "No address", ClientInformations = { Client("", ClientState.IDLE) } });
                dialog.clbClients.SetItemChecked(dialog.clbClients.Items.IndexOf("10.2.0.2"), true);
                TestServer.Call(dialog, "DeleteSelectedClients");
                Assert.DoesNotContain("", dialog.clbClients.Items.Cast<string>());
            }
            Assert.Contains(server.GetAllClients(), client => client.IPAdress == "10.2.0.1");
            Assert.DoesNotContain(server.GetAllClients(), client => client.IPAdress == "10.2.0.2");
        }

        [Fact]
        public void GroupPageIsSavedWithOk()
        {
            var server = TestServer.Server;
            server.SendInformation(Client("10.3.0.1", ClientState.IDLE));
            DateTime time = DateTime.Today.AddHours(2);
            // Patch and update share 02:00 today so that the saved times can be compared at the
            // end, and the delay of 5 must survive the save.
            server.AddOrUpdateGroup(new Group { GroupName = "Lab", UpdateAndPatchDelayMinutes = 5, UpdateTime = time, PatchTime = time, DownloadTime = time });

            // A group made by the "New" button has only its name.
            server.AddOrUpdateGroup(new Group { GroupName = "Lab new" });
            using (var form = new ConfigureGroups(TestServer.Configuration, false, "Lab new"))
            {
                form.Show();
                var page = TestServer.Field<GroupInformationPage>(form, "_page");
                // A group that was only given a name is expected to show 1 in the delay box; the
                // non-null Parent shows that the page was placed in a container.
                Assert.Equal(1, page.numericUpDownDelay.Value);
                Assert.NotNull(page.Parent);
            }

            using (var form = new ConfigureGroups(TestServer.Configuration, false, "Lab"))
            {
                form.Show();
                var page = TestServer.Field<GroupInformationPage>(form, "_page");
                Assert.Equal("Lab", page.ActiveGroupName);
                page.clientListBox.SetItemChecked(page.clientListBox.Items.IndexOf("10.3.0.1"), true);
                page.restartCheckBox.Checked = true;
                // OKButton_Click is called directly with a null sender. The saved group is read
                // back from the server after the form is disposed.
                TestServer.Call(page, "OKButton_Click", null, EventArgs.Empty);
            }
            Group saved = server.GetAllGroupsWithClients().GroupList.Single(group => group.GroupName == "Lab");
            Assert.True(saved.Restart);
            Assert.Equal(5, saved.UpdateAndPatchDelayMinutes);
            Assert.Equal("10.3.0.1", Assert.Single(saved.ClientInformations).IPAdress);
            // Patch and update at the same time: the update follows 15 seconds later.
            Assert.Equal(time, saved.PatchTime);
            Assert.Equal(time.AddSeconds(15), saved.UpdateTime);
        }

        [Fact]
        public void ChosenPatchesAreDeleted()
        {
            var remote = new UpdateServerGUIClient(TestServer.Configuration.Port);
            string folder = remote.GetPatchInformation().Path;
            File.WriteAllText(Path.Combine(folder, "P_Delete.zip"), "a");
            File.WriteAllText(Path.Combine(folder, "P_Keep.zip"), "b");
            remote.SetUpdateInformation(null, null, new PatchInformation { Md5sum = new[] { "1;P_Delete.zip", "2;P_Keep.zip" } });

            // Patches are listed by file name without the .zip extension.
            using (var dialog = new ManagePatches(remote.GetPatchInformation()))
                Assert.Equal(new[] { "P_Delete", "P_Keep" }, dialog.clbPatches.Items.Cast<string>());
            using (var gui = new AdminGui())
                gui.DeletePatches(remote.GetPatchInformation(), new List<string> { "P_Delete" });

            Assert.False(File.Exists(Path.Combine(folder, "P_Delete.zip")));
            Assert.True(File.Exists(Path.Combine(folder, "P_Keep.zip")));
            // Only the entry of the kept patch remains, with its checksum and name as written.
            Assert.Equal(new[] { "2;P_Keep.zip" }, remote.GetPatchInformation().Md5sum);
        }

        [Fact]
        public void ServerDownloadsAndDistributesWhatIsOnline()
        {
            File.WriteAllText(Path.Combine(TestServer.DataFolder, "online", "patches", "P_Online.zip"), "patch");
            using (var gui = new AdminGui())
            {
                Assert.Equal("New patches are available for download.", gui.CheckOnline(true));
                Assert.Equal("No new updates were found.", gui.CheckOnline(false));
                // Nothing has been downloaded yet, so the distribution is refused.
                Assert.Equal("Nothing downloaded waits for distribution.", gui.Distribute());

                TestServer.Call(gui, "Download_Click", null, EventArgs.Empty);
                // Polls every 100 ms while ShowDownloadProgress returns true, at most 100 times,
                // which is about 10 seconds.
                for (int i = 0; i < 100 && gui.ShowDownloadProgress(); i++)
                    System.Threading.Thread.Sleep(100);
                Assert.Equal("Download finished.", gui.StatusLabel.Text);
                Assert.Equal("The distribution to the clients has started.", gui.Distribute());
                // The distribution adds an entry made of the file's MD5 in lower-case hex, a
                // semicolon and the file name.
                Assert.Contains(TestServer.Server.GetPatchInformation().Md5sum, entry => entry.EndsWith(";P_Online.zip"));
                // The online check and the download set the last-connect and last-download times,
                // so neither should show DateTime.MinValue.
                Assert.DoesNotContain(DateTime.MinValue.ToString(), gui.LastTimes());

                TestServer.Server.SendInformation(Client("10.8.0.1", ClientState.IDLE));
                // ClearClientList is expected to empty the client list of every group on the
                // server, which leaves no clients at all.
                gui.ClearClientList();
                Assert.Empty(TestServer.Server.GetAllClients());
            }
        }
    }
}
