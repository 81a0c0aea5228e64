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
                File.WriteAllLines(Path.Combine(Harness.ProgramDir, "path.txt"), new[] { h.Dir + "/data/", h.Dir + "/months/", "8", "1", "not" });
                h.Sql("INSERT INTO reader(r_termid, r_id, tanim, fonk) VALUES (0, 0, 'Kapı', 'GIRIS')");
                h.Open();

                Assert.Equal(h.Dir + "/data/", h.Get<TextBox>("textBox85").Text);
                Assert.Equal(h.Dir + "/months/", h.Get<TextBox>("textBox86").Text);
                Assert.Equal("8", h.Get<TextBox>("textBox152").Text);
                Assert.True(h.Get<CheckBox>("checkBox33").Checked);
                Assert.Equal("not", h.Get<TextBox>("textBox101").Text);
                h.Call("reader_oku");
                Assert.Equal("Kapı", h.Get<DataGridView>("dataGridView5")[1, 0].Value);
            }
        }
    }
}
