/*
 * Drives Form1's settings buttons and check boxes against stub terminals, then checks what each
 * stub received and the status text. Several tests repeat an action inside WhileDownloading to
 * show that it sends nothing while a download runs.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TERMETH.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void Serial_number_goes_to_the_picked_terminal_as_eight_digits()
        {
            using (Harness h = new Harness())
            {
                var terminal = h.OpenAndPick(2, 1, new int[0]);

                // Each digit goes out as a single byte, so "20241307" becomes {2,0,2,4,1,3,0,7}.
                h.Get<TextBox>("textBox2").Text = "20241307";
                h.Click("button8");

                Assert.Equal(new byte[] { 2, 0, 2, 4, 1, 3, 0, 7 }, terminal.Serial);
                Assert.Equal("Seri no  değiştirildi ...", h.Status);

                // Seven digits, as the box's click gives, go out with a leading zero.
                h.Get<TextBox>("textBox2").Text = "1234567";
                h.Click("button8");
                Assert.Equal(new byte[] { 0, 1, 2, 3, 4, 5, 6, 7 }, terminal.Serial);

                h.Get<TextBox>("textBox2").Text = "20241307";
                h.WhileDownloading(() => h.Click("button8"));
                // The click made during the download changed nothing, so the stub keeps the serial
                // sent before it.
                Assert.Equal(new byte[] { 0, 1, 2, 3, 4, 5, 6, 7 }, terminal.Serial);
            }
        }

        [Fact]
        public void Access_and_relay_functions_follow_their_boxes()
        {
            using (Harness h = new Harness())
            {
                var terminal = h.OpenAndPick(2, 1, new int[0]);

                // Each click of checkBox24 flips the relay function, first to 1 and then back to
                // 0.
                h.Click("checkBox24");
                Assert.Equal(1, terminal.RelayFunction);
                Assert.Equal("Reader ID1 röle fonksiyonu değiştirildi ...", h.Status);
                h.Click("checkBox24");
                Assert.Equal(0, terminal.RelayFunction);
                h.Click("checkBox23");
                h.Click("checkBox23");
                Assert.Equal(0, terminal.AccessFunction);
                // Two clicks on checkBox23 leave it unchecked with an access function of 0.
                Assert.False(h.Get<CheckBox>("checkBox23").Checked);
                h.WhileDownloading(() => { h.Click("checkBox23"); h.Click("checkBox24"); });
                Assert.Equal(new[] { 0, 0 }, new[] { terminal.AccessFunction, terminal.RelayFunction });
            }
        }

        [Fact]
        public void Card_group_goes_to_every_terminal_and_stops_at_one_that_is_not_there()
        {
            using (Harness h = new Harness())
            {
                var first = h.Terminal(2, 1, new int[0]);
                var second = h.Terminal(3, 2, new int[0]);
                h.Open();
                h.AddTerminalRow("127.0.0.2", 1);
                h.AddTerminalRow("127.0.0.3", 2);
                h.Get<TextBox>("textBox143").Text = "5";

                // button51 sends the card group typed in textBox143 to every row of the grid.
                h.Click("button51");
                Assert.Equal(new[] { 1, 1 }, new[] { first.CardGroupLoads, second.CardGroupLoads });
                Assert.Equal("5 No'lu KARTGRUBU  yüklendi ...", h.Status);

                h.Get<DataGridView>("dataGridView1").Rows.Insert(1, "127.0.0.9", "9");
                h.Click("button51");
                Assert.Equal(new[] { 2, 1 }, new[] { first.CardGroupLoads, second.CardGroupLoads });
                Assert.StartsWith("TERMİNAL IP 127.0.0.9 mesaj gönderilemiyor.", h.Messages.Single());
            }
        }

        [Fact]
        public void Reader_directory_puts_each_reader_of_a_known_group_at_its_slot_of_its_page()
        {
            using (Harness h = new Harness())
            {
                var terminal = h.Terminal(2, 12, new int[0]);
                h.Sql("INSERT INTO terminal_grup(term_grup) VALUES (7)");
                // Only group 7 is stored in terminal_grup, so reader 2 belongs to a known group
                // and reader 3 in group 8 does not.
                h.Sql("INSERT INTO reader(r_termid, r_id, r_grup, kapasite, fonk) VALUES (12, 2, 7, 50, 'GIRIS')");
                h.Sql("INSERT INTO reader(r_termid, r_id, r_grup, kapasite, fonk) VALUES (12, 3, 8, 9, 'CIKIS')");
                h.Open();
                h.AddTerminalRow("127.0.0.2", 12);

                h.Click("button53");

                Assert.Equal("Okuyucu DİZİNİ   yüklendi ...", h.Status);
                // Every page from 1 to 9 reaches the stub.
                Assert.All(Enumerable.Range(1, 9), page => Assert.NotNull(terminal.Pages[page]));
                Assert.Equal(new byte[] { 7, 50, 1, 0, 0, 0 }, terminal.Pages[2].Skip(54).Take(6));
                // The page sum of 58 equals 7 + 50 + 1, so nothing else on page 2 is nonzero.
                Assert.Equal(7 + 50 + 1, terminal.Pages[2].Sum(b => b));
            }
        }
    }
}
