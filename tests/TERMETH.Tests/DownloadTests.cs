/*
 * Checks downloading card records from terminals. path.txt is written with the data and months
 * folders before the form opens, stub terminals are filled with record lines, and the download
 * button is clicked; the form is then pumped until timer7 is off and tusaktif is 0. The tests
 * compare what the list boxes show, the numbered lines appended to datalar.txt and to the month
 * files, the kart_hareket rows for known cards, and whether each terminal's records file was
 * emptied. They also cover refusals, such as a missing folder, a leftover gecici.txt, a bad block
 * sum or an unticked row, and the button that clears and saves the one picked terminal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace TERMETH.Tests
{
    public class DownloadTests
    {
        /// <summary>
        /// path.txt is written into ProgramDir before the form opens, so both folder boxes start
        /// out filled.
        /// </summary>
        static Harness WithFolders(Harness h)
        {
            File.WriteAllLines(Path.Combine(Harness.ProgramDir, "path.txt"), new[] { h.Dir + "/data/", h.Dir + "/months/" });
            return h;
        }

        /// <summary>Shows the records tab (which lists the terminals there), then downloads.</summary>
        static void Download(Harness h, Action beforeClick = null)
        {
            h.ShowPageOf("button47");
            if (beforeClick != null)
                beforeClick();
            h.Click("button47");
            // The test takes a stopped timer7 together with tusaktif back at 0 as the end of the
            // download cycle.
            h.Pump(() => !h.Get<System.Windows.Forms.Timer>("timer7").Enabled && h.Get<int>("tusaktif") == 0);
        }

        static string[] Lines(Harness h, string file)
        {
            return File.ReadAllLines(Path.Combine(h.Dir, file));
        }

        [Fact]
        public void Download_saves_every_terminal_into_the_files_and_known_cards_into_the_database()
        {
            using (Harness h = WithFolders(new Harness()))
            {
                // 33 January records of the known card and 2 February ones of an unknown card: two blocks.
                var records = Enumerable.Range(0, 33).Select(i => string.Format("31-01-24 08:{0:00}:{1:00} 1234567890 1", i / 60, i % 60)).ToList();
                records.Add("01-02-24 09:00:00 5550001 2");
                records.Add("02-02-24 09:00:00 5550001 2");
                var first = h.Terminal(2, 1, new int[0], records.ToArray());
                var second = h.Terminal(3, 2, new int[0], "03-02-24 10:11:12 1234567890 1");
                // Only card 1234567890 is in kartlar, so only its 33 + 1 records are expected to
                // become kart_hareket rows (34), and the unknown card 5550001 is left out.
                h.Sql("INSERT INTO kartlar(kartno, kart, ad, soyad, sicil, bolum, kart_grup, saat_ucret) VALUES (1234567890, '1234567890', 'Ayşe', 'Yılmaz', '42', 'Üretim', 1, 12.5)");
                // Only terminal 1 and its reader 1 have names, so the move from terminal 2 gets
                // empty names.
                h.Sql("INSERT INTO terminal(term_id, tanim) VALUES (1, 'Merkez')");
                h.Sql("INSERT INTO reader(r_termid, r_id, tanim) VALUES (1, 1, 'Giriş')");
                Directory.CreateDirectory(Path.Combine(h.Dir, "data"));
                Directory.CreateDirectory(Path.Combine(h.Dir, "months"));
                // The files already hold lines, so new lines are numbered on from them:
                // datalar.txt has 2 lines, so its first new line is 0000000003, and after 36 new
                // lines its last is 0000000038.
                File.WriteAllLines(Path.Combine(h.Dir, "data/datalar.txt"), new[] { "old 1", "old 2" });
                File.WriteAllLines(Path.Combine(h.Dir, "months/01-2024.txt"), new[] { "old 1" });
                File.WriteAllLines(Path.Combine(h.Dir, "months/02-2024.txt"), new[] { "old 1", "old 2", "old 3" });
                h.Open();
                h.AddTerminalRow("127.0.0.2", 1);
                h.AddTerminalRow("127.0.0.3", 2);

                Download(h);

                var shown = h.Get<ListBox>("listBox1").Items.Cast<string>().ToList();
                // 36 records: 35 from the first terminal and 1 from the second.
                Assert.Equal(36, shown.Count);
                // Each shown line reads date, time, the card padded to 13 digits, the reader, then
                // the terminal ID; shown[35] comes from reader 1 of terminal 2, so it ends in 01
                // 02.
                Assert.Equal("31-01-2024  08:00  0001234567890  01  01", shown[0]);
                Assert.Equal("03-02-2024  10:11  0001234567890  01  02", shown[35]);
                // listBox2 shows the same records with seconds, and item 33 is the first February
                // record of the unknown card, read by reader 2 of terminal 1.
                Assert.Equal("01-02-2024  09:00:00  0000005550001  02  01", h.Get<ListBox>("listBox2").Items[33]);
                Assert.Equal("36", h.Get<TextBox>("textBox87").Text);
                Assert.Contains("İşlem tamamlandı ...", h.Get<ListBox>("listBox4").Items.Cast<string>());

                var data = Lines(h, "data/datalar.txt");
                Assert.Equal(38, data.Length);
                // A saved line is a 10-digit running number, two spaces, then the shown line.
                Assert.Equal("0000000003  " + shown[0], data[2]);
                Assert.Equal("0000000038  " + shown[35], data[37]);
                var january = Lines(h, "months/01-2024.txt");
                // The January file had 1 old line and gains the 33 January records, so it holds 34
                // lines ending with number 34.
                Assert.Equal(34, january.Length);
                Assert.Equal("0000000034  " + shown[32], january[33]);
                var february = Lines(h, "months/02-2024.txt");
                // The February file had 3 old lines and gains three February records, numbered 4
                // to 6: two from the first terminal and one from the second.
                Assert.Equal(new[] { "0000000004  " + shown[33], "0000000005  " + shown[34], "0000000006  " + shown[35] }, february.Skip(3));

                var moves = h.Rows("SELECT kartno, term_id, reader_id, ad, soyad, sicil, bolum, kart_grup, reader_tanim, term_tanim, saat_ucret FROM kart_hareket ORDER BY tarih");
                Assert.Equal(34, moves.Count);
                Assert.Equal(new object[] { 1234567890L, 1, 1, "Ayşe", "Yılmaz", "42", "Üretim", 1, "Giriş", "Merkez", 12.5 }, moves[0]);
                Assert.Equal(new object[] { 1234567890L, 2, 1, "Ayşe", "Yılmaz", "42", "Üretim", 1, "", "", 12.5 }, moves[33]);
                Assert.Empty(File.ReadAllLines(first.RecordsFile));
                Assert.Empty(File.ReadAllLines(second.RecordsFile));
                Assert.False(File.Exists(Path.Combine(Harness.ProgramDir, "gecici.txt")));

                // The terminals were erased, so a second download finds nothing and datalar.txt
                // stays at 38 lines.
                Download(h);
                Assert.Empty(h.Get<ListBox>("listBox1").Items);
                Assert.Contains("KAYDEDİLECEK bilgi yok ...", h.Get<ListBox>("listBox4").Items.Cast<string>());
                Assert.Equal(38, Lines(h, "data/datalar.txt").Length);
            }
        }

        /// <summary>A terminal that sends one record with a wrong trailer sum, and notes what it is sent.</summary>
        static List<byte> BadSumTerminal(IPAddress address)
        {
            var commands = new List<byte>();
            var listener = new TcpListener(address, 9747);
            listener.Start();
            new Thread(() =>
            {
                using (var client = listener.AcceptTcpClient())
                using (var stream = client.GetStream())
                {
                    var frame = new byte[9];
                    while (stream.Read(frame, 0, 9) == 9)
                    {
                        lock (commands) commands.Add(frame[0]);
                        var answer = Enumerable.Repeat((byte)' ', 516).ToArray();
                        answer[0] = (byte)'2';
                        new byte[] { 5, 3, 24, 8, 0, 0, 0, 0, 0, 1, 2, 4, 0, 1, 0, 0 }.CopyTo(answer, 1);
                        answer[17] = (byte)'@';
                        answer[18] = 99;
                        answer[19] = 16;
                        stream.Write(answer, 0, answer.Length);
                    }
                }
                listener.Stop();
            }) { IsBackground = true }.Start();
            return commands;
        }

        [Fact]
        public void Download_refuses_an_unfinished_save_and_skips_bad_sums_and_unticked_rows()
        {
            using (Harness h = WithFolders(new Harness()))
            {
                // The bad-sum terminal is in row 0 and stays ticked; the real stub terminal in row
                // 1 is unticked before the click.
                var ticked = BadSumTerminal(IPAddress.Parse("127.0.0.4"));
                var unticked = h.Terminal(2, 1, new int[0], "31-01-24 08:00:00 1234567890 1");
                h.Open();
                h.AddTerminalRow("127.0.0.4", 4);
                h.AddTerminalRow("127.0.0.2", 1);

                // Without both folders nothing starts.
                h.Get<TextBox>("textBox86").Text = "";
                h.Click("button47");
                Assert.Equal("KLASÖR BOŞ GEÇİLEMEZ...", h.Messages.Single());
                Assert.False(h.Get<System.Windows.Forms.Timer>("timer7").Enabled);
                h.Get<TextBox>("textBox86").Text = h.Dir + "/months/";

                // A gecici.txt left in ProgramDir stops the download before the timer starts.
                File.WriteAllText(Path.Combine(Harness.ProgramDir, "gecici.txt"), "");
                h.Click("button47");
                Assert.Equal("Son bilgi kaydetme işlemi yarım kalmış (gecici.txt) ...", h.Status);
                Assert.False(h.Get<System.Windows.Forms.Timer>("timer7").Enabled);
                File.Delete(Path.Combine(Harness.ProgramDir, "gecici.txt"));

                // The row is unticked after the records tab has listed the terminals, so the list
                // the download uses is already made.
                Download(h, () => h.Get<DataGridView>("dataGridView7")[0, 1].Value = false);

                // Only command 7 reached the bad-sum terminal, so after the wrong sum no further
                // block was asked for and no erase was sent.
                lock (ticked) Assert.Equal(new byte[] { 7 }, ticked);
                Assert.False(File.Exists(Path.Combine(Harness.ProgramDir, "gecici.txt")));
                Assert.Empty(h.Get<ListBox>("listBox1").Items);
                Assert.Contains("KAYDEDİLECEK bilgi yok ...", h.Get<ListBox>("listBox4").Items.Cast<string>());
                // The unticked terminal keeps its single record, and the data folder is never
                // created because nothing was saved.
                Assert.Single(File.ReadAllLines(unticked.RecordsFile));
                Assert.False(Directory.Exists(Path.Combine(h.Dir, "data")));

                // Terminals found after the list was made are not in it, and the cycle keeps to the list.
                h.AddTerminalRow("127.0.0.5", 5);
                h.AddTerminalRow("127.0.0.6", 6);
                Download(h);
                Assert.Equal(2, h.Get<DataGridView>("dataGridView7").RowCount - 1);
                Assert.Contains("KAYDEDİLECEK bilgi yok ...", h.Get<ListBox>("listBox4").Items.Cast<string>());
            }
        }

        [Fact]
        public void Clear_and_save_erases_the_picked_terminal_and_appends_the_list_to_the_files()
        {
            using (Harness h = WithFolders(new Harness()))
            {
                var terminal = h.Terminal(2, 1, new int[0], "31-01-24 08:00:00 1234567890 1");
                h.Open();
                h.AddTerminalRow("127.0.0.9", 9);
                h.AddTerminalRow("127.0.0.2", 1);
                h.Get<TextBox>("textBox85").Text = h.Dir + "/data/";
                h.Get<TextBox>("textBox86").Text = h.Dir + "/months/";
                var list = h.Get<ListBox>("listBox1");

                // With nothing listed, nothing is saved and the terminal keeps its records.
                h.PickRow(1);
                h.ShowPageOf("button48");
                h.Click("button48");
                Assert.Equal("KAYDEDİLECEK bilgi yok ...", h.Status);
                Assert.Single(File.ReadAllLines(terminal.RecordsFile));

                // Two lines are added by hand, one for each month, to be saved by the next click.
                list.Items.Add("31-01-2024  08:00  0001234567890  01  01");
                list.Items.Add("01-02-2024  09:00  0001234567890  01  01");

                h.PickRow(0);
                h.ShowPageOf("button48");
                h.Click("button48");
                Assert.Equal("Silme işleminde hata oluştu 'gecici.txt' kontrol edin ...", h.Status);
                Assert.False(Directory.Exists(Path.Combine(h.Dir, "data")));
                Assert.Single(File.ReadAllLines(terminal.RecordsFile));

                h.PickRow(1);
                h.ShowPageOf("button48");
                h.Click("button48");
                Assert.Equal("DATALAR kaydedildi TERMİNALİN hafızası silindi...", h.Status);
                Assert.Empty(File.ReadAllLines(terminal.RecordsFile));
                // The data folder did not exist before, so numbering starts at 0000000001, and
                // each line also goes into the month file of its own date.
                Assert.Equal(new[] { "0000000001  31-01-2024  08:00  0001234567890  01  01", "0000000002  01-02-2024  09:00  0001234567890  01  01" }, Lines(h, "data/datalar.txt"));
                Assert.Equal(new[] { "0000000001  31-01-2024  08:00  0001234567890  01  01" }, Lines(h, "months/01-2024.txt"));
                Assert.Equal(new[] { "0000000001  01-02-2024  09:00  0001234567890  01  01" }, Lines(h, "months/02-2024.txt"));
            }
        }
    }
}
