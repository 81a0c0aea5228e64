#pragma warning disable 1591

using System;

namespace TERMETH
{
	partial class Form1
	{
		/// <summary>
		/// Class wrapper to perform the Beep method
		/// </summary>
		private class Message
		{
			/// <summary>
			/// Binds to the Windows Beep function in kernel32. Frequency is in hertz and Duration
			/// in milliseconds, and the result is false when the call fails.
			/// </summary>
			[System.Runtime.InteropServices.DllImport("kernel32.dll")]
			public static extern bool Beep(int Frequency, int Duration);
		}

        #region areas code

        public delegate void AddTolstDiscoveredDevices(Object o);

        /// <summary>
        /// Three one-byte fields, gun, ay and yil, so each holds only 0 to 255.
        /// </summary>
        private struct tarihst
        {
            public byte gun;
            public byte ay;
            public byte yil;
        }

        #endregion

        /// <summary>
        /// Sends one fixed request frame and reports the outcome in toolStripStatusLabel1. It does
        /// nothing while a save still drives the progress bar, or while tusaktif is 1.
        /// </summary>
        private void button68_Click(object sender, System.EventArgs e)
        {
            if (toolStripProgressBar1.Value != 0)
            {
                System.Windows.Forms.MessageBox.Show("Bir önceki işlemin sonuçlanmasını bekleyiniz...");
                return;
            }

            // Keeps only the first and the last row of the grid. For example, with 5 rows, index 1
            // is removed three times, which leaves 2 rows.
            while (dataGridView5.Rows.Count > 2)
            {
                dataGridView5.Rows.RemoveAt(1);
            }
            // tusaktif stays 1 from here until the end of the block, so a second entry during the
            // exchange sends nothing.
            if (tusaktif != 1)
            {
                tusaktif = 1;
                // Frame layout: bytes 0 and 1 are 16 and 9, bytes 2 to 6 are zero, byte 7 is a
                // checksum, and byte 8 is 9.
                ethtx9[0] = 16;
                ethtx9[1] = 9;
                ethtx9[2] = 0;
                ethtx9[3] = 0;
                ethtx9[4] = 0;
                ethtx9[5] = 0;
                ethtx9[6] = 0;
                // The checksum is the low byte of the sum of bytes 0 to 6. Here that is (16 + 9 +
                // 0 + 0 + 0 + 0 + 0) % 256 = 25.
                ethtx9[7] = Convert.ToByte((ethtx9[0] + ethtx9[1] + ethtx9[2] + ethtx9[3] + ethtx9[4] + ethtx9[5] + ethtx9[6]) % 256);
                ethtx9[8] = 9;

                no(1);

                // bytes is read right after no(1) returns. Only a first byte equal to the
                // character '1' counts as success. Any other value shows the retry text, and in
                // that case timer12 is not started.
                if (bytes[0] == '1')
                {
                    toolStripStatusLabel1.Text = "Reader tarama başlatıldı ...";
                    timer1.Enabled = true;
                    toolStripStatusLabel1.Visible = true;
                    tools = 0;
                    timer12.Enabled = true;
                }
                else
                {
                    toolStripStatusLabel1.Text = "İşlem tamamlanamadı tekrar deneyiniz ...";
                    timer1.Enabled = true;
                    toolStripStatusLabel1.Visible = true;
                    tools = 0;
                }
                // Reset by the run that set it, so that the next click can send again.
                tusaktif = 0;
            }
        }

        //----------------------------------
        private void dataGridView5_CellEndEdit(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            // Clears the three error flags on every finished edit. A refused edit then stores its
            // column and row in dgw3c and dgw3r and sets dgw3e to 1.
            dgw1e = 0; dgw2e = 0; dgw3e = 0;

            int rr1, cc1;
            int k;
            rr1 = e.RowIndex;
            cc1 = e.ColumnIndex;
            // Column 0 is checked for being empty and for the range 0 to 15. Edits in columns
            // other than 0 and 11 pass no check and go straight to the change mark.
            if (dataGridView5.CurrentCell.ColumnIndex == 0)
            {
                if (string.IsNullOrEmpty(Convert.ToString(dataGridView5.CurrentCell.Value)))
                {
                    System.Windows.Forms.MessageBox.Show("Hatalı giriş yaptınız. Hücre boş olamaz. ", "Giriş hatası", System.Windows.Forms.MessageBoxButtons.OK);
                    dgw3c = cc1; dgw3r = rr1; dgw3e = 1;
                    return;
                }
                // Text that is not a number fails the parse and gets the same message as an ID
                // outside 0 to 15.
                short id;
                if (!short.TryParse(dataGridView5.CurrentCell.Value.ToString(), out id) || id < 0 || id > 15)
                {
                    System.Windows.Forms.MessageBox.Show("Hatalı giriş yaptınız. ID 0 - 15 aralığında olmalı. ", "Giriş hatası", System.Windows.Forms.MessageBoxButtons.OK);
                    dgw3c = cc1; dgw3r = rr1; dgw3e = 1;
                    return;
                }
            }
            // Column 11 holds the new ID for the row. Column 0 is the ID currently stored. A cleared
            // cell or text that is not a number is taken as -1, which the range test below refuses.
            if (dataGridView5.CurrentCell.ColumnIndex == 11)
            {
                int jj;
                if (!int.TryParse(Convert.ToString(dataGridView5.CurrentCell.Value), out jj))
                    jj = -1;
                // Only a row whose stored ID is 0 may take 0 as its new ID, and such a row cannot
                // take a positive ID. For example, a row with stored ID 4 and new ID 0 is refused
                // here, and a row with stored ID 0 and new ID 3 is refused by the next test.
                if ((jj == 0) && ((Convert.ToInt16(dataGridView5[0, rr1].Value.ToString()) > 0)))
                {
                    System.Windows.Forms.MessageBox.Show("0(sıfır) ID yalnız terminal için kullanılabilir. ", "Giriş hatası", System.Windows.Forms.MessageBoxButtons.OK);
                    dgw3c = cc1; dgw3r = rr1; dgw3e = 1;
                    dataGridView5.CurrentCell.Value = "";
                    return;
                }
                if ((jj > 0) && ((Convert.ToInt16(dataGridView5[0, rr1].Value.ToString()) == 0)))
                {
                    System.Windows.Forms.MessageBox.Show("Terminal için ID 0(sıfır) kullanılabilir. ", "Giriş hatası", System.Windows.Forms.MessageBoxButtons.OK);
                    dgw3c = cc1; dgw3r = rr1; dgw3e = 1;
                    dataGridView5.CurrentCell.Value = "";
                    return;
                }
                if ((jj < 0) || (jj > 15))
                {
                    System.Windows.Forms.MessageBox.Show("Hatalı giriş yaptınız. ID 0 - 15 aralığında olmalı. ", "Giriş hatası", System.Windows.Forms.MessageBoxButtons.OK);
                    dgw3c = cc1; dgw3r = rr1; dgw3e = 1;
                    dataGridView5.CurrentCell.Value = "";
                    return;
                }
                // Checks every row except the new-row placeholder, including this row. Entering
                // the row's own current ID is therefore rejected as already used, and so is a new
                // ID already given to another row.
                for (k = 0; k < dataGridView5.RowCount - 1; k++)
                {
                    // Convert.ToInt16 of a null cell gives 0, so a row with no stored ID counts as
                    // ID 0 here. Column 11 is compared as text against jj, so a cell holding "5"
                    // matches 5.
                    if (Convert.ToInt16(dataGridView5[0, k].Value) == jj || (k != rr1 && Convert.ToString(dataGridView5[11, k].Value) == jj.ToString()))
                    {
                        System.Windows.Forms.MessageBox.Show("Hatalı giriş yaptınız. Kullanılmış ID numarası vermeyiniz!!! ", "Giriş hatası", System.Windows.Forms.MessageBoxButtons.OK);
                        dgw3c = cc1; dgw3r = rr1; dgw3e = 1;
                        dataGridView5.CurrentCell.Value = "";
                        return;
                    }
                }

            }
            // Reached only when no check refused the edit. The value 3 is the mark that
            // button69_Click looks for when it picks the rows to save.
            dataGridView5[12, rr1].Value = 3;
        }

        /// <summary>
        /// A right click anywhere on the grid acts on CurrentRow, not on the row under the pointer.
        /// The record is removed only after OK is chosen in the confirmation box.
        /// </summary>
        private void dataGridView5_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            int kont;
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                if (System.Windows.Forms.MessageBox.Show("SEÇİLMİŞ SATIR SİLİNECEKTİR", "SATIR SİL", System.Windows.Forms.MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK)
                {
                    kont = dataGridView5.CurrentRow.Index;
                    // The blank new-row line has no record and cannot be removed.
                    if (dataGridView5.Rows[kont].IsNewRow)
                        return;
                    using (System.Data.SqlServerCe.SqlCeConnection baglanti6 = new System.Data.SqlServerCe.SqlCeConnection(conString))
                    {
                        baglanti6.Open();
                        // The record is found by the current terminalid together with the row's
                        // stored ID in column 0. The new ID in column 11 plays no part.
                        using (System.Data.SqlServerCe.SqlCeCommand cmd6 = new System.Data.SqlServerCe.SqlCeCommand("DELETE from reader where r_termid=@termid and r_id=@id", baglanti6))
                        {
                            cmd6.Parameters.AddWithValue("@id", dataGridView5[0, kont].Value);
                            cmd6.Parameters.AddWithValue("@termid", terminalid);
                            try
                            {
                                cmd6.ExecuteNonQuery();
                            }
                            catch (System.Data.SqlServerCe.SqlCeException ox4)
                            {
                                // On a database error the code is shown and the method returns, so
                                // the row stays in the grid.
                                baglanti6.Close();
                                System.Windows.Forms.MessageBox.Show("delete reader " + ox4.NativeError.ToString());
                                return;
                            }

                        }
                        baglanti6.Close();
                    }
                    // The row leaves the grid only after its record is deleted.
                    dataGridView5.Rows.RemoveAt(kont);
                }
            }
        }

        /// <summary>
        /// Saves every row marked 3 to the reader table for terminalid. It runs readerparyaz first,
        /// then reloads the grid with reader_oku once all rows are written.
        /// </summary>
        private void button69_Click(object sender, System.EventArgs e)
        {
            int i, kk;
            string fonks;

            if (toolStripProgressBar1.Value != 0)
            {
                System.Windows.Forms.MessageBox.Show("Bir önceki işlemin sonuçlanmasını bekleyiniz...");
                return;
            }

            readerparyaz();

            //------------------------
            timer13.Enabled = true;
            using (System.Data.SqlServerCe.SqlCeConnection baglanti15 = new System.Data.SqlServerCe.SqlCeConnection(conString))
            {
                baglanti15.Open();

                // Stops before the last row, so the new-row placeholder is not saved.
                for (i = 0; i < dataGridView5.RowCount - 1; i++)
                {
                    // A row without an ID ends the save at that point. Rows before it are already
                    // written and their marks cleared, and reader_oku is not called.
                    if (dataGridView5[0, i].Value == null)
                    {
                        baglanti15.Close();
                        System.Windows.Forms.MessageBox.Show("SATIRDA ID HÜCRESİ BOŞ GEÇİLEMEZ...");
                        return;
                    }
                    if (Convert.ToInt16(dataGridView5[12, i].Value) == 3)
                    { //BU SATIR DEGISTIRILDI
                        // The mark is cleared before the write, so the row is not picked up again
                        // by a later save, whatever the write's result.
                        dataGridView5[12, i].Value = 0; //DATAGRIDVIEW5
                        fonks = Convert.ToString(dataGridView5.Rows[i].Cells[2].Value); //DATAGRIDVIEW5

                        // When a new ID differs from the stored one, the old record is deleted and
                        // the row is written under the new ID kk. Errors from this delete are
                        // ignored. An empty column 11, as a refused edit leaves it, is no new ID.
                        short yeniId;
                        short.TryParse(Convert.ToString(dataGridView5[11, i].Value), out yeniId);
                        // For example, stored ID 4 with "7" in column 11 deletes record 4 and
                        // writes the row as 7. With "4" or an empty cell, the row is written as 4.
                        if (yeniId > 0 && yeniId != Convert.ToInt16(dataGridView5[0, i].Value))
                        {
                            //delete id 
                            using (System.Data.SqlServerCe.SqlCeCommand cmd15 = new System.Data.SqlServerCe.SqlCeCommand("DELETE reader WHERE r_termid = @termid and r_id = @id", baglanti15))
                            {
                                cmd15.Parameters.AddWithValue("@termid", Convert.ToInt32(terminalid));
                                cmd15.Parameters.AddWithValue("@id", Convert.ToInt32(dataGridView5[0, i].Value));
                                try
                                {
                                    cmd15.ExecuteNonQuery();
                                }
                                catch
                                {
                                }

                            }
                            kk = Convert.ToInt32(dataGridView5[11, i].Value);
                        }

                        else
                        {
                            kk = Convert.ToInt32(dataGridView5[0, i].Value);
                        }

                        using (System.Data.SqlServerCe.SqlCeCommand cmd15 = new System.Data.SqlServerCe.SqlCeCommand("INSERT INTO reader(r_termid,r_id,tanim,fonk,role_sure,bek_sure,giris_kont,buton,kart_aralik,kirmizi_led,yesil_led,buzzer) VALUES (@termid,@id,@tanim,@fonk,@role_sure,@bek_sure,@giris_kont,@buton,@kart_aralik,@kirmizi_led,@yesil_led,@buzzer)", baglanti15))
                        {
                            cmd15.Parameters.AddWithValue("@termid", Convert.ToInt32(terminalid)); //DATAGRIDVIEW5
                            cmd15.Parameters.AddWithValue("@id", Convert.ToInt32(kk)); //DATAGRIDVIEW5
                            cmd15.Parameters.AddWithValue("@tanim", dataGridView5[1, i].Value); //DATAGRIDVIEW5
                            cmd15.Parameters.AddWithValue("@fonk", fonks); //DATAGRIDVIEW5
                            // Each null cell becomes an empty string. The grid columns map to the
                            // table in this order: 3 role_sure, 4 bek_sure, 8 giris_kont, 9 buton,
                            // 5 kart_aralik, 6 kirmizi_led, 7 yesil_led, 10 buzzer.
                            if (dataGridView5[3, i].Value == null) { cmd15.Parameters.AddWithValue("@role_sure", "");} else { cmd15.Parameters.AddWithValue("@role_sure", dataGridView5[3, i].Value);}
                            if (dataGridView5[4, i].Value == null) { cmd15.Parameters.AddWithValue("@bek_sure", "");} else { cmd15.Parameters.AddWithValue("@bek_sure", dataGridView5[4, i].Value); }
                            if (dataGridView5[8, i].Value == null) { cmd15.Parameters.AddWithValue("@giris_kont", "");} else { cmd15.Parameters.AddWithValue("@giris_kont", dataGridView5[8, i].Value); }
                            if (dataGridView5[9, i].Value == null) { cmd15.Parameters.AddWithValue("@buton", "");} else { cmd15.Parameters.AddWithValue("@buton", dataGridView5[9, i].Value); }
                            if (dataGridView5[5, i].Value == null) { cmd15.Parameters.AddWithValue("@kart_aralik", "");} else { cmd15.Parameters.AddWithValue("@kart_aralik", dataGridView5[5, i].Value); }
                            if (dataGridView5[6, i].Value == null) { cmd15.Parameters.AddWithValue("@kirmizi_led", "");} else { cmd15.Parameters.AddWithValue("@kirmizi_led", dataGridView5[6, i].Value); }
                            if (dataGridView5[7, i].Value == null) { cmd15.Parameters.AddWithValue("@yesil_led", "");} else { cmd15.Parameters.AddWithValue("@yesil_led", dataGridView5[7, i].Value); }
                            if (dataGridView5[10, i].Value == null) { cmd15.Parameters.AddWithValue("@buzzer", "");} else { cmd15.Parameters.AddWithValue("@buzzer", dataGridView5[10, i].Value); }
                            try
                            {
                                cmd15.ExecuteNonQuery();
                                // olumlu5 runs once for each row that is written successfully.
                                olumlu5(); 
                            }
                            catch (System.Data.SqlServerCe.SqlCeException ox6)
                            {
                                // Error 25016 is the same code that button52_Click_1 reports for a
                                // card that already exists. Here it leads to an UPDATE of the
                                // record with key terminalid and kk, using the same column values
                                // as the insert.
                                if (ox6.NativeError == 25016)
                                {
                                    using (System.Data.SqlServerCe.SqlCeCommand cmd16 = new System.Data.SqlServerCe.SqlCeCommand("UPDATE reader SET  tanim = @tanim, fonk = @fonk, role_sure = @role_sure, bek_sure = @bek_sure, giris_kont=@giris_kont , buton=@buton, kart_aralik=@kart_aralik, kirmizi_led=@kirmizi_led, yesil_led=@yesil_led,buzzer=@buzzer WHERE r_termid = @termid and r_id = @id", baglanti15))
                                    {
                                        cmd16.Parameters.AddWithValue("@termid", Convert.ToInt32(terminalid)); //DATAGRIDVIEW5
                                        cmd16.Parameters.AddWithValue("@id", Convert.ToInt32(kk)); //DATAGRIDVIEW5
                                        cmd16.Parameters.AddWithValue("@tanim", dataGridView5[1, i].Value); //DATAGRIDVIEW5
                                        cmd16.Parameters.AddWithValue("@fonk", fonks); //DATAGRIDVIEW5
                                        if (dataGridView5[3, i].Value == null) { cmd16.Parameters.AddWithValue("@role_sure", "");} else { cmd16.Parameters.AddWithValue("@role_sure", dataGridView5[3, i].Value);}
                                        if (dataGridView5[4, i].Value == null) { cmd16.Parameters.AddWithValue("@bek_sure", "");} else { cmd16.Parameters.AddWithValue("@bek_sure", dataGridView5[4, i].Value);}
                                        if (dataGridView5[8, i].Value == null) { cmd16.Parameters.AddWithValue("@giris_kont", "");} else { cmd16.Parameters.AddWithValue("@giris_kont", dataGridView5[8, i].Value);}
                                        if (dataGridView5[9, i].Value == null) { cmd16.Parameters.AddWithValue("@buton", "");} else { cmd16.Parameters.AddWithValue("@buton", dataGridView5[9, i].Value);}
                                        if (dataGridView5[5, i].Value == null) { cmd16.Parameters.AddWithValue("@kart_aralik", "");} else { cmd16.Parameters.AddWithValue("@kart_aralik", dataGridView5[5, i].Value);}
                                        if (dataGridView5[6, i].Value == null) { cmd16.Parameters.AddWithValue("@kirmizi_led", "");} else { cmd16.Parameters.AddWithValue("@kirmizi_led", dataGridView5[6, i].Value);}
                                        if (dataGridView5[7, i].Value == null) { cmd16.Parameters.AddWithValue("@yesil_led", "");} else { cmd16.Parameters.AddWithValue("@yesil_led", dataGridView5[7, i].Value);}
                                        if (dataGridView5[10, i].Value == null) { cmd16.Parameters.AddWithValue("@buzzer", "");} else { cmd16.Parameters.AddWithValue("@buzzer", dataGridView5[10, i].Value);}
                                        cmd16.ExecuteNonQuery();
                                        olumlu5() ;
                                    }
                                }
                                else
                                {
                                    // Any other insert error shows its native code and calls
                                    // olumsuz5, and the loop then goes on to the next row.
                                    System.Windows.Forms.MessageBox.Show("insert " + ox6.NativeError.ToString());
                                    olumsuz5(); 
                                }
                            }
                        }
                    }
                }
                baglanti15.Close();

                // Runs after the connection is closed, so that the grid shows what the table now
                // holds.
                reader_oku();
            }
        }

        /// <summary>
        /// Adds Maximum / 40 on each tick, using integer division, and resets to 0 once the value
        /// comes within 10 of Maximum. With a Maximum of 100 the step is 2; at 90 the test fails
        /// because 100 is not greater than 100, and the next tick, at 92, stops the timer. That
        /// makes 46 ticks in all.
        /// </summary>
        private void timer13_Tick(object sender, System.EventArgs e)
        {
            toolStripProgressBar1.Value = toolStripProgressBar1.Value + (toolStripProgressBar1.Maximum / 40);
            if (toolStripProgressBar1.Value + 10 > toolStripProgressBar1.Maximum)
            {
                timer13.Enabled = false;
                toolStripProgressBar1.Value = 0;
            }
        }

        /// <summary>
        /// Adds each card number from column 0 of dataGridView9 to the kartlar table. The same
        /// value goes into kartno and kart, with the current time as giris_tarih. A failing card
        /// does not stop the cards after it.
        /// </summary>
        private void button52_Click_1(object sender, System.EventArgs e)
        {
            bool eksik = false;
            using (System.Data.SqlServerCe.SqlCeConnection baglanti15 = new System.Data.SqlServerCe.SqlCeConnection(conString))
            {
                baglanti15.Open();
                for (int k = 0; k < dataGridView9.RowCount - 1; k++)
                {
                    // An empty cell ends the loop, and cards added before it stay in the table.
                    // eksik keeps the success text from being shown.
                    if (dataGridView9[0,k].Value == null)
                    {
                        eksik = true;
                        baglanti15.Close();
                        System.Windows.Forms.MessageBox.Show("SATIRDA HÜCRE BOŞ GEÇİLEMEZ...");
                        break;
                    }
                    using (System.Data.SqlServerCe.SqlCeCommand cmd15 = new System.Data.SqlServerCe.SqlCeCommand("INSERT INTO kartlar(kartno,giris_tarih,kart) VALUES (@kartno,@giris_tarih,@kart )", baglanti15))
                    {
                        cmd15.Parameters.AddWithValue("@kartno", dataGridView9[0, k].Value);
                        cmd15.Parameters.AddWithValue("@giris_tarih", DateTime.Now);
                        cmd15.Parameters.AddWithValue("@kart", dataGridView9[0, k].Value);
                        try
                        {
                            cmd15.ExecuteNonQuery();
                            // olumlu1 runs once for each card that is added successfully.
                            olumlu1(); 
                        }
                        catch (System.Data.SqlServerCe.SqlCeException ox5)
                        {
                            // A card that already exists is reported by number, and any other
                            // database error by its code.
                            eksik = true;
                            if (ox5.NativeError == 25016)
                            {
                                System.Windows.Forms.MessageBox.Show(dataGridView9[0, k].Value + " NOLU KART SİSTEMDE KAYITLI !!!");
                            }
                            else
                            {
                                System.Windows.Forms.MessageBox.Show("insert " + ox5.NativeError.ToString());
                            }
                        }
                    }

                }
                baglanti15.Close();
            }
        
            // This status text is shown only when the import ran to the end with every card added.
            if (!eksik)
                toolStripStatusLabel1.Text = "Yeni kartlar dosyaya eklendi ...";

        }       

        /// <summary>
        /// Besides kont and the four Int16 fields, it holds six sets of the same six byte fields,
        /// numbered 1 to 6. Each set is saatN1, dakN1, saatN2, dakN2, saatNk and saatNh.
        /// </summary>
        private struct RGRUP
        {
            public byte kont;
            public Int16 ggecis;
            public Int16 gkontur;
            public Int16 gsure;
            public Int16 kapasite;

            public byte saat11, dak11, saat12, dak12, saat1k, saat1h;
            public byte saat21, dak21, saat22, dak22, saat2k, saat2h;
            public byte saat31, dak31, saat32, dak32, saat3k, saat3h;
            public byte saat41, dak41, saat42, dak42, saat4k, saat4h;
            public byte saat51, dak51, saat52, dak52, saat5k, saat5h;
            public byte saat61, dak61, saat62, dak62, saat6k, saat6h;
        }
        /// <summary>
        /// Holds an endpoint and a UdpClient together in one value, as one state object can carry.
        /// </summary>
        private struct UdpState
        {
            public System.Net.IPEndPoint EP;
            public System.Net.Sockets.UdpClient UDPClient;
        }

        /// <summary>
        /// A nested delegate with the same signature as System.AsyncCallback. Inside Form1 the
        /// plain name AsyncCallback means this delegate, and the system type has to be written with
        /// its namespace.
        /// </summary>
        public delegate void AsyncCallback(System.IAsyncResult ar);
    }
}
