/*
 * Finds terminals on the network by UDP broadcast, pulls their stored card records over TCP, and
 * files those records in text files and a SQL Server Compact table. Form1_Load reads the settings
 * and arms the UDP receive. timer9_Tick_1 sends the broadcast, DiscoveryReceived adds each answer
 * to dataGridView1 through the UI thread, and timer4 ends the wait. button47_Click starts a
 * download cycle that timer7_Tick runs one step per tick, walking the rows of dataGridView7
 * through the shared index nbag. Each step sends a frame through no(), which fills the shared
 * bytes[] answer buffer, and the busy flags tusaktif, onl and aynit decide whether a click or a
 * tick may proceed.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using System.IO;


namespace TERMETH
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Nine-byte command frame: byte 0 is the command, byte 1 a parameter, bytes 2 to 6 are
        /// zero, byte 7 is the sum of bytes 0 to 6 mod 256, and byte 8 is always 9.
        /// </summary>
        byte[] ethtx9 = new byte[9];
        /// <summary>
        /// 36-byte frame for button8_Click: byte 0 and byte 35 are 36, bytes 1 to 8 hold one digit
        /// value each, bytes 9 to 33 are zero, and byte 34 is the sum of bytes 0 to 33 mod 256.
        /// </summary>
        byte[] ethtx36 = new byte[36];
        /// <summary>
        /// Sent in full by no() whenever its argument is neither 1 nor 2.
        /// </summary>
        byte[] ethtx511 = new byte[511];
        /// <summary>
        /// Answer buffer shared by every caller of no(); it is cleared before each send, so a
        /// missing answer reads as zeros. Record answers are read from it in 16-byte slots starting
        /// at index 1.
        /// </summary>
        byte[] bytes = new byte[516];
        /// <summary>
        /// Collects one terminal's records back to back, 16 bytes each; timer7_Tick replaces it
        /// with a fresh buffer at the start of each terminal.
        /// </summary>
        byte[] data;
        byte[] readergrp1 = new byte[485], readergrp2 = new byte[485], readergrp3 = new byte[485];
        byte[] readergrp4 = new byte[485], readergrp5 = new byte[485], readergrp6 = new byte[485];
        byte[] readergrp7 = new byte[485], readergrp8 = new byte[485], readergrp9 = new byte[485];
        /// <summary>
        /// Number of bytes collected so far into data, which is also the next index to write; its
        /// low byte must match datasum before the records are accepted.
        /// </summary>
        ulong datau;
        /// <summary>
        /// datasayisi is the block number sent in ethtx9[1] and never goes above 10; chksum and
        /// datasum come from the terminal's closing slot and are checked against data.
        /// </summary>
        byte datasayisi, chksum, datasum;
        /// <summary>
        /// nbag indexes both the grid row and its tcpClient slot. aynit = 1 means a terminal is
        /// mid-transfer and the next tick must continue it. tusaktif = 1 marks a button action as
        /// busy. When turb is 0, each terminal's connection is closed once its turn ends.
        /// </summary>
        int nbag, aynit, tusaktif, onl, turb, transferhata, tools, path;
        int dgw1e, dgw2e, dgw3e, dgw3c, dgw3r;
        int terminalid;
        /// <summary>
        /// tpse holds the address tcpClient[nbag] is known to be connected to; tpsonl is the
        /// address of the row being downloaded; directorym always ends with a directory separator.
        /// </summary>
        string tps, tpse, tpsonl, directorym, conString, sifrekir, broadcastip;
        /// <summary>
        /// One connection slot per grid row, indexed by nbag, so only rows 0 to 99 have a slot.
        /// </summary>
        TcpClient[] tcpClient = new TcpClient[100];

        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads Pth.ini (database file, discovery address) and path.txt (folders and options)
        /// from the program's folder, and opens the UDP client that discovery sends with.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            // The separator is trimmed and then added back once, so every later path can be built
            // by plain concatenation whether or not BaseDirectory already ended with one.
            directorym = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // Pth.ini must exist and have a first line; ReadAllLines throws otherwise and the form
            // fails to load.
            string[] pth = File.ReadAllLines(directorym + "Pth.ini");
            string db = pth[0].Trim();
            // A relative database name is taken from the program folder; a name such as db.sdf
            // becomes directorym + "db.sdf".
            conString = "Data Source=" + (Path.IsPathRooted(db) ? db : directorym + db);
            // The second line is optional; when it is missing or blank, discovery goes to the
            // limited broadcast address.
            broadcastip = pth.Length > 1 && pth[1].Trim() != "" ? pth[1].Trim() : "255.255.255.255";

            if (File.Exists(directorym + "path.txt"))
            {
                string[] lines = File.ReadAllLines(directorym + "path.txt");
                // Each line is applied only if present: folder for datalar.txt, folder for monthly
                // files, card digit count, seconds option ("1" ticks it), and the text for
                // textBox101.
                if (lines.Length > 0) textBox85.Text = lines[0];
                if (lines.Length > 1) textBox86.Text = lines[1];
                if (lines.Length > 2) textBox152.Text = lines[2];
                if (lines.Length > 3) checkBox33.Checked = lines[3] == "1";
                if (lines.Length > 4) textBox101.Text = lines[4];
            }

            // Port 0 lets the system pick a free local port; terminals answer to that port, so the
            // same client both sends and receives.
            GlobalUDP.UDPClient = new UdpClient(0);
            // Without this the socket may not send to a broadcast address.
            GlobalUDP.UDPClient.EnableBroadcast = true;
            UdpState state = new UdpState();
            // EndReceive overwrites this endpoint with each sender's address, which becomes the
            // terminal's IP.
            state.EP = new IPEndPoint(IPAddress.Any, 0);
            state.UDPClient = GlobalUDP.UDPClient;
            // The callback runs on a thread-pool thread, not the UI thread, which is why
            // DiscoveryReceived hands its row over with BeginInvoke.
            GlobalUDP.UDPClient.BeginReceive(DiscoveryReceived, state);
        }

        /// <summary>
        /// Takes one discovery answer (the terminal ID in ASCII digits) and receives again.
        /// </summary>
        private void DiscoveryReceived(IAsyncResult ar)
        {
            UdpState state = (UdpState)ar.AsyncState;
            byte[] answer;
            try
            {
                // EndReceive returns one datagram and sets state.EP to its sender.
                answer = state.UDPClient.EndReceive(ar, ref state.EP);
            }
            catch (ObjectDisposedException)
            {
                // The client has been closed, so the loop ends here without re-arming.
                return;
            }
            ListViewItem device = new ListViewItem(new string[] { state.EP.Address.ToString(), Encoding.ASCII.GetString(answer) });
            // Controls may only be changed on the UI thread, so the row is queued there.
            BeginInvoke(new AddTolstDiscoveredDevices(AddDiscoveredDevice), device);
            // Each BeginReceive yields one datagram, so the receive is re-armed to hear the next
            // terminal.
            state.UDPClient.BeginReceive(DiscoveryReceived, state);
        }

        /// <summary>
        /// Puts the answer both in listView1, whose count timer4_Tick reports, and in
        /// dataGridView1, whose rows the cell click and ip_oku read.
        /// </summary>
        private void AddDiscoveredDevice(object o)
        {
            ListViewItem device = (ListViewItem)o;
            listView1.Items.Add(device);
            dataGridView1.Rows.Add(device.SubItems[0].Text, device.SubItems[1].Text);
        }

        /// <summary>
        /// Counts the discovery time on the progress bar, then reports how many terminals
        /// answered.
        /// </summary>
        private void timer4_Tick(object sender, EventArgs e)
        {
            // One step per tick; timer9_Tick_1 sets the maximum to 8, so the wait lasts about
            // eight ticks. Answers arriving later are still added, because the receive stays
            // armed.
            if (toolStripProgressBar1.Value < toolStripProgressBar1.Maximum)
            {
                toolStripProgressBar1.Value += 1;
                return;
            }
            timer4.Enabled = false;
            toolStripProgressBar1.Value = 0;
            toolStripStatusLabel1.Text = listView1.Items.Count + " terminal bulundu ...";
            timer1.Enabled = true;
            toolStripStatusLabel1.Visible = true;
            tools = 0;
        }

        /// <summary>
        /// Picks the clicked terminal for the single-terminal commands: nbag, tps and terminalid
        /// come from the row, and tcpClient[nbag] is connected unless it already is to tps.
        /// </summary>
        private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Row -1 is the header and the last row is the grid's blank new-row line; neither
            // names a terminal.
            if (e.RowIndex < 0 || e.RowIndex >= dataGridView1.RowCount - 1)
                return;
            nbag = e.RowIndex;
            tps = Convert.ToString(dataGridView1[0, nbag].Value);
            // Convert.ToInt16 throws if the terminal's answer text is not a number.
            terminalid = Convert.ToInt16(dataGridView1[1, nbag].Value);
            // An existing connection is reused only when it is to the same IP and still reports
            // Connected.
            if (tpse != tps || tcpClient[nbag] == null || !tcpClient[nbag].Connected)
            {
                if (tcpClient[nbag] != null)
                    tcpClient[nbag].Close();
                // The placeholder keeps tpse from naming the old IP if the connect below fails.
                tpse = "1.1.1.1";
                tcpClient[nbag] = new TcpClient();
                try
                {
                    tcpClient[nbag].Connect(tps, 9747);
                    // Matches the 516-byte length of bytes[], the most one answer can fill.
                    tcpClient[nbag].ReceiveBufferSize = 516;
                    tpse = tps;
                }
                catch
                {
                    MessageBox.Show("TERMİNAL IP " + tps + " mesaj gönderilemiyor.  Network bağlantınızı ve diğer kullanıcıların bu IP 'ye bağlı olup olmadıklarını kontrol ediniz. ", "Bağlantı hatası", MessageBoxButtons.OK);
                    return;
                }
            }
            reader_oku();
        }

        /// <summary>
        /// Sends a frame on tcpClient[nbag] (1 = ethtx9, 2 = ethtx36, 7 = ethtx511) and reads the
        /// answer into bytes[] until the terminal stops sending. No answer leaves bytes[0] = 0.
        /// </summary>
        private void no(int n)
        {
            // Argument 1 picks ethtx9, 2 picks ethtx36, and any other value picks ethtx511.
            byte[] frame = n == 1 ? ethtx9 : (n == 2 ? ethtx36 : ethtx511);
            // Clearing first means that on a timeout or error bytes[0] stays 0, which every caller
            // treats as "no acceptance".
            Array.Clear(bytes, 0, bytes.Length);
            try
            {
                NetworkStream stream = tcpClient[nbag].GetStream();
                // A terminal that does not answer within 3 seconds makes Read throw, which the
                // catch below absorbs.
                stream.ReadTimeout = 3000;
                stream.Write(frame, 0, frame.Length);
                int got = stream.Read(bytes, 0, bytes.Length);
                // Reading goes on while the buffer has room and more data shows up within 100 ms
                // (Poll takes microseconds). For example, 300 bytes and then 216 bytes end with
                // got = 516. Poll also reports a closed connection, and Read then returns 0.
                while (got > 0 && got < bytes.Length && tcpClient[nbag].Client.Poll(100000, SelectMode.SelectRead))
                {
                    int more = stream.Read(bytes, got, bytes.Length - got);
                    if (more == 0)
                        break;
                    got += more;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Lists every terminal row of dataGridView1 in dataGridView7, ticked for download.
        /// </summary>
        private void ip_oku()
        {
            // Column 0 is the tick that timer7_Tick checks to skip a row, column 1 the IP, column
            // 2 the terminal ID.
            dataGridView7.Rows.Clear();
            for (int i = 0; i < dataGridView1.RowCount - 1; i++)
            {
                dataGridView7.Rows.Add(true, dataGridView1[0, i].Value, dataGridView1[1, i].Value);
            }
        }

        /// <summary>
        /// These three helpers differ only in the status text. Each one enables timer1 and sets
        /// tools to 0, as the other status messages in this form do.
        /// </summary>
        private void olumlu1()
        {
            toolStripStatusLabel1.Text = "Kart kaydedildi ...";
            timer1.Enabled = true;
            toolStripStatusLabel1.Visible = true;
            tools = 0;
        }

        private void olumlu5()
        {
            toolStripStatusLabel1.Text = "Okuyucu kaydedildi ...";
            timer1.Enabled = true;
            toolStripStatusLabel1.Visible = true;
            tools = 0;
        }

        private void olumsuz5()
        {
            toolStripStatusLabel1.Text = "Okuyucu kaydedilemedi ...";
            timer1.Enabled = true;
            toolStripStatusLabel1.Visible = true;
            tools = 0;
        }

        /// <summary>
        /// Runs one step of the download cycle per tick: it either picks the next ticked row or
        /// carries on a transfer in progress. Once every row has been visited, it imports the
        /// collected lines into the database. The timer is switched off at the start of each tick
        /// so that the blocking network calls cannot overlap; every path that should go on switches
        /// it back on, and paths that end the cycle leave it off.
        /// </summary>
        private void timer7_Tick(object sender, EventArgs e)
        {

            //datalar hazırlanıyor.

            timer7.Enabled = false;

            // button47_Click sets the maximum to 128; the bar wraps from 128 back to 0 before the
            // increment, so it never goes past its maximum.
            if (toolStripProgressBar1.Value > 127)
                toolStripProgressBar1.Value = 0;
            toolStripProgressBar1.Value += 1;

            // aynit is 1 after the terminal answered a block with 49. The setup is skipped so that
            // data and datau keep what was already collected, and the same terminal is asked for
            // the next block.
            if (aynit != 1)
            {

                // 3,040,000 bytes, room for 190,000 records of 16 bytes from one terminal.
                string a = new string(' ', 3040000);

                data = Encoding.ASCII.GetBytes(a);

                // A new terminal starts at block 0 with an empty buffer.
                datau = 0;
                datasayisi = 0;
                chksum = 0;

                // button47_Click sets nbag to -1, so the first tick lands on row 0.
                nbag++;


                // The rows are those of the download list, dataGridView7. RowCount - 1 leaves out the
                // grid's blank new-row line. Once every row has been visited, the else branch runs
                // the database import.
                if (nbag < (dataGridView7.RowCount - 1))
                {
                    // An unticked row is passed over with aynit 0, so the next tick moves on to
                    // the following row.
                    if (!Convert.ToBoolean(dataGridView7[0, nbag].Value))
                    {
                        if (turb == 0 && tcpClient[nbag] != null)
                            tcpClient[nbag].Close();
                        aynit = 0;
                        tusaktif = 0;
                        onl = 0;
                        timer7.Enabled = true;
                        return;
                    }

                    object stpsonl = dataGridView7[1, nbag].Value;

                    tpsonl = Convert.ToString(stpsonl);
                    // A row without an IP is skipped the same way.
                    if (tpsonl == "")
                    {
                        aynit = 0;

                        timer7.Enabled = true;
                        return;
                    }
                    terminalid = Convert.ToInt16(dataGridView7[2, nbag].Value);
                }
                else
                {
                    // Resetting nbag and leaving the timer off ends the cycle; what follows runs
                    // once.
                    nbag = 0;
                    timer7.Enabled = false;
                    if (listBox1.Items.Count < 1)
                    {
                        listBox4.Items.Add("KAYDEDİLECEK bilgi yok ...");
                    }
                    else
                    {
                        listBox4.Items.Add("İşlem tamamlandı ...");
                    }

                    toolStripStatusLabel1.Text = "Datalar indirildi ...";
                    // listBox1 holds one line per record kept in this run.
                    textBox87.Text = listBox1.Items.Count.ToString();
                    toolStripProgressBar1.Value = 0;
                    onl = 0;
                    tusaktif = 0;

                    // Lets the status text repaint before the database work blocks the UI thread.
                    Application.DoEvents();


                    System.Data.SqlServerCe.SqlCeConnection con2;
                    con2 = new System.Data.SqlServerCe.SqlCeConnection(conString);

                    using (con2)
                    {
                        con2.Open();

                        // listBox2 is used rather than listBox1 because its lines always carry
                        // seconds and a 13-digit card number, so the fixed offsets below hold
                        // whatever the display options are.
                        for (int i = 0; i < listBox2.Items.Count; i++)
                        {
                            string kim;
                            kim = Convert.ToString(listBox2.Items[i]);

                            if (kim != "")
                            {

                                int term_id;
                                int reader_id;

                                string reader_tanim = "";
                                string term_tanim = "";

                                string ad = "";
                                string soyad = "";
                                string sicil = "";
                                string bolum = "";

                                long kart_grup = 0;
                                double saat_ucret = 0;

                                long kartno;
                                DateTime tarih;

                                // A listBox2 line is "dd-mm-20yy  hh:mm:ss  " (22 characters), 13
                                // card digits at 22 to 34, two spaces, reader field at 37 to 38,
                                // two spaces, terminal field at 41 to 42. With textBox152 = "8"
                                // the start is 22 + 5 = 27 and the length 8, so the last 8 of the
                                // 13 digits are taken.
                                kartno = Convert.ToInt64(kim.Substring(22 + (13 - Convert.ToInt16(textBox152.Text)), Convert.ToInt16(textBox152.Text)));
                                term_id = Convert.ToInt16(kim.Substring(41, 2));
                                reader_id = Convert.ToInt16(kim.Substring(37, 2));

                                // Days 30 and 31 of February are moved to the 1st and 2nd of March
                                // before parsing. Convert.ToDateTime parses the first 20
                                // characters with the current culture.
                                if (kim.Substring(0, 5) == "30-02")
                                {
                                    tarih = Convert.ToDateTime("01-03" + kim.Substring(5, 15));
                                }

                                else if (kim.Substring(0, 5) == "31-02")
                                {
                                    tarih = Convert.ToDateTime("02-03" + kim.Substring(5, 15));
                                }

                                else
                                {
                                    tarih = Convert.ToDateTime(kim.Substring(0, 20));
                                }

                                System.Data.SqlServerCe.SqlCeCommand com;
                                // If no reader or terminal row matches, both names stay empty; if
                                // several match, the last one read wins.
                                com = new System.Data.SqlServerCe.SqlCeCommand("SELECT r.tanim,t.tanim FROM reader r,terminal t where r.r_termid=@term_id and r.r_id=@reader_id and t.term_id=@term_id", con2);

                                using (com)
                                {

                                com.Parameters.AddWithValue("@term_id", term_id);
                                com.Parameters.AddWithValue("@reader_id", reader_id);


                                System.Data.SqlServerCe.SqlCeDataReader rdr;

                                rdr = com.ExecuteReader();

                                while (rdr.Read())
                                {

                                    reader_tanim = rdr[0].ToString();
                                    term_tanim = rdr[1].ToString();

                                }
                                rdr.Close();
                                }

                                System.Data.SqlServerCe.SqlCeCommand com2;
                                // Cards with kart_grup 0 or below are not returned, so kart_grup
                                // stays 0 and the line is not inserted.
                                com2 = new System.Data.SqlServerCe.SqlCeCommand("SELECT ad,soyad,sicil,bolum,kart_grup,saat_ucret FROM kartlar where kartno=@kartno and kart_grup>0", con2);

                                using (com2)
                                {

                                com2.Parameters.AddWithValue("@kartno", kartno);


                                System.Data.SqlServerCe.SqlCeDataReader rdr2;

                                rdr2 = com2.ExecuteReader();

                                while (rdr2.Read())
                                {
                                    ad = rdr2[0].ToString();
                                    soyad = rdr2[1].ToString();
                                    sicil = rdr2[2].ToString();
                                    bolum = rdr2[3].ToString();
                                    kart_grup = Convert.ToInt64(rdr2[4]);
                                    // A NULL rate reads as DBNull, whose ToString() is "", so it
                                    // becomes 0.
                                    if ((rdr2[5].ToString()) == null || (rdr2[5].ToString()) == "")
                                        saat_ucret = 0;
                                    else
                                        saat_ucret = Convert.ToDouble(rdr2[5]);
                                }
                                rdr2.Close();
                                }


                                // Only lines whose card was found with a group above 0 reach
                                // kart_hareket.
                                if (kart_grup != 0)
                                {
                                    System.Data.SqlServerCe.SqlCeCommand com3;
                                    com3 = new System.Data.SqlServerCe.SqlCeCommand("INSERT INTO kart_hareket(kartno,tarih,term_id,reader_id,ad,soyad,sicil,bolum,kart_grup,reader_tanim,term_tanim,saat_ucret) VALUES (@kartno,@tarih,@term_id,@reader_id,@ad,@soyad,@sicil,@bolum,@kart_grup,@r_tanim,@t_tanim,@saat_ucret )", con2);

                                    using (com3)
                                    {
                                        com3.Parameters.AddWithValue("@kartno", kartno);
                                        com3.Parameters.AddWithValue("@tarih", tarih);
                                        com3.Parameters.AddWithValue("@term_id", term_id);
                                        com3.Parameters.AddWithValue("@reader_id", reader_id);
                                        com3.Parameters.AddWithValue("@ad", ad);
                                        com3.Parameters.AddWithValue("@soyad", soyad);
                                        com3.Parameters.AddWithValue("@sicil", sicil);
                                        com3.Parameters.AddWithValue("@bolum", bolum);
                                        com3.Parameters.AddWithValue("@kart_grup", kart_grup);
                                        com3.Parameters.AddWithValue("@saat_ucret", saat_ucret);
                                        com3.Parameters.AddWithValue("@r_tanim", reader_tanim);
                                        com3.Parameters.AddWithValue("@t_tanim", term_tanim);


                                        try { com3.ExecuteNonQuery(); }  //beklenmedik yinelenen kartno olursa bir sonrakine atla
                                        catch (System.Data.SqlServerCe.SqlCeException) { }
                                    }
                                }
                            }
                        }
                        con2.Close();
                    }

                    // Returning here keeps timer7 off, so the cycle stays stopped.
                    return;
                }
            }

            // One successful Connect ends the loop. On failure the tick returns with the timer on.
            // With aynit 0 the next tick moves on to the next row; with aynit 1 it retries this
            // row.
            while (tcpClient[nbag] == null || !tcpClient[nbag].Connected)
            {
                if (tcpClient[nbag] != null)
                    tcpClient[nbag].Close();
                tcpClient[nbag] = new TcpClient();

                try
                {

                    tcpClient[nbag].Connect(tpsonl, 9747);
                    // Kept at 516 to match bytes[], as in the cell-click connect.
                    tcpClient[nbag].ReceiveBufferSize = 516;
                }
                catch
                {
                    listBox4.Items.Add("terminal ID " + terminalid + " bağlantı kurulamıyor...");
                    onl = 0;
                    tusaktif = 0;
                    timer7.Enabled = true;
                    return;
                }
            }


            byte mumu;
            // Command 7 asks for block datasayisi. The sum is 7 + datasayisi, so for block 3
            // ethtx9[7] is 10.
            ethtx9[0] = 7;
            ethtx9[1] = datasayisi;
            ethtx9[2] = 0;
            ethtx9[3] = 0;
            ethtx9[4] = 0;
            ethtx9[5] = 0;
            ethtx9[6] = 0;
            ethtx9[8] = 9;
            ethtx9[7] = Convert.ToByte((ethtx9[0] + ethtx9[1] + ethtx9[2] + ethtx9[3] + ethtx9[4] + ethtx9[5] + ethtx9[6]) % 256);

            no(1);

            // Only answers starting with 49 or 50 carry records; anything else, including no
            // answer, goes to the final else, which closes and moves on.
            if (bytes[0] == 49 || bytes[0] == 50)
            {

                // A first slot starting with 32 means the terminal has nothing to send, so this
                // row ends with aynit 0.
                if (bytes[1] == 32)
                {
                    if (turb == 0)
                        tcpClient[nbag].Close();
                    aynit = 0;
                    tusaktif = 0;
                    onl = 0;
                    timer7.Enabled = true;
                    return;
                }


                // The answer is walked in 16-byte slots at 1, 17, 33 and so on. A slot starting
                // with 32 ends the block, and a slot starting with 64 carries chksum at +1 and
                // datasum at +2. Every other slot is a record.
                for (int i = 1; i < 514; i = i + 16)
                {
                    mumu = bytes[i];

                    if (mumu == 32)
                        break;
                    else if (mumu == 64)
                    {
                        chksum = bytes[i + 1];
                        datasum = bytes[i + 2];
                        break;
                    }

                    else
                    {
                        // All 16 bytes are appended in order, keeping records aligned on multiples
                        // of 16 in data, which the record loop below depends on.
                        data[datau] = bytes[i];
                        datau++;
                        data[datau] = bytes[i + 1];
                        datau++;
                        data[datau] = bytes[i + 2];
                        datau++;
                        data[datau] = bytes[i + 3];
                        datau++;
                        data[datau] = bytes[i + 4];
                        datau++;
                        data[datau] = bytes[i + 5];
                        datau++;
                        data[datau] = bytes[i + 6];
                        datau++;
                        data[datau] = bytes[i + 7];
                        datau++;
                        data[datau] = bytes[i + 8];
                        datau++;
                        data[datau] = bytes[i + 9];
                        datau++;
                        data[datau] = bytes[i + 10];
                        datau++;
                        data[datau] = bytes[i + 11];
                        datau++;
                        data[datau] = bytes[i + 12];
                        datau++;
                        data[datau] = bytes[i + 13];
                        datau++;
                        data[datau] = bytes[i + 14];
                        datau++;
                        data[datau] = bytes[i + 15];
                        datau++;
                    }
                }

                // 49 means another block is to be fetched: the block number goes up (capped at 10)
                // and aynit = 1 makes the next tick continue with data intact. Only an answer of
                // 50 falls through to verification.
                if (bytes[0] == 49)
                {
                    datasayisi++;
                    if (datasayisi > 10) datasayisi = 10;
                    timer1.Enabled = true;
                    transferhata = 0;
                    aynit = 1;
                    timer7.Enabled = true;
                    return;
                }
                //datalar hazırlanmıştır...
                ulong sum;
                // The count check uses only the low byte: 20 records are 320 bytes, and 320 % 256
                // = 64, which must equal datasum.
                sum = datau % 256;
                if (datasum != sum)
                {
                    if (turb == 0)
                        tcpClient[nbag].Close();
                    aynit = 0;
                    tusaktif = 0;
                    onl = 0;
                    timer7.Enabled = true;
                    return;
                }

                //checksum hesaplanıyor
                byte toplam = 0;
                // Byte addition wraps, so toplam ends as the sum of all collected bytes mod 256,
                // which must match chksum.
                for (ulong i = 0; i < datau; i++)
                {
                    toplam += data[i];
                }

                if (chksum != toplam)
                {
                    if (turb == 0)
                        tcpClient[nbag].Close();
                    aynit = 0;
                    tusaktif = 0;
                    onl = 0;
                    timer7.Enabled = true;
                    return;
                }

                // If a gecici.txt from an earlier run is still there, nothing is written. The
                // outer else logs the error and returns without re-enabling timer7, so the cycle
                // stops; button47_Click then refuses to start until the file is gone.
                if (!System.IO.File.Exists(directorym + "gecici.txt"))
                {

                    System.IO.StreamWriter fail = new System.IO.StreamWriter(directorym + "gecici.txt");
                    //dosya başarıyla oluşturuldu.


                    byte gun, ay, yil, saat, dakika, saniye, cin0, cin1, cin2, cin3, cin4, cin5, nodata;
                    string kartstr, kartstr2;
                    ulong cinn, cinn2;

                    // Each record: bytes 0 to 5 are day, month, two-digit year, hour, minute and
                    // second, bytes 6 to 11 are cin0 to cin5, and byte 13 is the field shown after
                    // the card number.
                    for (ulong i = 0; i < datau; i = i + 16)
                    {

                        gun = data[i];
                        ay = data[i + 1];
                        yil = data[i + 2];
                        saat = data[i + 3];
                        dakika = data[i + 4];
                        saniye = data[i + 5];

                        cin0 = data[i + 6];
                        cin1 = data[i + 7];
                        cin2 = data[i + 8];
                        cin3 = data[i + 9];
                        cin4 = data[i + 10];
                        cin5 = data[i + 11];

                        nodata = data[i + 13];

                        // A record whose day, month, year and hour are all zero is skipped.
                        if (gun != 0 || ay != 0 || yil != 0 || saat != 0)
                        {
                            kartstr = "00000";
                            kartstr2 = "00000";
                            // cin0 to cin4 form a big-endian 40-bit number, so cin3 = 1 and cin4 =
                            // 2 give 258. cin5 is not part of it and is printed at the end of the
                            // line.
                            cinn = ((ulong)cin0 * 4294967296) + ((ulong)cin1 * 16777216) + ((ulong)cin2 * 65536) + ((ulong)cin3 * 256) + ((ulong)cin4);
                            cinn2 = ((ulong)cin0 * 4294967296) + ((ulong)cin1 * 16777216) + ((ulong)cin2 * 65536) + ((ulong)cin3 * 256) + ((ulong)cin4);
                            kartstr2 = "0000000000000";
                            // The 13-digit form is kept for listBox2 whatever digit count is
                            // chosen.
                            cinn2 = cinn2 % 10000000000000;

                            // Keeps the last N digits and pads to N with zeros, N being
                            // textBox152. With "5", 1234567 % 100000 = 34567, and 258 prints as
                            // "00258". Any other text leaves the number whole with a five-digit
                            // minimum.
                            switch (textBox152.Text)
                            {
                                case "1":
                                    {
                                        kartstr = "0";
                                        cinn = cinn % 10;
                                        break;
                                    }

                                case "2":
                                    {
                                        kartstr = "00";
                                        cinn = cinn % 100;
                                        break;
                                    }

                                case "3":
                                    {
                                        kartstr = "000";
                                        cinn = cinn % 1000;
                                        break;
                                    }

                                case "4":
                                    {
                                        kartstr = "0000";
                                        cinn = cinn % 10000;
                                        break;
                                    }

                                case "5":
                                    {
                                        kartstr = "00000";
                                        cinn = cinn % 100000;
                                        break;
                                    }

                                case "6":
                                    {
                                        kartstr = "000000";
                                        cinn = cinn % 1000000;
                                        break;
                                    }

                                case "7":
                                    {
                                        kartstr = "0000000";
                                        cinn = cinn % 10000000;
                                        break;
                                    }


                                case "8":
                                    {
                                        kartstr = "00000000";
                                        cinn = cinn % 100000000;
                                        break;
                                    }


                                case "9":
                                    {
                                        kartstr = "000000000";
                                        cinn = cinn % 1000000000;
                                        break;
                                    }


                                case "10":
                                    {
                                        kartstr = "0000000000";
                                        cinn = cinn % 10000000000;
                                        break;
                                    }


                                case "11":
                                    {
                                        kartstr = "00000000000";
                                        cinn = cinn % 100000000000;
                                        break;
                                    }


                                case "12":
                                    {
                                        kartstr = "000000000000";
                                        cinn = cinn % 1000000000000;
                                        break;
                                    }


                                case "13":
                                    {
                                        kartstr = "0000000000000";
                                        cinn = cinn % 10000000000000;
                                        break;
                                    }
                            }

                            string a2;
                            // The option only decides whether seconds appear in listBox1 and
                            // gecici.txt; listBox2 always has them.
                            if (checkBox33.Checked == true)
                            {
                                a2 = gun.ToString("00") + "-" + ay.ToString("00") + "-20" + yil.ToString("00") + "  " + saat.ToString("00") + ":" + dakika.ToString("00") + ":" + saniye.ToString("00") + "  " + cinn.ToString(kartstr) + "  " + nodata.ToString("00") + "  " + cin5.ToString("00");
                                listBox1.Items.Add(a2);
                            }
                            else
                            {
                                a2 = gun.ToString("00") + "-" + ay.ToString("00") + "-20" + yil.ToString("00") + "  " + saat.ToString("00") + ":" + dakika.ToString("00") + "  " + cinn.ToString(kartstr) + "  " + nodata.ToString("00") + "  " + cin5.ToString("00");
                                listBox1.Items.Add(a2);
                            }

                            // Built with fixed widths so that the database import can read the
                            // date, card, reader and terminal at fixed offsets.
                            listBox2.Items.Add(gun.ToString("00") + "-" + ay.ToString("00") + "-20" + yil.ToString("00") + "  " + saat.ToString("00") + ":" + dakika.ToString("00") + ":" + saniye.ToString("00") + "  " + cinn2.ToString(kartstr2) + "  " + nodata.ToString("00") + "  " + cin5.ToString("00"));
                            // gecici.txt receives exactly the lines shown in listBox1, one per
                            // kept record.
                            fail.WriteLine(a2);

                        }
                    }
                    fail.Close();
                    aynit = 0;


                    // The file is read back and counted; zero lines means every record was
                    // skipped, and the terminal is then not sent the command-8 frame.
                    System.IO.StreamReader mstr = new System.IO.StreamReader(directorym + "gecici.txt");
                    long s = 0;
                    while (mstr.Peek() >= 0)
                    {
                        string dat = mstr.ReadLine();
                        s++;
                    }
                    mstr.Close();

                    if (s > 0)
                    {
                        string st;
                        aynit = 0;

                        transferhata = 0;

                        // Command 8 with parameter 0, sent only once the records are safely in
                        // gecici.txt. The sum is 8, so ethtx9[7] = 8.
                        ethtx9[0] = 8;
                        ethtx9[1] = 0;
                        ethtx9[2] = 0;
                        ethtx9[3] = 0;
                        ethtx9[4] = 0;
                        ethtx9[5] = 0;
                        ethtx9[6] = 0;
                        ethtx9[8] = 9;
                        ethtx9[7] = Convert.ToByte((ethtx9[0] + ethtx9[1] + ethtx9[2] + ethtx9[3] + ethtx9[4] + ethtx9[5] + ethtx9[6]) % 256);


                        no(1);

                        // Only an answer of 49 lets the records move on from gecici.txt; any other
                        // answer leaves the file in place.
                        if (bytes[0] == 49)
                        {
                            string mypath, mypath2, datafilename, homel;
                            long linenum;
                            mypath = textBox85.Text;
                            mypath2 = textBox86.Text;

                            // textBox85 ends with a backslash, added by button47_Click, so plain
                            // concatenation gives a path inside the folder.
                            datafilename = mypath + "datalar.txt";

                            linenum = 0;

                            if (System.IO.File.Exists(datafilename))
                            {
                                System.IO.StreamReader str = new System.IO.StreamReader(datafilename);
                                while (str.Peek() >= 0)
                                {
                                    st = str.ReadLine();
                                    linenum++;
                                }
                                str.Close();
                            }
                            else
                            {
                                if (!System.IO.Directory.Exists(mypath))
                                    System.IO.Directory.CreateDirectory(mypath);
                            }
                            // New lines continue the file's numbering: a file with 120 lines gets
                            // 0000000121, 0000000122 and so on, ten digits and two spaces before
                            // each line.
                            System.IO.StreamWriter file = System.IO.File.AppendText(datafilename);
                            System.IO.StreamReader gstr = new System.IO.StreamReader(directorym + "gecici.txt");


                            long ss = 0;

                            while (gstr.Peek() >= 0)
                            {

                                ss++;

                                st = (linenum + ss).ToString("0000000000") + "  " + gstr.ReadLine();

                                file.WriteLine(st);
                            }
                            file.Close();
                            gstr.Close();


                            System.IO.StreamReader gstr2 = new System.IO.StreamReader(directorym + "gecici.txt");
                            homel = System.Convert.ToString(gstr2.ReadLine());
                            // Characters 3 to 9 of "dd-mm-20yy..." are "mm-20yy", which names the
                            // month file, e.g. mypath2 + "mm-20yy.txt".
                            homel = homel.Substring(3, 7);
                            gstr2.Close();
                            string sst = homel;
                            datafilename = mypath2 + homel + ".txt";
                            linenum = 0;

                            if (System.IO.File.Exists(datafilename))
                            {
                                System.IO.StreamReader mstr2 = new System.IO.StreamReader(datafilename);

                                while (mstr2.Peek() >= 0)
                                {
                                    mstr2.ReadLine();
                                    linenum++;
                                }
                                mstr2.Close();
                            }
                            else
                            {
                                if (!System.IO.Directory.Exists(mypath2))
                                    System.IO.Directory.CreateDirectory(mypath2);
                            }

                            System.IO.StreamReader gstr3 = new System.IO.StreamReader(directorym + "gecici.txt");

                            while (gstr3.Peek() >= 0)
                            {
                                string satir = gstr3.ReadLine();
                                homel = System.Convert.ToString(satir);
                                homel = homel.Substring(3, 7);
                                // When the month changes partway through, numbering continues
                                // from that month's file's existing line count, as for the first
                                // month.
                                if (homel != sst)
                                {
                                    sst = homel;
                                    datafilename = mypath2 + homel + ".txt";
                                    linenum = System.IO.File.Exists(datafilename) ? System.IO.File.ReadAllLines(datafilename).Length : 0;
                                }

                                linenum++;
                                // The file is opened and closed for each line, so a month change
                                // only needs datafilename and linenum updated.
                                System.IO.StreamWriter file2 = System.IO.File.AppendText(datafilename);
                                file2.WriteLine(linenum.ToString("0000000000") + "  " + satir);
                                file2.Close();
                            }
                            gstr3.Close();


                            // The temporary file is deleted only after both the datalar.txt and
                            // the month-file appends have run.
                            System.IO.File.Delete(directorym + "gecici.txt");

                            if (turb == 0)
                                tcpClient[nbag].Close();


                        }

                        else
                        {
                            // The terminal did not accept command 8. gecici.txt stays, timer7 is
                            // not re-enabled, and the cycle stops on this row.
                            listBox4.Items.Add(("terminal ID " + terminalid + " silmede hata oluştu geçici.txt kontrol ediniz..."));
                            if (turb == 0)
                                tcpClient[nbag].Close();
                            aynit = 0;
                            listBox4.Items.Add(("TERMİNAL ID " + terminalid + "Hata oluştu  geçici.txt kontrol ediniz..."));
                            tusaktif = 0;
                            return;
                        }
                    }
                    else
                    {
                        // Nothing was kept, so the empty temporary file is removed.
                        if (turb == 0)
                            tcpClient[nbag].Close();

                        System.IO.File.Delete(directorym + "gecici.txt");
                    }

                    listBox4.Items.Add(("TERMİNAL ID " + terminalid + " data transferi tamamlandı..."));
                }

                else
                {
                    // Reached when gecici.txt already existed, as described above.
                    if (turb == 0)
                        tcpClient[nbag].Close();
                    aynit = 0;
                    listBox4.Items.Add(("TERMİNAL ID " + terminalid + "Hata oluştu  geçici.txt kontrol ediniz..."));
                    tusaktif = 0;
                    return;
                }
            }
            else//eğer veri 49 değilse
            {

                // Reached for an answer that is neither 49 nor 50; aynit 0 makes the next tick go
                // to the next row.
                if (turb == 0)
                    tcpClient[nbag].Close();

                tusaktif = 0;
                aynit = 0;

            }
            timer7.Enabled = true;
        }
        /// <summary>
        /// Starts a download cycle over dataGridView7; the work itself happens in timer7_Tick.
        /// </summary>
        private void button47_Click(object sender, EventArgs e)
        {

            // While onl is 1 the click does nothing.
            if (onl == 1) return;

            // A second click during a cycle does nothing, because tusaktif stays 1 until the cycle
            // ends or fails.
            if (tusaktif == 0)
            {
                // gecici.txt is looked for under directorym, where timer7 writes it.
                if (System.IO.File.Exists(directorym + "gecici.txt"))
                {
                    toolStripStatusLabel1.Text = "Son bilgi kaydetme işlemi yarım kalmış (gecici.txt) ...";
                    timer1.Enabled = true;
                    toolStripStatusLabel1.Visible = true;
                    tools = 0;
                    Message.Beep(700, 50); Message.Beep(0, 100); Message.Beep(700, 50);
                    return;
                }

                // Both folders name where the files go. An empty one would make Substring throw
                // below, after the cycle has started, so nothing starts without them.
                if (textBox85.Text == "" || textBox86.Text == "")
                {
                    MessageBox.Show("KLASÖR BOŞ GEÇİLEMEZ...");
                    return;
                }

                // Emptied so that the end-of-cycle import does not insert lines from an earlier
                // run again.
                listBox1.Items.Clear();
                listBox2.Items.Clear();
                listBox4.Items.Clear();
                transferhata = 0;
                tusaktif = 1;
                timer2.Enabled = false;
                toolStripProgressBar1.Value = 0;
                // Matches the wrap at 128 in timer7_Tick.
                toolStripProgressBar1.Maximum = 128;
                toolStripStatusLabel1.Text = "Datalar indiriliyor ...";
                timer1.Enabled = true;
                toolStripStatusLabel1.Visible = true;
                tools = 0;
                timer7.Enabled = true;
                datasayisi = 0;
                Message.Beep(700, 10);
                aynit = 0;
                // The first tick increments this to 0, the first grid row.
                nbag = -1;
                Application.DoEvents();

                // Adds a trailing backslash, because file names are built by plain concatenation.
                // Neither box is empty here.
                if (textBox85.Text.Substring(textBox85.Text.Length - 1, 1) != "\\")
                    textBox85.Text = textBox85.Text + "\\";
                if (textBox86.Text.Substring(textBox86.Text.Length - 1, 1) != "\\")
                    textBox86.Text = textBox86.Text + "\\";
            }
        }

        /// <summary>
        /// Saves listBox1 to datalar.txt and to one file per month, but only after the terminal
        /// accepts command 8 with parameter 1. It runs once per enabling, because it switches
        /// itself off first.
        /// </summary>
        private void timer8_Tick(object sender, EventArgs e)
        {

            timer8.Enabled = false;
            string kod, linestr, mypath;
            long linestr2;
            long cin = 0;
            string holde;

            // An empty list has nothing to save and no first line to name a monthly file, so the
            // terminal is not erased.
            if (listBox1.Items.Count < 1)
            {
                toolStripStatusLabel1.Text = "KAYDEDİLECEK bilgi yok ...";
                return;
            }

            // Command 8 with parameter 1; the sum is 9, so ethtx9[7] = 9.
            transferhata = 0;

            ethtx9[0] = 8;
            ethtx9[1] = 1;
            ethtx9[2] = 0;
            ethtx9[3] = 0;
            ethtx9[4] = 0;
            ethtx9[5] = 0;
            ethtx9[6] = 0;
            ethtx9[8] = 9;
            ethtx9[7] = Convert.ToByte((ethtx9[0] + ethtx9[1] + ethtx9[2] + ethtx9[3] + ethtx9[4] + ethtx9[5] + ethtx9[6]) % 256);

            no(1);
            // Without acceptance nothing is written and the status asks the user to check
            // gecici.txt.
            if (bytes[0] != 49)
            {
                transferhata++;
                toolStripStatusLabel1.Text = "Silme işleminde hata oluştu 'gecici.txt' kontrol edin ...";
                timer1.Enabled = true;
                toolStripStatusLabel1.Visible = true;
                tools = 0;
                tusaktif = 0;
                Message.Beep(700, 50);
                return;
            }





            mypath = textBox85.Text;
            string datafilename;

            datafilename = mypath + "datalar.txt";

            long linenum;
            linenum = 0;

            if (System.IO.File.Exists(datafilename))
            {

                // The file is read with ISO-8859-9 only to count its lines, so numbering can
                // continue.
                System.IO.StreamReader str = new System.IO.StreamReader(datafilename, Encoding.GetEncoding("iso-8859-9"));

                while (str.Peek() >= 0)
                {

                    kod = str.ReadLine();

                    linenum++;
                }
                str.Close();
            }
            else
            {
                if (!System.IO.Directory.Exists(textBox85.Text))
                {
                    System.IO.Directory.CreateDirectory(textBox85.Text);
                }
            }

            System.IO.StreamWriter file = System.IO.File.AppendText(datafilename);

            for (int i = 0; i < listBox1.Items.Count; i++)
            {

                // Line i of the list gets number linenum + i + 1; with 120 existing lines the
                // first new one is 0000000121.
                linestr2 = linenum + i + 1;

                linestr = linestr2.ToString("0000000000") + "  " + listBox1.Items[i];

                file.WriteLine(linestr);
            }
            file.Close();



            int t;

            // listBox1 is not empty here, so Items[0] exists.
            holde = System.Convert.ToString(listBox1.Items[0]);
            // "mm-20yy" from the first line names the first month file.
            holde = holde.Substring(3, 7);
            string sst = holde;
            t = 0;
            datafilename = textBox86.Text + holde + ".txt";

            System.IO.StreamWriter file2;
            // Each pass writes the run of lines from index t that share one month, numbered from
            // that month file's existing line count. For months A, A, B the first pass writes two
            // lines to A's file and breaks at i = 2 with t = 2; the second pass counts B's file
            // and writes the third line there.
            while (true)
            {
                bool yeniDosya = false;

                linenum = 0;

                if (System.IO.File.Exists(datafilename))
                {

                    System.IO.StreamReader str = new System.IO.StreamReader(datafilename, Encoding.GetEncoding("iso-8859-9"));

                    while (str.Peek() >= 0)
                    {
                        kod = str.ReadLine();
                        linenum++;
                    }
                    str.Close();
                }
                else
                {
                    if (!System.IO.Directory.Exists(textBox86.Text))
                    {
                        System.IO.Directory.CreateDirectory(textBox86.Text);
                    }
                }
                file2 = System.IO.File.AppendText(datafilename);

                for (int i = t; i < listBox1.Items.Count; i++)
                {
                    holde = System.Convert.ToString(listBox1.Items[i]);
                    holde = holde.Substring(3, 7);
                    if (holde == sst)
                    {
                        cin++;

                        linestr2 = linenum + cin;

                        linestr = linestr2.ToString("0000000000") + "  " + listBox1.Items[i];

                        file2.WriteLine(linestr);

                    }
                    else
                    {
                        file2.Close();
                        sst = holde;
                        t = i;

                        datafilename = textBox86.Text + holde + ".txt";
                        // cin counts lines written to the current month file, so it restarts with
                        // each file.
                        linenum = 0; cin = 0;
                        yeniDosya = true;
                        break;
                    }

                }

                // A pass that reaches the end of the list without a month change ends the loop.
                if (!yeniDosya)
                    break;
            }
            file.Close();
            file2.Close();
            // File.Delete does not throw when the file is absent.
            System.IO.File.Delete(directorym + "gecici.txt");

            toolStripStatusLabel1.Text = "DATALAR kaydedildi TERMİNALİN hafızası silindi...";
            toolStripProgressBar1.Value = 0;
            timer1.Enabled = true;
            toolStripStatusLabel1.Visible = true;
            tusaktif = 0;
            tools = 0;
        }

        /// <summary>
        /// a is the tick count mod 10,000,000, so it has at most 7 digits. For a = 100000, (100000
        /// - 97531) * 147 = 362943, and sifrekir is its first six characters, "362943".
        /// </summary>
        private void textBox2_Click(object sender, EventArgs e)
        {
            long a;
            a = DateTime.Now.Ticks % 10000000;
            textBox2.Text = Convert.ToString(a);
            sifrekir = Convert.ToString((a - 97531) * 147);
            sifrekir = sifrekir.Substring(0, 6);
        }

        private void timer9_Tick(object sender, EventArgs e)
        {
            toolStripStatusLabel1.Visible = true;
        }

        /// <summary>
        /// Sends the digits of textBox2 in ethtx36 over the connection picked by the last grid
        /// click (tcpClient[nbag]), and reports success on an answer of 49.
        /// </summary>
        private void button8_Click(object sender, EventArgs e)
        {

            if (tusaktif != 1)
            {
                tusaktif = 1;


                int r = 0;
                string lin = "";

                ethtx36[0] = 36;


                // Fewer than 8 digits, such as the 7 that textBox2_Click gives, are padded with
                // leading zeros, so that Substring never runs short and no space reaches
                // Convert.ToByte.
                lin = textBox2.Text.PadLeft(8, '0');

                for (r = 0; r < 8; r++)
                {
                    string kod = Convert.ToString(lin.Substring(r, 1));
                    // Each character becomes its digit value 0 to 9, not its character code.
                    ethtx36[r + 1] = Convert.ToByte(kod);
                }

                for (r = 9; r < 34; r++)
                {
                    ethtx36[r] = 0;
                }

                // The checksum is 36 plus the eight digit values, mod 256; for "00012345" it is 36
                // + 15 = 51.
                ethtx36[34] = Convert.ToByte((ethtx36[0] + ethtx36[1] + ethtx36[2] + ethtx36[3] + ethtx36[4] + ethtx36[5] + ethtx36[6] + ethtx36[7] + ethtx36[8] + ethtx36[9] + ethtx36[10] + ethtx36[11] + ethtx36[12] + ethtx36[13] + ethtx36[14] + ethtx36[15] + ethtx36[16] + ethtx36[17] + ethtx36[18] + ethtx36[19] + ethtx36[20] + ethtx36[21] + ethtx36[22] + ethtx36[23] + ethtx36[24] + ethtx36[25] + ethtx36[26] + ethtx36[27] + ethtx36[28] + ethtx36[29] + ethtx36[30] + ethtx36[31] + ethtx36[32] + ethtx36[33]) % 256);
                ethtx36[35] = 36;



                no(2);

                if (bytes[0] == 49)
                {
                    toolStripStatusLabel1.Text = "Seri no  değiştirildi ...";
                    timer1.Enabled = true;
                    toolStripStatusLabel1.Visible = true;
                    tools = 0;
                }
                // Cleared only here, so that a click while another action is busy leaves its flag set.
                tusaktif = 0;
            }
        }

        private void textBox85_TextChanged(object sender, EventArgs e)
        {
            // path becomes 1 only when the user clicks a folder box, so the texts set in
            // Form1_Load do not rewrite the file. The backslash that button47_Click appends does
            // rewrite it once path is set.
            if (path != 0)
            {
                string pat;
                pat = directorym + "path.txt";
                if (System.IO.File.Exists(pat))
                {
                    // Deleting and then appending rewrites path.txt from scratch with only the two
                    // folder lines.
                    System.IO.File.Delete(pat);
                }
                System.IO.StreamWriter file5 = System.IO.File.AppendText(pat);
                string sa;
                sa = textBox85.Text;
                file5.WriteLine(sa);

                sa = textBox86.Text;
                file5.WriteLine(sa);
                file5.Close();
            }

        }

        private void textBox86_TextChanged(object sender, EventArgs e)
        {
            // Same rewrite as textBox85_TextChanged, so the file always holds both folders in the
            // order Form1_Load reads them.
            if (path != 0)
            {
                string pat;
                pat = directorym + "path.txt";
                if (System.IO.File.Exists(pat))
                {
                    System.IO.File.Delete(pat);
                }
                System.IO.StreamWriter file5 = System.IO.File.AppendText(pat);
                string sa;
                sa = textBox85.Text;
                file5.WriteLine(sa);

                sa = textBox86.Text;
                file5.WriteLine(sa);
                file5.Close();
            }
        }

        private void textBox85_MouseClick(object sender, MouseEventArgs e)
        {
            path = 1;
        }

        private void textBox86_MouseClick(object sender, MouseEventArgs e)
        {
            path = 1;
        }

        /// <summary>
        /// Starts discovery: clears the lists, broadcasts the query and lets timer4 count 8 ticks
        /// of waiting.
        /// </summary>
        private void timer9_Tick_1(object sender, EventArgs e)
        {
            toolStripProgressBar1.Maximum = 8;
            toolStripProgressBar1.Value = 0;

            dataGridView1.Rows.Clear();

            try
            {
                listView1.Items.Clear();
                byte[] query = System.Text.Encoding.ASCII.GetBytes("Discovery: Who is out there?");
                // The query goes to UDP port 30407 at broadcastip. IPAddress.Parse throws on a
                // malformed second line of Pth.ini, and the catch shows the network message.
                GlobalUDP.UDPClient.Send(query, query.Length, new IPEndPoint(IPAddress.Parse(broadcastip), 30407));
                timer4.Enabled = true;
            }

            catch
            {
                MessageBox.Show("Terminallere mesaj gönderilemiyor.  Network bağlantınızı kontrol ediniz. ", "Bağlantı hatası", MessageBoxButtons.OK);
                Message.Beep(700, 50);
                return;
            }

        }
    }

    /// <summary>
    /// Holds the UdpClient that discovery sends with and receives the answers on.
    /// </summary>
    static class GlobalUDP
    {
        /// <summary>
        /// Set in Form1_Load, so it exists before any discovery send.
        /// </summary>
        public static UdpClient UDPClient;
    }
}
