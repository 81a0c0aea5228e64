/*
 * Configures networked terminals over TCP port 9747 and a local SQL Server Compact database from
 * the Form1 window. Short commands are built in the 9-byte ethtx9 buffer (command, sub-command,
 * five parameter bytes, additive checksum, closing 9), and long ones in the 511-byte ethtx511
 * buffer (header, payload, byte checksum at 509, 255 at 510). Each buffer is followed by a call to
 * no(1) or no(7), after which a first reply byte of 49 counts as success. Reader settings flow
 * from the database through reader_dizin into nine byte tables that timer11_Tick pushes to every
 * terminal. They also move between dataGridView5, reader_oku, timer12_Tick and readerparyaz, which
 * share the fields nbag, tusaktif and the tcpClient array.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using System.Data.SqlClient;


namespace TERMETH
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Connects to each terminal listed in dataGridView1 in turn, using column 0 as the host,
        /// and gives each one the same 9-byte command. The loop stops at the first terminal whose
        /// reply is not 49. The status text quotes the group typed into textBox143.
        /// </summary>
        private void button51_Click(object sender, EventArgs e)
        {
            // Stays true only if every terminal answered 49, and chooses the status message after
            // the loop.
            bool basarili = true;
            // nbag is a shared field, not a local. It indexes both the grid row and the tcpClient
            // slot, and listBox1_VisibleChanged and timer11_Tick later close tcpClient[nbag] using
            // whatever value this loop leaves.
            nbag = 0;
            // Rows.Count - 1 leaves out the last grid row, which is the empty new-row line while
            // users may add rows. With three IPs listed, Rows.Count is 4 and nbag runs 0, 1, 2.
            while (nbag < dataGridView1.Rows.Count - 1)
            {
                // A client still open from an earlier run in this slot is closed before it is
                // replaced, so its socket is not left behind.
                if (tcpClient[nbag] != null && tcpClient[nbag].Connected)
                {
                    tcpClient[nbag].Close();
                }
                tcpClient[nbag] = new TcpClient();
                tps = Convert.ToString(dataGridView1[0, nbag].Value);
                try
                {
                    // Connect is synchronous, so the window does not respond until it succeeds or
                    // throws.
                    tcpClient[nbag].Connect(tps, 9747);
                    tcpClient[nbag].ReceiveBufferSize = 516;
                }
                catch
                {
                    // A failed connection ends the whole handler at once. Later terminals are not
                    // tried, the status label is not updated and tpse is not reset.
                    MessageBox.Show("TERMİNAL IP " + tps + " mesaj gönderilemiyor.  Network bağlantınızı ve diğer kullanıcıların bu IP 'ye bağlı olup olmadıklarını kontrol ediniz. ", "Bağlantı hatası", MessageBoxButtons.OK);
                    return;
                }
                // Frame layout: byte 0 command, byte 1 sub-command, bytes 2-6 parameters, byte 7
                // checksum, byte 8 the closing 9. The write order of bytes 0-6 does not matter as
                // long as all are set before the checksum line.
                ethtx9[1] = 2;
                ethtx9[0] = 26;     //"1A"

                ethtx9[2] = 1;
                ethtx9[3] = 0;
                ethtx9[4] = 0;
                ethtx9[5] = 0;
                ethtx9[6] = 0;
                // The checksum is the sum of bytes 0-6 modulo 256; here 26 + 2 + 1 = 29. The % 256
                // keeps the value in byte range, so Convert.ToByte cannot overflow.
                ethtx9[7] = Convert.ToByte((ethtx9[0] + ethtx9[1] + ethtx9[2] + ethtx9[3] + ethtx9[4] + ethtx9[5] + ethtx9[6]) % 256);
                ethtx9[8] = 9;

                // Only 49 in bytes[0] after this call is treated as success; any other value marks
                // the run as failed and stops the loop.
                no(1);
                if (bytes[0] != 49)
                {
                    basarili = false;
                    break;
                }
                // Only a terminal that answered 49 reaches this Close. After a break, the failing
                // client is closed by the try block after the loop.
                tcpClient[nbag].Close();
                nbag += 1;
            }
            // Both branches enable timer1, show the label and zero tools; only the text differs.
            if (basarili)
            {
                toolStripStatusLabel1.Text = textBox143.Text + " No'lu KARTGRUBU  yüklendi ...";
                timer1.Enabled = true;
                toolStripStatusLabel1.Visible = true;
                tools = 0;
            }
            else
            {
                toolStripStatusLabel1.Text = "İşlem tamamlanamadı tekrar deneyiniz ...";
                timer1.Enabled = true;
                toolStripStatusLabel1.Visible = true;
                tools = 0;
            }
            try
            {
                // After a full pass, nbag equals the row count minus one, so this slot may be null
                // or hold an old client, and the empty catch absorbs any exception from that.
                // After a break, it closes the terminal that failed.
                tcpClient[nbag].Close();
            }
            catch
            {
            }
            // tpse gets this fixed value at the end of every run that gets past the connection
            // step.
            tpse = "1.1.1.1";
        }
        /// <summary>
        /// Builds command 42 with byte 1 set to 1 when checkBox23 is checked and 0 when not, giving
        /// a checksum of 43 or 42. The reply to no(1) then chooses the status message. No TcpClient
        /// is opened in this handler.
        /// </summary>
        private void checkBox23_Click(object sender, EventArgs e)
        {
            // tusaktif blocks re-entry while a command is in progress. It is cleared only by the
            // run that set it, so a click while a download holds it leaves it set.
            if (tusaktif != 1)
            {
                tusaktif = 1;
                if (checkBox23.Checked)
                {
                    ethtx9[1] = 1;
                }
                else
                {
                    ethtx9[1] = 0;
                }
                ethtx9[0] = 42;    //"2A" Giris/çıkış parametresi için;
                ethtx9[2] = 0;
                ethtx9[3] = 0;
                ethtx9[4] = 0;
                ethtx9[5] = 0;
                ethtx9[6] = 0;
                ethtx9[7] = Convert.ToByte((ethtx9[0] + ethtx9[1] + ethtx9[2] + ethtx9[3] + ethtx9[4] + ethtx9[5] + ethtx9[6]) % 256);
                ethtx9[8] = 9;
                no(1);
                if (bytes[0] == 49)
                {
                    toolStripStatusLabel1.Text = "Accsess fonks. değiştirildi ...";
                    timer1.Enabled = true;
                    toolStripStatusLabel1.Visible = true;
                    tools = 0;
                }
                else
                {
                    toolStripStatusLabel1.Text = "İşlem tamamlanamadı tekrar deneyiniz ...";
                    timer1.Enabled = true;
                    toolStripStatusLabel1.Visible = true;
                    tools = 0;
                }
                // Reset on both outcomes so the next click is accepted. An exception thrown before
                // this line would leave it at 1, and later clicks would do nothing.
                tusaktif = 0;
            }
        }

   /// <summary>
   /// Runs both when listBox1 is shown and when it is hidden. It stops timer2, closes
   /// tcpClient[nbag] with any exception ignored, and then calls ip_oku.
   /// </summary>
   private void listBox1_VisibleChanged( object sender, EventArgs e)
        {
            timer2.Enabled = false;
            try
            {
                tcpClient[nbag].Close();
            }
            catch
            {
            }
            ip_oku();
        }
        /// <summary>
        /// Rebuilds the nine 485-byte reader tables from the database. Each table covers ten
        /// terminal ids at 48 bytes per terminal. Each reader takes three bytes: group, capacity,
        /// and direction (1 for GIRIS, 2 for CIKIS, 0 for anything else).
        /// </summary>
        private void reader_dizin()
        {
            int i = 0;
            // All 485 entries of every table are zeroed first, so readers missing from the query
            // come out as zeros instead of values from an earlier run.
            while (i < 485)
            {
                int sifir = 0;
                readergrp1[i] = Convert.ToByte(sifir);
                readergrp2[i] = Convert.ToByte(sifir);
                readergrp3[i] = Convert.ToByte(sifir);
                readergrp4[i] = Convert.ToByte(sifir);
                readergrp5[i] = Convert.ToByte(sifir);
                readergrp6[i] = Convert.ToByte(sifir);
                readergrp7[i] = Convert.ToByte(sifir);
                readergrp8[i] = Convert.ToByte(sifir);
                readergrp9[i] = Convert.ToByte(sifir);
                i += 1;
            }
            using (SqlCeConnection conn = new SqlCeConnection(conString))
            {
                try
                {
                    conn.Open();
                }
                catch
                {
                    // If the database cannot be opened, the user is told to check Pth.ini and the
                    // application is asked to exit. The return keeps the rest of the method from
                    // running meanwhile.
                    conn.Close();
                    MessageBox.Show("DATABASE DOSYANIZ BULUNAMADI.  Pth.ini'yi kontrol ediniz... ");
                    Application.Exit();
                    return;
                }
                // The join keeps only readers whose r_grup matches a term_grup row. Each row is
                // written to a computed slot, so if two rows map to the same slot, the one read
                // later wins.
                using (SqlCeCommand cmd = new SqlCeCommand("SELECT r_termid,r_id,r_grup,kapasite,fonk FROM reader ,terminal_grup where r_grup = term_grup order by r_termid,r_id", conn))
                {
                    SqlCeDataReader rdr = cmd.ExecuteReader();

                    int idi = 0;
                        // yon is set again for every row below, so no direction carries over from
                        // the previous row.
                        byte yon=0 ;
                    while (rdr.Read())
                    {
                        if (Convert.ToString(rdr[4]) == "GIRIS")
                        {
                            yon = 1;
                        }
                        else if(Convert.ToString(rdr[4]) == "CIKIS")
                        {
                            yon=2;
                        }
                        else
                        {
                            yon=0;
                        }
                        // Terminal ids 1-10 go to readergrp1, 11-20 to readergrp2, and so on up to
                        // 71-80 in readergrp8; every id from 81 upward falls into readergrp9.
                        if ( Convert.ToInt16(rdr[0]) < 11)
                        {
                            // Slot = (terminal id - first id of the block) * 48 + reader id * 3.
                            // Example: terminal 3, reader 5 gives 2 * 48 + 15 = 111, so bytes 111,
                            // 112 and 113 hold group, capacity and direction.
                            idi = (Convert.ToInt16(rdr[0]) - 1) * 48 + (Convert.ToInt16(rdr[1])) * 3;
                            // Convert.ToByte throws OverflowException for values above 255 or
                            // below 0, and nothing in this method catches it.
                            readergrp1[idi]= Convert.ToByte(rdr[2]);
                             readergrp1[idi +1]= Convert.ToByte(rdr[3]);
                             readergrp1[idi + 2]= yon;

                        }
                        else if (Convert.ToInt16(rdr[0]) < 21)
                        {
                            // Example: terminal 12, reader 5 gives (12 - 11) * 48 + 15 = 63 in
                            // readergrp2.
                            idi = (Convert.ToInt16(rdr[0]) - 11) * 48 + (Convert.ToInt16(rdr[1])) * 3;
                         readergrp2[idi]= Convert.ToByte(rdr[2]);
                         readergrp2[idi +1]= Convert.ToByte(rdr[3]);
                         readergrp2[idi +2]= yon;

                        }
                        else if (Convert.ToInt16(rdr[0]) < 31)
                        {
                            idi = (Convert.ToInt16(rdr[0]) - 21) * 48 + (Convert.ToInt16(rdr[1])) * 3;
                           readergrp3[idi]= Convert.ToByte(rdr[2]);
                           readergrp3[idi +1]= Convert.ToByte(rdr[3]);
                           readergrp3[idi +2]= yon;
                        }
                        else if (Convert.ToInt16(rdr[0]) < 41)
                        {
                            idi = (Convert.ToInt16(rdr[0]) - 31) * 48 + (Convert.ToInt16(rdr[1])) * 3;
                            readergrp4[idi] = Convert.ToByte(rdr[2]);
                            readergrp4[idi + 1] = Convert.ToByte(rdr[3]);
                            readergrp4[idi + 2] = yon;
                        }
                        else if (Convert.ToInt16(rdr[0]) < 51)
                        {
                            idi = (Convert.ToInt16(rdr[0]) - 41) * 48 + (Convert.ToInt16(rdr[1])) * 3;
                            readergrp5[idi] = Convert.ToByte(rdr[2]);
                            readergrp5[idi + 1] = Convert.ToByte(rdr[3]);
                            readergrp5[idi + 2] = yon;

                        }
                        else if (Convert.ToInt16(rdr[0]) < 61)
                        {
                            idi = (Convert.ToInt16(rdr[0]) - 51) * 48 + (Convert.ToInt16(rdr[1])) * 3;
                            readergrp6[idi] = Convert.ToByte(rdr[2]);
                            readergrp6[idi + 1] = Convert.ToByte(rdr[3]);
                            readergrp6[idi + 2] = yon;

                        }
                        else if (Convert.ToInt16(rdr[0]) < 71)
                        {
                            idi = (Convert.ToInt16(rdr[0]) - 61) * 48 + (Convert.ToInt16(rdr[1])) * 3;
                            readergrp7[idi] = Convert.ToByte(rdr[2]);
                            readergrp7[idi + 1] = Convert.ToByte(rdr[3]);
                            readergrp7[idi + 2] = yon;
                        }
                        else if (Convert.ToInt16(rdr[0]) < 81)
                        {
                            idi = (Convert.ToInt16(rdr[0]) - 71) * 48 + (Convert.ToInt16(rdr[1])) * 3;
                            readergrp8[idi] = Convert.ToByte(rdr[2]);
                            readergrp8[idi + 1] = Convert.ToByte(rdr[3]);
                            readergrp8[idi + 2] = yon;

                        }
                        else
                        {
                            // Every remaining id uses 81 as its base.
                            idi = (Convert.ToInt16(rdr[0]) - 81) * 48 + (Convert.ToInt16(rdr[1])) * 3;
                            readergrp9[idi] = Convert.ToByte(rdr[2]);
                            readergrp9[idi + 1] = Convert.ToByte(rdr[3]);
                            readergrp9[idi + 2] = yon;

                        }
         
                }
     }

            conn.Close();
        }
    }

            /// <summary>
            /// Pushes the reader tables to every terminal listed in dataGridView1. It handles both
            /// timer11's Tick and button53's Click. It acts only when Form1 is the sole open form;
            /// otherwise it does nothing, and while timer11 stays enabled it is tried again on the
            /// next tick.
            /// </summary>
            private void timer11_Tick(object sender, EventArgs e)
            {
        if(Application.OpenForms.Count==1)
        {
                // The tables are rebuilt from the database on every run, so the latest saved
                // reader rows are what get uploaded.
                reader_dizin();
       
                    // Disabled at once so later ticks do not repeat the upload.
                    timer11.Enabled = false;

                    // nbag still holds the index left by the previous run; that client is closed
                    // before the loop reuses the slots.
                    if (tcpClient[nbag] != null)
            {
                tcpClient[nbag].Close();
            }

                    bool basarili = true;
            nbag = 0;
                    // Same row rule as button51_Click: the last grid row, the new-row line, is
                    // skipped.
                    while (nbag < dataGridView1.Rows.Count - 1)
                    {
                        if (tcpClient[nbag] != null && tcpClient[nbag].Connected)
                        {
                            tcpClient[nbag].Close();
                        }
                        tcpClient[nbag] = new TcpClient();
                        tps = Convert.ToString(dataGridView1[0, nbag].Value);
                        try
                        {
                            tcpClient[nbag].Connect(tps, 9747);
                            tcpClient[nbag].ReceiveBufferSize = 516;
                        }
                        catch
                        {
                            MessageBox.Show("TERMİNAL IP " + tps + " mesaj gönderilemiyor.  Network bağlantınızı ve diğer kullanıcıların bu IP 'ye bağlı olup olmadıklarını kontrol ediniz. ", "Bağlantı hatası", MessageBoxButtons.OK);
                            // Returns without a status message or tpse reset; timer11 is already
                            // off, so nothing retries.
                            return;
                        }
                        // The bar is reset here, but this loop does not advance it.
                        toolStripProgressBar1.Value = 0;

                        // readergrp1[0..481] lands in frame bytes 3..484. Bytes 485..508 are not
                        // written in this method and keep what an earlier long frame left in
                        // ethtx511, yet they still count in the checksum.
                        int a = 3;
                        while (a < 485)
                        {
                            ethtx511[a] = readergrp1[a-3];
                            a++;
                        }
                        // Header: byte 0 is 26, byte 1 is 3, and byte 2 is the part number 1-9,
                        // matching which table the frame carries.
                        ethtx511[0] = 26;     //"1A"
                        ethtx511[1] = 3;
                        ethtx511[2] = 1;
                        // The byte accumulator wraps on overflow in unchecked code (the C#
                        // default), so the checksum is the sum of bytes 0-508 modulo 256; a total
                        // of 300 stores 44.
                        byte checksum = 0;
                        long x = 0;
                        while (x < 509)
                        {
                            checksum += ethtx511[x];
                            x++;
                        }
                        ethtx511[509] = checksum;
                        // Byte 510 is 255 in every long frame, as in readerparyaz.
                        ethtx511[510] = 255;
                        // Each of the nine parts is built only after the previous one got 49. The
                        // first other reply sets basarili to false and breaks out of the terminal
                        // loop, so later terminals receive nothing.
                        no(7);
                        if (bytes[0] == 49)
                        {
                            a = 3;
                            while (a < 485)
                            {
                                ethtx511[a] = readergrp2[a - 3];
                                a++;
                            }
                            ethtx511[0] = 26;     //"1A"
                            ethtx511[1] = 3;
                            ethtx511[2] = 2;
                            checksum = 0;
                            x = 0;
                            while (x < 509)
                            {
                                checksum += ethtx511[x];
                                x++;
                            }
                            ethtx511[509] = checksum;
                            ethtx511[510] = 255;
                            no(7);
                            if (bytes[0] == 49)
                            {
                                a = 3;
                                while (a < 485)
                                {
                                    ethtx511[a] = readergrp3[a - 3];
                                    a++;
                                }
                                ethtx511[0] = 26;     //"1A"
                                ethtx511[1] = 3;
                                ethtx511[2] = 3;
                                checksum = 0;
                                x = 0;
                                while (x < 509)
                                {
                                    checksum += ethtx511[x];
                                    x++;
                                }
                                ethtx511[509] = checksum;
                                ethtx511[510] = 255;
                                no(7);
                                if (bytes[0] == 49)
                                {
                                    a = 3;
                                    while (a < 485)
                                    {
                                        ethtx511[a] = readergrp4[a - 3];
                                        a++;
                                    }
                                    ethtx511[0] = 26;     //"1A"
                                    ethtx511[1] = 3;
                                    ethtx511[2] = 4;
                                    checksum = 0;
                                    x = 0;
                                    while (x < 509)
                                    {
                                        checksum += ethtx511[x];
                                        x++;
                                    }
                                    ethtx511[509] = checksum;
                                    ethtx511[510] = 255;
                                    no(7);
                                    if (bytes[0] == 49)
                                    {
                                        a = 3;
                                        while (a < 485)
                                        {
                                            ethtx511[a] = readergrp5[a - 3];
                                            a++;
                                        }
                                        ethtx511[0] = 26;     //"1A"
                                        ethtx511[1] = 3;
                                        ethtx511[2] = 5;
                                        checksum = 0;
                                        x = 0;
                                        while (x < 509)
                                        {
                                            checksum += ethtx511[x];
                                            x++;
                                        }
                                        ethtx511[509] = checksum;
                                        ethtx511[510] = 255;
                                        no(7);
                                        if (bytes[0] == 49)
                                        {
                                            a = 3;
                                            while (a < 485)
                                            {
                                                ethtx511[a] = readergrp6[a - 3];
                                                a++;
                                            }
                                            ethtx511[0] = 26;     //"1A"
                                            ethtx511[1] = 3;
                                            ethtx511[2] = 6;
                                            checksum = 0;
                                            x = 0;
                                            while (x < 509)
                                            {
                                                checksum += ethtx511[x];
                                                x++;
                                            }
                                            ethtx511[509] = checksum;
                                            ethtx511[510] = 255;
                                            no(7);
                                            if (bytes[0] == 49)
                                            {
                                                a = 3;
                                                while (a < 485)
                                                {
                                                    ethtx511[a] = readergrp7[a - 3];
                                                    a++;
                                                }
                                                ethtx511[0] = 26;     //"1A"
                                                ethtx511[1] = 3;
                                                ethtx511[2] = 7;
                                                checksum = 0;
                                                x = 0;
                                                while (x < 509)
                                                {
                                                    checksum += ethtx511[x];
                                                    x++;
                                                }
                                                ethtx511[509] = checksum;
                                                ethtx511[510] = 255;
                                                no(7);
                                                if (bytes[0] == 49)
                                                {
                                                    a = 3;
                                                    while (a < 485)
                                                    {
                                                        ethtx511[a] = readergrp8[a - 3];
                                                        a++;
                                                    }
                                                    ethtx511[0] = 26;     //"1A"
                                                    ethtx511[1] = 3;
                                                    ethtx511[2] = 8;
                                                    checksum = 0;
                                                    x = 0;
                                                    while (x < 509)
                                                    {
                                                        checksum += ethtx511[x];
                                                        x++;
                                                    }
                                                    ethtx511[509] = checksum;
                                                    ethtx511[510] = 255;
                                                    no(7);
                                                    if (bytes[0] == 49)
                                                    {

                                                        // Ninth and last part, carrying readergrp9 with part
                                                        // number 9.
                                                        a = 3;
                                                        while (a < 485)
                                                        {
                                                            ethtx511[a] = readergrp9[a - 3];
                                                            a++;
                                                        }
                                                        ethtx511[0] = 26;     //"1A"
                                                        ethtx511[1] = 3;
                                                        ethtx511[2] = 9;
                                                        checksum = 0;
                                                        x = 0;
                                                        while (x < 509)
                                                        {
                                                            checksum += ethtx511[x];
                                                            x++;
                                                        }
                                                        ethtx511[509] = checksum;
                                                        ethtx511[510] = 255;
                                                        no(7);
                                                        if (bytes[0] == 49)
                                                        {

                         
                                                            // Only after all nine parts succeed is this
                                                            // terminal's client closed and nbag advanced to the
                                                            // next row.
                                                            tcpClient[nbag].Close();
                                                            nbag += 1;
                                                        }
                                                        else
                                                        {
                                                            basarili = false;
                                                            break;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        basarili = false;
                                                        break;
                                                    }
                                                }
                                                else
                                                {
                                                    basarili = false;
                                                    break;
                                                }
                                            }
                                            else
                                            {
                                                basarili = false;
                                                break;
                                            }

                                        }
                                        else
                                        {
                                            basarili = false;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        basarili = false;
                                        break;
                                    }

                                }
                                else
                                {
                                    basarili = false;
                                    break;
                                }
                            }
                            else
                            {
                                basarili = false;
                                break;
                            }
                        }
                        else
                        {
                            basarili = false;
                            break;
                        }
                    }
                    // Both branches enable timer1, show the label and zero tools; only the text
                    // differs.
                    if (basarili)
                    {
                        toolStripStatusLabel1.Text = "Okuyucu DİZİNİ   yüklendi ...";
                        timer1.Enabled = true;
                        toolStripStatusLabel1.Visible = true;
                        tools = 0;
                    }
                    else
                    {
                        toolStripStatusLabel1.Text = "İşlem tamamlanamadı tekrar deneyiniz ...";
                        timer1.Enabled = true;
                        toolStripStatusLabel1.Visible = true;
                        tools = 0;
                    }
                    try
            {
                // Same clean-up as button51_Click: after a break it closes the failing terminal,
                // after a full pass the slot past the last row, with any exception ignored.
                tcpClient[nbag].Close();
            }
            catch
            {
            }
            tpse = "1.1.1.1";
        }
      }

        /// <summary>
        /// Same pattern as checkBox23_Click, with command 6: byte 1 follows checkBox24, the
        /// checksum is 7 when checked and 6 when not, and tusaktif keeps a second click out while
        /// it runs.
        /// </summary>
        private void checkBox24_Click(object sender, EventArgs e)
        {
            if (tusaktif != 1)
            {
                tusaktif = 1;
                if (checkBox24.Checked)
                {
                    ethtx9[1] = 1;
                }
                else
                {
                    ethtx9[1] = 0;
                }
                ethtx9[0] = 6;    //"06" Reader fonks. 1
                ethtx9[2] = 0;
                ethtx9[3] = 0;
                ethtx9[4] = 0;
                ethtx9[5] = 0;
                ethtx9[6] = 0;
                ethtx9[7] = Convert.ToByte((ethtx9[0] + ethtx9[1] + ethtx9[2] + ethtx9[3] + ethtx9[4] + ethtx9[5] + ethtx9[6]) % 256);
                ethtx9[8] = 9;

                no(1);
                if (bytes[0] == 49)
                {
                    toolStripStatusLabel1.Text = "Reader ID1 röle fonksiyonu değiştirildi ...";
                    timer1.Enabled = true;
                    toolStripStatusLabel1.Visible = true;
                    tools = 0;
                }
                else
                {
                    toolStripStatusLabel1.Text = "İşlem tamamlanamadı tekrar deneyiniz ...";
                    timer1.Enabled = true;
                    toolStripStatusLabel1.Visible = true;
                    tools = 0;
                }
                tusaktif = 0;
            }
        }

        /// <summary>
        /// Rewrites path.txt in directorym on every key release in textBox101 or textBox152, since
        /// both KeyUp events use this handler. The file holds five lines in fixed order: textBox85,
        /// textBox86, textBox152, checkBox33 as 1 or 0, and textBox101.
        /// </summary>
        private void textBox101_KeyUp(object sender, KeyEventArgs e)
        {
            // directorym is joined with no separator, so it must already end with one for the file
            // to go inside that folder.
            string patad = this.directorym + "path.txt";
            if (File.Exists(patad))
            {
                // Deleting first makes AppendText create a fresh file, so old lines never pile up.
                File.Delete(patad);
            }
            StreamWriter streamWriter = File.AppendText(patad);
            string text = this.textBox85.Text;
            streamWriter.WriteLine(text);
            text = this.textBox86.Text;
            streamWriter.WriteLine(text);
            if (this.textBox152.Text == "")
            {
                // An empty textBox152 is set to 13 both in the box and in the file. Because this
                // runs on KeyUp, clearing the box with Backspace puts 13 straight back.
                this.textBox152.Text = "13";
            }
            text = this.textBox152.Text;
            streamWriter.WriteLine(text);
            if (this.checkBox33.Checked)
            {
                text = "1";
            }
            else
            {
                text = "0";
            }
            streamWriter.WriteLine(text);
            text = this.textBox101.Text;
            streamWriter.WriteLine(text);
            // Close flushes the buffered lines to the file.
            streamWriter.Close();
        }

        /// <summary>
        /// Builds command 16 with sub-command 9 (checksum 25) under the tusaktif guard; button52
        /// calls it. The reader list itself is read later by timer12_Tick.
        /// </summary>
        private void reader_tara()
        {
            if (tusaktif != 1)
            {
                tusaktif = 1;
                ethtx9[0] = 16;    //"10"
                ethtx9[1] = 9;
                ethtx9[2] = 0;
                ethtx9[3] = 0;
                ethtx9[4] = 0;
                ethtx9[5] = 0;
                ethtx9[6] = 0;
               
                ethtx9[7] = Convert.ToByte((ethtx9[0] + ethtx9[1] + ethtx9[2] + ethtx9[3] + ethtx9[4] + ethtx9[5] + ethtx9[6]) % 256);
                ethtx9[8] = 9;

                no(1);
                if (bytes[0] == 49)
                {
                    toolStripStatusLabel1.Text = "Reader tarama başlatıldı ...";
                    timer1.Enabled = true;
                    toolStripStatusLabel1.Visible = true;
                    tools = 0;
                }
                else
                {
                    toolStripStatusLabel1.Text = "İşlem tamamlanamadı tekrar deneyiniz ...";
                    timer1.Enabled = true;
                    toolStripStatusLabel1.Visible = true;
                    tools = 0;
                }
                tusaktif = 0;
            }
        }

        private void button52_Click(object sender, EventArgs e)
        {

            reader_tara();
        }

        /// <summary>
        /// Starts the wait that timer12_Tick counts through before it asks for the reader list.
        /// </summary>
        private void button54_Click(object sender, EventArgs e)
        {      
            timer12.Enabled = true;
        }




        /// <summary>
        /// Advances the progress bar by Maximum / 35 on each 50 ms tick. With the default Maximum
        /// of 100, the step is 2, so the bar stops at 92 after 46 ticks, about 2.3 seconds. Command
        /// 16 with sub-command 2 (checksum 18) is then built, and a 49 reply fills dataGridView5.
        /// </summary>
        private void timer12_Tick(object sender, EventArgs e)
        {
            toolStripProgressBar1.Value = toolStripProgressBar1.Value + toolStripProgressBar1.Maximum / 35;
            // The timer stops once the bar is within 10 of Maximum.
            if (toolStripProgressBar1.Value + 10 > toolStripProgressBar1.Maximum)
            {
                // Turned off first so no further tick arrives while the reply is handled below.
                timer12.Enabled = false;
                // Lets queued window messages run, such as the repaint of the full bar, before the
                // rest of this handler runs.
                Application.DoEvents();
                toolStripProgressBar1.Value = 0;

                ethtx9[0] = 16;    //"10"
                ethtx9[1] = 2;
                ethtx9[2] = 0;
                ethtx9[3] = 0;
                ethtx9[4] = 0;
                ethtx9[5] = 0;
                ethtx9[6] = 0;

                ethtx9[7] = Convert.ToByte((ethtx9[0] + ethtx9[1] + ethtx9[2] + ethtx9[3] + ethtx9[4] + ethtx9[5] + ethtx9[6]) % 256);
                ethtx9[8] = 9;

                no(1);
                if (bytes[0] == 49)
                {
        // Reply records are 10 bytes long and start at byte 1. The loop covers 16 records (byte 1
        // to byte 151). A record whose first byte is 0 is an empty slot and is skipped. Grid row 0
        // is left alone and filled rows start at 1, after the rows of an earlier listing or
        // database load are removed as in button68_Click.
        while (dataGridView5.Rows.Count > 2)
            dataGridView5.Rows.RemoveAt(1);
        // n is the next grid row to fill. It counts only non-empty records, so filled rows stay
        // contiguous even when slots in the reply are empty.
        int n=1;
                 int i = 0;
                 i = 1;
                    while (i < 161)
                    {
                        if (bytes[i] != 0)
                        {
                            // A row is added for each listed reader, before the new-row line.
                            if (dataGridView5.RowCount < n+2)
                            {
                                dataGridView5.Rows.Add();
                            }
                            dataGridView5[0, n].Value = bytes[i].ToString();
                            // Record bytes 1-2 are a little-endian value divided by 6 for column
                            // 3: bytes 44 and 1 give (44 + 256) / 6 = 50. readerparyaz multiplies
                            // by 6 again, so a value that is not a multiple of 6 loses its
                            // remainder on a round trip.
                            dataGridView5[3, n].Value = ((Convert.ToInt32(bytes[i + 1])) + (Convert.ToInt32(bytes[i + 2]) * 256)) / 6;
                            dataGridView5[4, n].Value = bytes[i + 3].ToString();
                            dataGridView5[5, n].Value = bytes[i + 4].ToString();
                            dataGridView5[6, n].Value = bytes[i + 5].ToString();
                            dataGridView5[7, n].Value = bytes[i + 6].ToString();
                            // Column 11 is cleared so that readerparyaz falls back to the reader
                            // id for this row.
                            dataGridView5[11, n].Value = null;

                            // Only a byte of exactly 1 ticks the box; any other value leaves it
                            // unticked.
                            if (Convert.ToInt16(bytes[i + 7]) == 1)
                            { dataGridView5[8, n].Value = true; }
                            else
                            { dataGridView5[8, n].Value = false; }
                            if (Convert.ToInt16(bytes[i + 8]) == 1)
                            { dataGridView5[9, n].Value = true; }
                            else
                            { dataGridView5[9, n].Value = false; }
                            if (Convert.ToInt16(bytes[i + 9]) == 1)
                            { dataGridView5[10, n].Value = true; }
                            else
                            { dataGridView5[10, n].Value = false; }

                            // A new connection is opened for each listed reader to look up its
                            // saved name and function for the current terminalid. Unlike in
                            // reader_dizin, an exception from Open here is not caught.
                            using (var conn = new SqlCeConnection(conString))
                            {
                                conn.Open();
                                using (SqlCeCommand cmd = new SqlCeCommand("SELECT tanim,fonk FROM reader where r_termid=@terminalid and r_id=@r_id", conn))
                                {
                                    cmd.Parameters.AddWithValue("@terminalid", terminalid);
                                    cmd.Parameters.AddWithValue("@r_id", Convert.ToInt16(dataGridView5[0, n].Value));
                                    SqlCeDataReader rdr = cmd.ExecuteReader();
                                    while (rdr.Read())
                                    {

                                        // If several rows match, the last one read wins.
                                        dataGridView5[1, n].Value = rdr[0];
                                        dataGridView5.Rows[n].Cells[2].Value = Convert.ToString(rdr[1]);
                                    }
                                }
                                conn.Close();

                                // When no saved name is found, the row shows the reader id as its
                                // name, function "0", and 3 in the hidden column 12.
                                if ((dataGridView5[1, n].Value as string) == "" || dataGridView5[1, n].Value == null)
                                {
                                    dataGridView5[1, n].Value = Convert.ToString(dataGridView5[0, n].Value);
                                    dataGridView5[12, n].Value = 3;
                                    dataGridView5.Rows[n].Cells[2].Value = "0";
                                }
                            }
                            n = n + 1;
                        }
              // Moves to the next 10-byte record whether or not this one was empty.
              i += 10;
                }

             

                    toolStripStatusLabel1.Text = "Aktif okuyucular listelendi ...";
                    timer1.Enabled = true;
                    toolStripStatusLabel1.Visible = true;
                    tools = 0;
                 }
                else
                {
                    toolStripStatusLabel1.Text = "İşlem tamamlanamadı tekrar deneyiniz ...";
                    timer1.Enabled = true;
                    toolStripStatusLabel1.Visible = true;
                    tools = 0;
                }
            }



        }

        /// <summary>
        /// Builds one 511-byte frame (command 16, sub-command 1) from the rows of dataGridView5 and
        /// reports the outcome. Each row's reader id picks a 10-byte block starting at id * 10 + 2:
        /// new id, capacity low and high, columns 4-7, then the three check boxes. Reader id 1
        /// fills bytes 12-21.
        /// </summary>
        private void readerparyaz()
        {
            int i = 1;

            int xx = 0;
            i = 0;
            // Bytes 0-508 are zeroed so readers without a grid row go out as zeros; bytes 509 and
            // 510 are set after the loop.
            while (i < 509)
            {
                ethtx511[i] = 0;
                i += 1;
            }
            i = 1;
            // Starts at row 1 and stops before the last row, so row 0 and the new-row line are not
            // included.
            while (i < dataGridView5.Rows.Count-1 )
            {
                try
                {
                    string gridrolrenk;
                    // A null column 11 throws here. The catch then reads column 11 again and
                    // treats 0 as "use the reader id". If column 11 is blank, 0 or not a number,
                    // xx is the reader id; otherwise it is the column 11 value.
                    gridrolrenk = dataGridView5[11, i].Value.ToString();
                    if (gridrolrenk == "")
                    {
                        xx = Convert.ToInt16(dataGridView5[0, i].Value);
                    }
                    else
                    {
                        xx = Convert.ToInt16(dataGridView5[11, i].Value);
                    }
                }
                catch
                {
            try
            {
            int  gridgrup2 = Convert.ToInt16(dataGridView5[11, i].Value);
                if(gridgrup2 ==0){ xx = Convert.ToInt16(dataGridView5[0, i].Value);}
                 else{           xx = Convert.ToInt16(dataGridView5[11, i].Value);}
            }
                 catch
                {
                    xx = Convert.ToInt16(dataGridView5[0, i].Value);
                }
                }

          // The block position comes from column 0, the current id, while the id stored in the
          // block (xx) may be the new one taken from column 11.
          int   grup = Convert.ToInt16(dataGridView5[0, i].Value);
          ethtx511[grup * 10 + 2] = (Convert.ToByte(xx));

            // Column 3 times 6, split into low byte then high byte: 50 becomes 300, stored as 44
            // and 1. Convert.ToByte on the high byte throws once the product reaches 65536.
            long kapg = Convert.ToInt32(dataGridView5[3, i].Value) * 6;
            ethtx511[grup * 10 + 3] = (Convert.ToByte(kapg%256));
            ethtx511[grup * 10 + 4] = (Convert.ToByte(kapg/256));
            ethtx511[grup * 10 + 5] = Convert.ToByte(dataGridView5[4, i].Value);
            ethtx511[grup * 10 + 6] = Convert.ToByte(dataGridView5[5, i].Value);
            ethtx511[grup * 10 + 7] = Convert.ToByte(dataGridView5[6, i].Value);
            ethtx511[grup * 10 + 8] = Convert.ToByte(dataGridView5[7, i].Value);


            // Convert.ToInt16 turns a ticked cell (true) into 1 and an unticked or empty cell
            // (false or null) into 0.
            if (Convert.ToInt16(dataGridView5[8, i].Value) == 1)
                   {   ethtx511[grup * 10 + 9] = 1 ;}
              else
                   {    ethtx511[grup * 10 + 9] = 0 ;}
            if (Convert.ToInt16(dataGridView5[9, i].Value) == 1)
                   { ethtx511[grup * 10 + 10] = 1; }
              else
                   {   ethtx511[grup * 10 + 10] = 0; }
              if (Convert.ToInt16(dataGridView5[10, i].Value) == 1)
                  { ethtx511[grup * 10 + 11] = 1;}
               else
                  {   ethtx511[grup * 10 + 11] = 0; }







            i = i + 1;

            }
        // The header goes in after the loop, on top of the zeroed buffer.
        ethtx511[0] = 16;    //"10"
          
                ethtx511[1] = 1;

            // Same wrapping byte sum as in timer11_Tick: bytes 0-508 modulo 256.
            byte checksum =0;
            for ( int i2 = 0; i2 < 509; i2++)
            {
                checksum +=ethtx511[i2];
            }
            ethtx511[509] = checksum;
                ethtx511[510] = 255;
            // One frame carries every reader. Unlike timer11_Tick, there is no loop over terminals
            // here.
            no(7);
                if (bytes[0] == 49)
                {

                    toolStripStatusLabel1.Text = "Parametreler terminallere yüklendi ...";
                    timer1.Enabled = true;
                    toolStripStatusLabel1.Visible = true;
                    tools = 0;
                }
                else
                {
                    toolStripStatusLabel1.Text = "İşlem tamamlanamadı tekrar deneyiniz ...";
                    timer1.Enabled = true; 
                    toolStripStatusLabel1.Visible = true;
                    tools = 0;
                }
        }

        /// <summary>
        /// Reloads dataGridView5 from the reader table for the current terminalid, one grid row per
        /// database row in reader id order, starting at row 0.
        /// </summary>
        private void reader_oku()
        {
            using (SqlCeConnection conn = new SqlCeConnection(conString))
            {
                try
                {
                    conn.Open();
                }
                catch
                {
                    // Same failure path as reader_dizin: a message about Pth.ini, then a request
                    // to exit.
                    conn.Close();
                    MessageBox.Show("DATA BASE DOSYANIZ BULUNAMADI.  Pth.ini'yi kontrol ediniz... ");
                    Application.Exit();
                    return;
                }
                // Clearing first keeps rows from an earlier listing out of the database view.
                dataGridView5.Rows.Clear();
                // The SELECT order differs from the grid order: giris_kont and buton go to columns
                // 8 and 9, kart_aralik, kirmizi_led and yesil_led to columns 5-7, and buzzer to
                // column 10. Any change to the query has to keep this mapping in step.
                using (SqlCeCommand cmd = new SqlCeCommand("SELECT r_id,tanim,fonk,role_sure,bek_sure,giris_kont,buton,kart_aralik,kirmizi_led,yesil_led,buzzer FROM reader where r_termid=@terminalid order by r_id", conn))
                {
                    cmd.Parameters.AddWithValue("@terminalid", terminalid);

                    SqlCeDataReader rdr = cmd.ExecuteReader();

                    int idx = 0;
                    while (rdr.Read())
                    {
                        // Rows.Add inserts just before the new-row line, so the added row's index
                        // equals idx.
                        dataGridView5.Rows.Add();

                        dataGridView5[0, idx].Value = rdr[0];
                        dataGridView5[1, idx].Value = rdr[1];
                        dataGridView5.Rows[idx].Cells[2].Value = Convert.ToString(rdr[2]);
                        dataGridView5[3, idx].Value = rdr[3];
                        dataGridView5[4, idx].Value = rdr[4];
                        dataGridView5[8, idx].Value = rdr[5];
                        dataGridView5[9, idx].Value = rdr[6];
                        dataGridView5[5, idx].Value = rdr[7];
                        dataGridView5[6, idx].Value = rdr[8];
                        dataGridView5[7, idx].Value = rdr[9];
                        dataGridView5[10, idx].Value = rdr[10];
                        idx = idx + 1;
                    }
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Hides panel4 and the controls on it; nothing else changes.
        /// </summary>
        private void button71_Click(object sender, EventArgs e)
        {
            panel4.Visible = false;
        }
   }
}
