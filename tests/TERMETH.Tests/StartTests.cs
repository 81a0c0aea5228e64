/*
 * Checks startup: the five lines of path.txt appear in the records tab in the order Options reads
 * them. reader_oku, called by reflection, then lists the reader that was stored before Open in the
 * database named by Pth.ini.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace TERMETH.Tests
{
    public class StartTests
    {
        [Fact]
        public void Start_takes_folders_from_path_txt_and_opens_the_database_of_Pth_ini()
        {
            using (Harness h = new Harness())
            {
                string[] options = { h.Dir + "/data/", h.Dir + "/months/", "8", "1", "not" };
                File.WriteAllLines(Path.Combine(Harness.ProgramDir, "path.txt"), options);
                h.Sql("INSERT INTO reader(r_termid, r_id, tanim, fonk) VALUES (0, 0, 'Kapı', 'GIRIS')");
                h.Open();

                Assert.Equal(options, h.Options());
                h.Call("reader_oku");
                Assert.Equal("Kapı", h.Get<DataGridView>("dataGridView5")[1, 0].Value);
            }
        }
    }
}
