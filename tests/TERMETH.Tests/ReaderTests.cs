using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TERMETH.Tests
{
    public class ReaderTests
    {
        /// <summary>
        /// Twelve columns, matching the twelve values in each INSERT below.
        /// </summary>
        const string Columns = "r_termid, r_id, tanim, fonk, role_sure, bek_sure, giris_kont, buton, kart_aralik, kirmizi_led, yesil_led, buzzer";

        static Harness WithReaders(int[] readers, out TERMETH.Stubs.Terminal terminal)
        {
            Harness h = new Harness();
            // Reader 0 is named Terminal and reader 1 is named Kapı; both use r_termid 1, which is
            // the terminal id the stub gets below.
            h.Sql("INSERT INTO reader(" + Columns + ") VALUES (1, 0, 'Terminal', '0', 5, 3, 0, 0, 2, 1, 1, 1)");
            h.Sql("INSERT INTO reader(" + Columns + ") VALUES (1, 1, 'Kapı', 'GIRIS', 5, 3, 1, 0, 2, 1, 1, 1)");
            terminal = h.OpenAndPick(2, 1, readers);
            return h;
        }

        static void ScanAndList(Harness h)
        {
            h.Click("button68");
            // Scanning and listing are finished once timer12 stops.
            h.Pump(() => !h.Get<Timer>("timer12").Enabled);
        }

        static object[] Row(DataGridView grid, int row)
        {
            // Reads the first 13 cells of the row; a grid with fewer columns would throw.
            return Enumerable.Range(0, 13).Select(c => grid[c, row].Value).ToArray();
        }

        static void Edit(Harness h, int column, int row, object value)
        {
            DataGridView grid = h.Get<DataGridView>("dataGridView5");
            // The current cell is set first so that the handler works on the cell being edited, as
            // it does after a real edit.
            grid.CurrentCell = grid[column, row];
            grid[column, row].Value = value;
            h.Call("dataGridView5_CellEndEdit", grid, new DataGridViewCellEventArgs(column, row));
        }

        [Fact]
        public void Scan_and_list_shows_the_terminals_readers_with_their_database_names()
        {
            TERMETH.Stubs.Terminal terminal;
            using (Harness h = WithReaders(new[] { 1, 2 }, out terminal))
            {
                DataGridView grid = h.Get<DataGridView>("dataGridView5");
                Assert.Equal(3, grid.RowCount);

                // Listing alone over the stored readers 0, 1, 3 and 4 keeps none of the rows it does not list.
                h.Sql("INSERT INTO reader(" + Columns + ") VALUES (1, 3, 'Arka', 'CIKIS', 5, 3, 1, 0, 2, 1, 1, 1)");
                h.Sql("INSERT INTO reader(" + Columns + ") VALUES (1, 4, 'Yan', 'CIKIS', 5, 3, 1, 0, 2, 1, 1, 1)");
                h.PickRow(0);
                h.Click("button54");
                h.Pump(() => !h.Get<Timer>("timer12").Enabled);
                Assert.Equal(4, grid.RowCount);
                // Reader 2 comes only from the stub and has no reader row, so it shows "2" in its
                // name cell and unchecked boxes.
                Assert.Equal(new object[] { "2", "2", "0", 0, "0", "0", "0", "0", false, false, false, null, 3 }, Row(grid, 2));

                ScanAndList(h);

                // One click of button68 caused exactly one reader scan on the stub.
                Assert.Equal(1, terminal.ReaderScans);
                Assert.Equal("Aktif okuyucular listelendi ...", h.Status);
                Assert.Equal(4, grid.RowCount);
                Assert.Equal("Terminal", grid[1, 0].Value);
                Assert.Equal(new object[] { "1", "Kapı", "GIRIS", 0, "0", "0", "0", "0", false, false, false, null, null }, Row(grid, 1));
                Assert.Equal(new object[] { "2", "2", "0", 0, "0", "0", "0", "0", false, false, false, null, 3 }, Row(grid, 2));

                // button52 on its own also scans the readers, bringing the count to 2.
                h.Click("button52");
                Assert.Equal(2, terminal.ReaderScans);
                h.WhileDownloading(() => { h.Click("button52"); h.Click("button68"); });
                // While a download runs, neither button52 nor button68 reaches the terminal, so
                // the count stays at 2.
                Assert.Equal(2, terminal.ReaderScans);
                h.Click("button54");
                h.Pump(() => !h.Get<Timer>("timer12").Enabled);
                Assert.Equal(4, grid.RowCount);
            }
        }

        [Fact]
        public void Save_sends_the_readers_and_stores_a_renamed_reader_under_its_new_ID()
        {
            TERMETH.Stubs.Terminal terminal;
            using (Harness h = WithReaders(new[] { 1 }, out terminal))
            {
                DataGridView grid = h.Get<DataGridView>("dataGridView5");
                ScanAndList(h);
                // Column 11 takes the new ID 6 for the Kapı row, and column 8 checks its first
                // box.
                Edit(h, 11, 1, "6");
                Edit(h, 8, 1, true);

                h.Click("button69");

                Assert.Equal(6, terminal.Readers[10]);
                Assert.Equal(1, terminal.Readers[17]);
                // Kapı's record moves from ID 1 to ID 6 and keeps its name, while reader 0 is left
                // as it was.
                Assert.Equal(new[] { "0 Terminal", "6 Kapı" }, h.Rows("SELECT r_id, tanim FROM reader ORDER BY r_id").Select(r => r[0] + " " + r[1]));
                Assert.Equal(true, h.Rows("SELECT giris_kont FROM reader WHERE r_id = 6").Single()[0]);
                // ToString allows for the cell holding the new ID as some type other than a
                // string.
                Assert.Equal("6", grid[0, 1].Value.ToString());
                Assert.Equal(true, grid[8, 1].Value);

                // A new ID refused back to empty leaves the row to be saved under its ID.
                Edit(h, 1, 1, "Ön kapı");
                // "0" is refused for a reader other than the terminal, which empties the new-ID
                // cell.
                Edit(h, 11, 1, "0");
                h.Pump(() => h.Get<ToolStripProgressBar>("toolStripProgressBar1").Value == 0);
                h.Click("button69");
                // The save stores the renamed reader under its own ID of 6.
                Assert.Equal("Okuyucu kaydedildi ...", h.Status);
                Assert.Equal(new[] { "0 Terminal", "6 Ön kapı" }, h.Rows("SELECT r_id, tanim FROM reader ORDER BY r_id").Select(r => r[0] + " " + r[1]));
                ScanAndList(h);
                Assert.Equal("6", grid[0, 1].Value);
                Assert.Equal("Ön kapı", grid[1, 1].Value);
            }
        }

        [Fact]
        public void Save_of_a_row_with_empty_flags_reads_back_and_saves_again()
        {
            TERMETH.Stubs.Terminal terminal;
            using (Harness h = WithReaders(new[] { 1 }, out terminal))
            {
                DataGridView grid = h.Get<DataGridView>("dataGridView5");
                // Only eight values are given, so the check-box columns from 8 on start out empty.
                grid.Rows.Add("3", "Yeni", "CIKIS", 10, "1", "2", "1", "1");
                // The edit goes through the end-edit handler so that the new row counts as changed
                // before it is saved.
                Edit(h, 1, 2, "Yeni");

                h.Click("button69");
                // The save wrote false into the empty check box in the grid and into all three
                // flags in the database.
                Assert.Equal(false, grid[8, 2].Value);
                Assert.Equal(new object[] { false, false, false }, h.Rows("SELECT giris_kont, buton, buzzer FROM reader WHERE r_id = 3").Single());
                Assert.Equal(3, terminal.Readers[30]);

                // A row read back after its first save can be saved again, and this time it stores
                // the button flag as true.
                Edit(h, 9, 2, true);
                h.Click("button69");
                Assert.Equal(new object[] { false, true, false }, h.Rows("SELECT giris_kont, buton, buzzer FROM reader WHERE r_id = 3").Single());
            }
        }

        [Fact]
        public void Edits_that_break_the_ID_rules_are_refused_and_not_marked()
        {
            TERMETH.Stubs.Terminal terminal;
            using (Harness h = WithReaders(new[] { 1 }, out terminal))
            {
                DataGridView grid = h.Get<DataGridView>("dataGridView5");
                // In order, the edits give: 0 on a reader row, 3 on the terminal row, the ID 1
                // already in use, an empty ID, 16, "ab" in both ID columns, and a null new ID.
                // That is eight edits for the eight messages below.
                Edit(h, 11, 1, "0");
                Edit(h, 11, 0, "3");
                Edit(h, 11, 1, "1");
                Edit(h, 0, 1, "");
                Edit(h, 0, 1, "16");
                Edit(h, 0, 1, "ab");
                Edit(h, 11, 1, "ab");
                Edit(h, 11, 1, null);

                Assert.Equal(new[] {
                    "0(sıfır) ID yalnız terminal için kullanılabilir. ",
                    "Terminal için ID 0(sıfır) kullanılabilir. ",
                    "Hatalı giriş yaptınız. Kullanılmış ID numarası vermeyiniz!!! ",
                    "Hatalı giriş yaptınız. Hücre boş olamaz. ",
                    "Hatalı giriş yaptınız. ID 0 - 15 aralığında olmalı. ",
                    "Hatalı giriş yaptınız. ID 0 - 15 aralığında olmalı. ",
                    "Hatalı giriş yaptınız. ID 0 - 15 aralığında olmalı. ",
                    "Hatalı giriş yaptınız. ID 0 - 15 aralığında olmalı. " }, h.Messages);
                // Column 12 stays null on both rows, so no refused edit marked its row.
                Assert.Null(grid[12, 0].Value);
                Assert.Null(grid[12, 1].Value);
                // The refused new ID leaves an empty string in the cell.
                Assert.Equal("", grid[11, 1].Value);
            }
        }

        [Fact]
        public void Right_click_deletes_the_current_reader_from_the_database_and_the_grid()
        {
            TERMETH.Stubs.Terminal terminal;
            using (Harness h = WithReaders(new[] { 1 }, out terminal))
            {
                DataGridView grid = h.Get<DataGridView>("dataGridView5");
                // Row 1 holds Kapı, the only reader besides the terminal.
                grid.CurrentCell = grid[1, 1];

                h.Call("dataGridView5_MouseDown", grid, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));

                // The harness answers OK to the confirmation box, and the delete then goes ahead.
                Assert.Equal("SEÇİLMİŞ SATIR SİLİNECEKTİR", h.Messages.Single());
                Assert.Equal(new object[] { 0 }, h.Rows("SELECT r_id FROM reader").Select(r => r[0]));
                Assert.Equal(2, grid.RowCount);

                // The blank new row is not deleted, and a row whose record the database keeps stays.
                grid.CurrentCell = grid[1, 1];
                // Row 1 is now the blank new row, so this right click has nothing to delete.
                h.Call("dataGridView5_MouseDown", grid, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
                // From here on the trigger aborts every delete on reader, so the database keeps
                // reader 0.
                h.Sql("CREATE TRIGGER keep BEFORE DELETE ON reader BEGIN SELECT RAISE(ABORT, 'kept'); END");
                grid.CurrentCell = grid[1, 0];
                h.Call("dataGridView5_MouseDown", grid, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
                Assert.Equal("delete reader 25016", h.Messages.Last());
                // The failed delete is reported in a message box, and the grid keeps both rows.
                Assert.Equal(2, grid.RowCount);
            }
        }
    }
}
