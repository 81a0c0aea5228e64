/*
 * Drives the main form through the test harness and checks two things: that cards typed into the
 * new-card grid are saved into the kartlar table, and that folders and options typed into text
 * boxes are written to path.txt and read back when the form opens again. Each test works inside
 * its own Harness, which the using block disposes at the end.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace TERMETH.Tests
{
    public class CardAndOptionTests
    {
        [Fact]
        public void New_cards_go_in_a_known_card_is_refused_by_number_and_an_empty_cell_stops()
        {
            using (Harness h = new Harness())
            {
                // Card 1111 is already in the table before the form opens, so the second save can
                // run into a number that is already stored.
                h.Sql("INSERT INTO kartlar(kartno, kart) VALUES (1111, '1111')");
                h.Open();
                DataGridView grid = h.Get<DataGridView>("dataGridView9");
                foreach (string card in new[] { "2222", "3333" })
                    grid.Rows.Add(card);

                h.Click("button55");
                // kartno is compared with long values (1111L), so the column must read back as a
                // 64-bit integer; three rows means both new cards were added next to the one
                // already there.
                Assert.Equal(new object[] { 1111L, 2222L, 3333L }, h.Rows("SELECT kartno FROM kartlar ORDER BY kartno").Select(r => r[0]));
                Assert.Equal("2222", h.Rows("SELECT kart FROM kartlar WHERE kartno = 2222").Single()[0]);
                Assert.Equal("Yeni kartlar dosyaya eklendi ...", h.Status);

                grid.Rows.Clear();
                grid.Rows.Add("1111");
                grid.Rows.Add("4444");
                // This empty row sits between 4444 and 5555; the expected table gains 4444 but not
                // 5555, so saving goes past the refused 1111 and stops at the first empty cell.
                grid.Rows.Add();
                grid.Rows.Add("5555");
                h.Click("button55");
                Assert.Equal(new object[] { 1111L, 2222L, 3333L, 4444L }, h.Rows("SELECT kartno FROM kartlar ORDER BY kartno").Select(r => r[0]));
                // Two messages are expected, in this order: the refusal of the known card first,
                // then the empty-cell message.
                Assert.Equal("1111 NOLU KART SİSTEMDE KAYITLI !!!", h.Messages.First());
                Assert.Equal("SATIRDA HÜCRE BOŞ GEÇİLEMEZ...", h.Messages.Last());
            }
        }

        [Fact]
        public void Typed_folders_and_options_are_kept_in_path_txt_for_the_next_start()
        {
            using (Harness h = new Harness())
            {
                string pathTxt = Path.Combine(Harness.ProgramDir, "path.txt");
                h.Open();
                TextBox data = h.Get<TextBox>("textBox85");
                data.Text = "/not/clicked/";
                Assert.False(File.Exists(pathTxt));

                // OnMouseClick is protected, so it is raised by reflection; the test expects that
                // text typed before this click wrote no path.txt, and that text typed after it is
                // saved.
                typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(data, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
                data.Text = h.Dir + "/data/";
                h.Get<TextBox>("textBox86").Text = h.Dir + "/months/";
                Assert.Equal(new[] { h.Dir + "/data/", h.Dir + "/months/" }, File.ReadAllLines(pathTxt));

                h.Get<TextBox>("textBox152").Text = "";
                h.Get<CheckBox>("checkBox33").Checked = true;
                h.Get<TextBox>("textBox101").Text = "not";
                typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(h.Get<TextBox>("textBox101"), new object[] { new KeyEventArgs(Keys.T) });
                // After the key-up on textBox101, path.txt is expected to hold five lines: the two
                // folders, then three option values that end with the text just typed.
                string[] options = { h.Dir + "/data/", h.Dir + "/months/", "13", "1", "not" };
                Assert.Equal(options, File.ReadAllLines(pathTxt));
                h.Form.Dispose();

                // Opening a new form after disposing the old one checks that path.txt is read back
                // at start and gives the same five values.
                h.Open();
                Assert.Equal(options, h.Options());
            }
        }
    }
}
