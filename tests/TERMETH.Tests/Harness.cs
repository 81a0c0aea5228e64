/*
 * Builds a separate test world for each test and drives the real Form1 by reflection. The
 * constructor makes a temporary folder with an empty database file and runs each CREATE statement
 * of TERMETH.sql on it. It then writes Pth.ini in the program folder so its first line names that
 * database, and removes path.txt and gecici.txt. Tests start stub terminals and then call Open,
 * which builds and shows the form. Get, Call and Click reach private fields and handlers by name,
 * Pump runs the message loop until a condition holds, and a timer answers every message box and
 * records its text.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using TERMETH.Stubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TERMETH.Tests
{
    /// <summary>
    /// One test's world: a fresh database named by Pth.ini in the program's folder, a work folder
    /// for the record files, stand-in terminals, and the real Form1 made and shown as Program does.
    /// </summary>
    public sealed class Harness : IDisposable
    {
        /// <summary>
        /// Pth.ini, path.txt, gecici.txt and TERMETH.sql sit in this one folder shared by every
        /// test, which is why the assembly attribute above turns off parallel test runs.
        /// </summary>
        public static readonly string ProgramDir = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// The "N" format gives 32 hex digits with no dashes, so each Harness gets a folder of its
        /// own under the temp path.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "termeth-" + Guid.NewGuid().ToString("N"));
        public readonly string Db;
        public readonly List<Terminal> Terminals = new List<Terminal>();
        public readonly List<string> Messages = new List<string>();
        public Form1 Form;
        /// <summary>
        /// A WinForms timer ticks on the UI thread, and it also ticks inside the modal loop of a
        /// message box, so it can close boxes that the form opens in the middle of a call.
        /// </summary>
        private readonly System.Windows.Forms.Timer answerer = new System.Windows.Forms.Timer { Interval = 20 };

        public Harness()
        {
            Directory.CreateDirectory(Dir);
            Db = Path.Combine(Dir, "TERMETH.sdf");
            // An empty file gives the connection a path to open; the script below then creates the
            // tables.
            File.WriteAllBytes(Db, new byte[0]);
            // Splitting on ';' treats the script as a list of plain statements, and any piece
            // without "CREATE" is skipped; "CREATE TABLE a(x);\n" splits into two pieces, and only
            // the first one runs.
            foreach (string statement in File.ReadAllText(Path.Combine(ProgramDir, "TERMETH.sql")).Split(';'))
                if (statement.Contains("CREATE"))
                    Sql(statement);
            // StartTests checks that Form1 opens the database named on the first line.
            File.WriteAllLines(Path.Combine(ProgramDir, "Pth.ini"), new[] { Db, "127.255.255.255" });
            // File.Delete does not throw when the file is missing, so these calls also work on a
            // first run.
            File.Delete(Path.Combine(ProgramDir, "path.txt"));
            File.Delete(Path.Combine(ProgramDir, "gecici.txt"));
            answerer.Tick += AnswerMessageBoxes;
            answerer.Start();
        }

        /// <summary>Answers every message box with OK, keeping its text.</summary>
        private void AnswerMessageBoxes(object sender, EventArgs e)
        {
            // ToList copies the open forms first because closing a box changes
            // Application.OpenForms during the loop; every form except Form1 is treated as a
            // message box.
            foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => !(f is Form1)).ToList())
            {
                // This expects each such form to have a private instance field named msgbox_text;
                // GetField returns null for any form that lacks it.
                Messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                // Setting DialogResult on a modal form ends its modal loop and hands OK back to
                // the code that showed it.
                box.DialogResult = DialogResult.OK;
            }
        }

        public Terminal Terminal(int host, int id, int[] readers, params string[] records)
        {
            string file = Path.Combine(Dir, "records-" + id + ".txt");
            File.WriteAllLines(file, records);
            Terminal terminal = new Terminal(IPAddress.Parse("127.0.0." + host), id, file, readers);
            terminal.Start();
            Terminals.Add(terminal);
            return terminal;
        }

        public void Open()
        {
            Form = new Form1();
            Form.Show();
            // A condition that is always true runs exactly one round of DoEvents, which lets the
            // form's pending messages after Show be handled.
            Pump(() => true);
        }

        /// <summary>Starts a terminal at 127.0.0.host, opens the window and picks that terminal as its only row.</summary>
        public Terminal OpenAndPick(int host, int id, int[] readers)
        {
            Terminal terminal = Terminal(host, id, readers);
            Open();
            AddTerminalRow("127.0.0." + host, id);
            PickRow(0);
            return terminal;
        }

        public void Sql(string sql)
        {
            using (SqlCeConnection connection = new SqlCeConnection("Data Source=" + Db))
            {
                connection.Open();
                new SqlCeCommand(sql, connection).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Each row is copied into a new array of FieldCount values, so the returned list still
        /// holds its values after the connection closes.
        /// </summary>
        public List<object[]> Rows(string sql)
        {
            List<object[]> rows = new List<object[]>();
            using (Mono.Data.Sqlite.SqliteConnection connection = new Mono.Data.Sqlite.SqliteConnection("Data Source=" + Db))
            {
                connection.Open();
                var reader = new Mono.Data.Sqlite.SqliteCommand(sql, connection).ExecuteReader();
                while (reader.Read())
                {
                    object[] row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    rows.Add(row);
                }
            }
            return rows;
        }

        public T Get<T>(string field)
        {
            // A wrong field name makes GetField return null, and the call then throws.
            return (T)typeof(Form1).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public void Call(string method, params object[] args)
        {
            // Any exception thrown by the handler comes back wrapped in a
            // TargetInvocationException.
            typeof(Form1).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, args);
        }

        /// <summary>The records tab's folders and options, in path.txt's order.</summary>
        public string[] Options()
        {
            // The five values follow the line order of path.txt as StartTests writes it; a fourth
            // line of "1" shows here as a checked checkBox33.
            return new[] { Get<TextBox>("textBox85").Text, Get<TextBox>("textBox86").Text, Get<TextBox>("textBox152").Text,
                Get<CheckBox>("checkBox33").Checked ? "1" : "0", Get<TextBox>("textBox101").Text };
        }

        public string Status
        {
            get { return Get<ToolStripStatusLabel>("toolStripStatusLabel1").Text; }
        }

        /// <summary>Clicks a button or check box as the mouse does.</summary>
        public void Click(string control)
        {
            // OnClick is protected on Control, so reflection raises it directly. A CheckBox flips
            // Checked in OnClick when AutoCheck is on, so two clicks bring it back to where it
            // started.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Get<Control>(control), new object[] { EventArgs.Empty });
        }

        /// <summary>Clicks a row of dataGridView1 as a user does, on the tab page that holds it.</summary>
        public void PickRow(int row)
        {
            ShowPageOf("dataGridView1");
            // The event is built for column 0 of the given row.
            Call("dataGridView1_CellClick", Get<DataGridView>("dataGridView1"), new DataGridViewCellEventArgs(0, row));
        }

        /// <summary>Selects the tab page that holds the named control, as a user does before using it.</summary>
        public void ShowPageOf(string name)
        {
            // The cast expects the control to sit directly on a TabPage; a control inside a panel
            // or group box would fail here.
            Get<TabControl>("tabControl1").SelectedTab = (TabPage)Get<Control>(name).Parent;
            Pump(() => true);
        }

        /// <summary>Does the step while a download runs; the download's busy flag must stay set through it.</summary>
        public void WhileDownloading(Action step)
        {
            // Both folders are set inside the work folder, so Dispose removes whatever the
            // download writes.
            Get<TextBox>("textBox85").Text = Dir + "/data/";
            Get<TextBox>("textBox86").Text = Dir + "/months/";
            Click("button47");
            // A running timer7 is how the harness sees that the download started.
            Assert.True(Get<System.Windows.Forms.Timer>("timer7").Enabled);
            step();
            // tusaktif must still be 1 after the step, so the step may not end or reset the
            // download.
            Assert.Equal(1, Get<int>("tusaktif"));
            Pump(() => !Get<System.Windows.Forms.Timer>("timer7").Enabled);
        }

        public void AddTerminalRow(string ip, int id)
        {
            Get<DataGridView>("dataGridView1").Rows.Add(ip, id.ToString());
        }

        /// <summary>Runs the window's messages until the condition holds, for at most 20 s.</summary>
        public void Pump(Func<bool> until)
        {
            // The condition is tested after every 10 ms round, so at least one DoEvents always
            // runs, and a loop that lasts past 20 s stops.
            DateTime end = DateTime.Now.AddSeconds(20);
            do
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            while (!until() && DateTime.Now < end);
            // Testing once more lets a condition that turned true on the last round pass;
            // otherwise the test fails with "timed out".
            Assert.True(until(), "timed out");
        }

        public void Dispose()
        {
            // The answerer stops first. The form's sockets are then closed, skipping null slots of
            // its tcpClient array, before the form is disposed and the stubs are stopped.
            answerer.Dispose();
            if (Form != null)
            {
                foreach (var client in Get<System.Net.Sockets.TcpClient[]>("tcpClient").Where(c => c != null))
                    client.Close();
                Form.Dispose();
            }
            foreach (Terminal terminal in Terminals)
                terminal.Stop();
            // Deletes the work folder recursively, taking the database and the record files with
            // it.
            Directory.Delete(Dir, true);
            File.Delete(Path.Combine(ProgramDir, "gecici.txt"));
        }
    }
}
