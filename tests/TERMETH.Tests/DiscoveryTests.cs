/*
 * Checks how the form finds terminals by UDP discovery and how the picked row of the terminal grid
 * chooses the terminal that single-terminal commands reach. The terminals are stub terminals that
 * the harness starts on loopback addresses.
 */
using System.Linq;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

namespace TERMETH.Tests
{
    public class DiscoveryTests
    {
        [Fact]
        public void Discovery_lists_each_answering_terminal_with_its_address_and_ID()
        {
            using (Harness h = new Harness())
            {
                h.Terminal(2, 1, new int[0]);
                h.Terminal(3, 2, new int[0]);
                h.Open();

                h.Click("button1");
                // Discovery answers arrive while the form runs, so messages are pumped until the
                // status reports what was found.
                h.Pump(() => h.Status.Contains("bulundu"));

                DataGridView grid = h.Get<DataGridView>("dataGridView1");
                // RowCount - 1 leaves out the grid's empty new row; the rows are sorted because
                // the two answers can come back in either order.
                var rows = Enumerable.Range(0, grid.RowCount - 1).Select(r => grid[0, r].Value + " " + grid[1, r].Value).OrderBy(r => r);
                Assert.Equal(new[] { "127.0.0.2 1", "127.0.0.3 2" }, rows);
                Assert.Equal(2, h.Get<ListView>("listView1").Items.Count);
                Assert.Equal("2 terminal bulundu ...", h.Status);
            }
        }

        [Fact]
        public void A_picked_row_is_the_terminal_that_the_single_terminal_commands_reach()
        {
            using (Harness h = new Harness())
            {
                var second = h.Terminal(3, 2, new int[0]);
                h.Open();
                h.AddTerminalRow("127.0.0.9", 9);
                h.AddTerminalRow("127.0.0.3", 2);

                h.PickRow(1);
                h.Click("checkBox23");
                // Clicking checkBox23 with row 1 picked sends the access function to the terminal
                // with ID 2, which keeps the value 1.
                Assert.Equal(1, second.AccessFunction);
                Assert.Equal("Accsess fonks. değiştirildi ...", h.Status);
                Assert.Equal(2, h.Get<int>("terminalid"));

                h.PickRow(0);
                // Picking the unreachable row shows one message and leaves the first TCP client
                // unconnected.
                Assert.StartsWith("TERMİNAL IP 127.0.0.9 mesaj gönderilemiyor.", h.Messages.Single());
                Assert.False(h.Get<TcpClient[]>("tcpClient")[0].Connected);
                h.Click("checkBox23");
                Assert.Equal("İşlem tamamlanamadı tekrar deneyiniz ...", h.Status);
                // The second terminal still holds the 1 from before, so the failed command reached
                // no one.
                Assert.Equal(1, second.AccessFunction);
            }
        }
    }
}
