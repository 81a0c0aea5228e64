namespace TERMETH
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
 private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.listView1 = new System.Windows.Forms.ListView();
            this.button1 = new System.Windows.Forms.Button();
            this.checkBox23 = new System.Windows.Forms.CheckBox();
            this.checkBox24 = new System.Windows.Forms.CheckBox();
            this.textBox143 = new System.Windows.Forms.TextBox();
            this.button51 = new System.Windows.Forms.Button();
            this.button53 = new System.Windows.Forms.Button();
            this.dataGridView7 = new System.Windows.Forms.DataGridView();
            this.button47 = new System.Windows.Forms.Button();
            this.button48 = new System.Windows.Forms.Button();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.listBox2 = new System.Windows.Forms.ListBox();
            this.listBox4 = new System.Windows.Forms.ListBox();
            this.label85 = new System.Windows.Forms.Label();
            this.textBox85 = new System.Windows.Forms.TextBox();
            this.label86 = new System.Windows.Forms.Label();
            this.textBox86 = new System.Windows.Forms.TextBox();
            this.label87 = new System.Windows.Forms.Label();
            this.textBox87 = new System.Windows.Forms.TextBox();
            this.label152 = new System.Windows.Forms.Label();
            this.textBox152 = new System.Windows.Forms.TextBox();
            this.checkBox33 = new System.Windows.Forms.CheckBox();
            this.label101 = new System.Windows.Forms.Label();
            this.textBox101 = new System.Windows.Forms.TextBox();
            this.dataGridView5 = new System.Windows.Forms.DataGridView();
            this.button68 = new System.Windows.Forms.Button();
            this.button52 = new System.Windows.Forms.Button();
            this.button54 = new System.Windows.Forms.Button();
            this.button69 = new System.Windows.Forms.Button();
            this.dataGridView9 = new System.Windows.Forms.DataGridView();
            this.button55 = new System.Windows.Forms.Button();
            this.panel4 = new System.Windows.Forms.Panel();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.button8 = new System.Windows.Forms.Button();
            this.button71 = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.timer4 = new System.Windows.Forms.Timer(this.components);
            this.timer7 = new System.Windows.Forms.Timer(this.components);
            this.timer8 = new System.Windows.Forms.Timer(this.components);
            this.timer9 = new System.Windows.Forms.Timer(this.components);
            this.timer11 = new System.Windows.Forms.Timer(this.components);
            this.timer12 = new System.Windows.Forms.Timer(this.components);
            this.timer13 = new System.Windows.Forms.Timer(this.components);
            this.statusStrip1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView9)).BeginInit();
            this.SuspendLayout();
            //
            // statusStrip1
            //
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripProgressBar1,
            this.toolStripStatusLabel1});
            this.statusStrip1.Name = "statusStrip1";
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(200, 16);
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            //
            // tabControl1
            //
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            //
            // tabPage1: terminals
            //
            this.tabPage1.Controls.Add(this.dataGridView1);
            this.tabPage1.Controls.Add(this.listView1);
            this.tabPage1.Controls.Add(this.button1);
            this.tabPage1.Controls.Add(this.checkBox23);
            this.tabPage1.Controls.Add(this.checkBox24);
            this.tabPage1.Controls.Add(this.textBox143);
            this.tabPage1.Controls.Add(this.button51);
            this.tabPage1.Controls.Add(this.button53);
            this.tabPage1.Controls.Add(this.button48);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Text = "Terminaller";
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            new System.Windows.Forms.DataGridViewTextBoxColumn() { Name = "ip", HeaderText = "IP" },
            new System.Windows.Forms.DataGridViewTextBoxColumn() { Name = "terminal", HeaderText = "Terminal ID" }});
            this.dataGridView1.Location = new System.Drawing.Point(8, 8);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.Size = new System.Drawing.Size(300, 400);
            this.dataGridView1.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellClick);
            this.listView1.Columns.Add("IP", 120);
            this.listView1.Columns.Add("Cevap", 120);
            this.listView1.Location = new System.Drawing.Point(320, 8);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(260, 400);
            this.listView1.View = System.Windows.Forms.View.Details;
            this.button1.Location = new System.Drawing.Point(600, 8);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(200, 28);
            this.button1.Text = "Terminalleri bul";
            this.button1.Click += new System.EventHandler(this.timer9_Tick_1);
            this.checkBox23.Location = new System.Drawing.Point(600, 50);
            this.checkBox23.Name = "checkBox23";
            this.checkBox23.Size = new System.Drawing.Size(250, 24);
            this.checkBox23.Text = "Access fonksiyonu";
            this.checkBox23.Click += new System.EventHandler(this.checkBox23_Click);
            this.checkBox24.Location = new System.Drawing.Point(600, 80);
            this.checkBox24.Name = "checkBox24";
            this.checkBox24.Size = new System.Drawing.Size(250, 24);
            this.checkBox24.Text = "Reader ID1 röle fonksiyonu";
            this.checkBox24.Click += new System.EventHandler(this.checkBox24_Click);
            this.textBox143.Location = new System.Drawing.Point(600, 120);
            this.textBox143.Name = "textBox143";
            this.textBox143.Size = new System.Drawing.Size(50, 22);
            this.button51.Location = new System.Drawing.Point(660, 118);
            this.button51.Name = "button51";
            this.button51.Size = new System.Drawing.Size(140, 28);
            this.button51.Text = "Kart grubu yükle";
            this.button51.Click += new System.EventHandler(this.button51_Click);
            this.button53.Location = new System.Drawing.Point(600, 160);
            this.button53.Name = "button53";
            this.button53.Size = new System.Drawing.Size(200, 28);
            this.button53.Text = "Okuyucu dizini yükle";
            this.button53.Click += new System.EventHandler(this.timer11_Tick);
            this.button48.Location = new System.Drawing.Point(600, 200);
            this.button48.Name = "button48";
            this.button48.Size = new System.Drawing.Size(200, 28);
            this.button48.Text = "Sil ve kaydet";
            this.button48.Click += new System.EventHandler(this.timer8_Tick);
            //
            // tabPage2: records
            //
            this.tabPage2.Controls.Add(this.dataGridView7);
            this.tabPage2.Controls.Add(this.button47);
            this.tabPage2.Controls.Add(this.listBox1);
            this.tabPage2.Controls.Add(this.listBox2);
            this.tabPage2.Controls.Add(this.listBox4);
            this.tabPage2.Controls.Add(this.label85);
            this.tabPage2.Controls.Add(this.textBox85);
            this.tabPage2.Controls.Add(this.label86);
            this.tabPage2.Controls.Add(this.textBox86);
            this.tabPage2.Controls.Add(this.label87);
            this.tabPage2.Controls.Add(this.textBox87);
            this.tabPage2.Controls.Add(this.label152);
            this.tabPage2.Controls.Add(this.textBox152);
            this.tabPage2.Controls.Add(this.checkBox33);
            this.tabPage2.Controls.Add(this.label101);
            this.tabPage2.Controls.Add(this.textBox101);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Text = "Datalar";
            this.dataGridView7.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            new System.Windows.Forms.DataGridViewCheckBoxColumn() { Name = "on", HeaderText = "" , Width = 30 },
            new System.Windows.Forms.DataGridViewTextBoxColumn() { Name = "ip", HeaderText = "IP" },
            new System.Windows.Forms.DataGridViewTextBoxColumn() { Name = "terminal", HeaderText = "Terminal ID" }});
            this.dataGridView7.Location = new System.Drawing.Point(8, 8);
            this.dataGridView7.Name = "dataGridView7";
            this.dataGridView7.Size = new System.Drawing.Size(300, 200);
            this.button47.Location = new System.Drawing.Point(8, 216);
            this.button47.Name = "button47";
            this.button47.Size = new System.Drawing.Size(145, 28);
            this.button47.Text = "Dataları indir";
            this.button47.Click += new System.EventHandler(this.button47_Click);
            this.label85.Location = new System.Drawing.Point(8, 256);
            this.label85.Size = new System.Drawing.Size(140, 20);
            this.label85.Text = "datalar.txt klasörü";
            this.textBox85.Location = new System.Drawing.Point(150, 254);
            this.textBox85.Name = "textBox85";
            this.textBox85.Size = new System.Drawing.Size(158, 22);
            this.textBox85.TextChanged += new System.EventHandler(this.textBox85_TextChanged);
            this.textBox85.MouseClick += new System.Windows.Forms.MouseEventHandler(this.textBox85_MouseClick);
            this.label86.Location = new System.Drawing.Point(8, 284);
            this.label86.Size = new System.Drawing.Size(140, 20);
            this.label86.Text = "Aylık dosya klasörü";
            this.textBox86.Location = new System.Drawing.Point(150, 282);
            this.textBox86.Name = "textBox86";
            this.textBox86.Size = new System.Drawing.Size(158, 22);
            this.textBox86.TextChanged += new System.EventHandler(this.textBox86_TextChanged);
            this.textBox86.MouseClick += new System.Windows.Forms.MouseEventHandler(this.textBox86_MouseClick);
            this.label87.Location = new System.Drawing.Point(8, 312);
            this.label87.Size = new System.Drawing.Size(140, 20);
            this.label87.Text = "İndirilen kayıt";
            this.textBox87.Location = new System.Drawing.Point(150, 310);
            this.textBox87.Name = "textBox87";
            this.textBox87.ReadOnly = true;
            this.textBox87.Size = new System.Drawing.Size(158, 22);
            this.label152.Location = new System.Drawing.Point(8, 340);
            this.label152.Size = new System.Drawing.Size(140, 20);
            this.label152.Text = "Kart hane sayısı";
            this.textBox152.Location = new System.Drawing.Point(150, 338);
            this.textBox152.Name = "textBox152";
            this.textBox152.Size = new System.Drawing.Size(40, 22);
            this.textBox152.Text = "13";
            this.textBox152.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox101_KeyUp);
            this.checkBox33.Location = new System.Drawing.Point(200, 338);
            this.checkBox33.Name = "checkBox33";
            this.checkBox33.Size = new System.Drawing.Size(108, 24);
            this.checkBox33.Text = "Saniye";
            this.label101.Location = new System.Drawing.Point(8, 368);
            this.label101.Size = new System.Drawing.Size(140, 20);
            this.label101.Text = "Not";
            this.textBox101.Location = new System.Drawing.Point(150, 366);
            this.textBox101.Name = "textBox101";
            this.textBox101.Size = new System.Drawing.Size(158, 22);
            this.textBox101.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox101_KeyUp);
            this.listBox1.Location = new System.Drawing.Point(320, 8);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(280, 380);
            this.listBox1.VisibleChanged += new System.EventHandler(this.listBox1_VisibleChanged);
            this.listBox2.Location = new System.Drawing.Point(610, 8);
            this.listBox2.Name = "listBox2";
            this.listBox2.Size = new System.Drawing.Size(280, 200);
            this.listBox4.Location = new System.Drawing.Point(610, 216);
            this.listBox4.Name = "listBox4";
            this.listBox4.Size = new System.Drawing.Size(280, 172);
            //
            // tabPage3: readers
            //
            this.tabPage3.Controls.Add(this.dataGridView5);
            this.tabPage3.Controls.Add(this.button68);
            this.tabPage3.Controls.Add(this.button52);
            this.tabPage3.Controls.Add(this.button54);
            this.tabPage3.Controls.Add(this.button69);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Text = "Okuyucular";
            this.dataGridView5.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            new System.Windows.Forms.DataGridViewTextBoxColumn() { Name = "id", HeaderText = "ID", Width = 40 },
            new System.Windows.Forms.DataGridViewTextBoxColumn() { Name = "tanim", HeaderText = "Tanım" },
            new System.Windows.Forms.DataGridViewTextBoxColumn() { Name = "fonk", HeaderText = "Fonksiyon", Width = 70 },
            new System.Windows.Forms.DataGridViewTextBoxColumn() { Name = "role_sure", HeaderText = "Röle süre", Width = 60 },
            new System.Windows.Forms.DataGridViewTextBoxColumn() { Name = "bek_sure", HeaderText = "Bekleme", Width = 60 },
            new System.Windows.Forms.DataGridViewTextBoxColumn() { Name = "kart_aralik", HeaderText = "Kart aralık", Width = 60 },
            new System.Windows.Forms.DataGridViewTextBoxColumn() { Name = "kirmizi_led", HeaderText = "Kırmızı", Width = 50 },
            new System.Windows.Forms.DataGridViewTextBoxColumn() { Name = "yesil_led", HeaderText = "Yeşil", Width = 50 },
            new System.Windows.Forms.DataGridViewCheckBoxColumn() { Name = "giris_kont", HeaderText = "Giriş kont.", Width = 50 },
            new System.Windows.Forms.DataGridViewCheckBoxColumn() { Name = "buton", HeaderText = "Buton", Width = 50 },
            new System.Windows.Forms.DataGridViewCheckBoxColumn() { Name = "buzzer", HeaderText = "Buzzer", Width = 50 },
            new System.Windows.Forms.DataGridViewTextBoxColumn() { Name = "yeni_id", HeaderText = "Yeni ID", Width = 50 },
            new System.Windows.Forms.DataGridViewTextBoxColumn() { Name = "degisti", Visible = false }});
            this.dataGridView5.Location = new System.Drawing.Point(8, 8);
            this.dataGridView5.Name = "dataGridView5";
            this.dataGridView5.Size = new System.Drawing.Size(880, 400);
            this.dataGridView5.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView5_CellEndEdit);
            this.dataGridView5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGridView5_MouseDown);
            this.button68.Location = new System.Drawing.Point(8, 416);
            this.button68.Name = "button68";
            this.button68.Size = new System.Drawing.Size(150, 28);
            this.button68.Text = "Tara ve listele";
            this.button68.Click += new System.EventHandler(this.button68_Click);
            this.button52.Location = new System.Drawing.Point(168, 416);
            this.button52.Name = "button52";
            this.button52.Size = new System.Drawing.Size(100, 28);
            this.button52.Text = "Tara";
            this.button52.Click += new System.EventHandler(this.button52_Click);
            this.button54.Location = new System.Drawing.Point(278, 416);
            this.button54.Name = "button54";
            this.button54.Size = new System.Drawing.Size(100, 28);
            this.button54.Text = "Listele";
            this.button54.Click += new System.EventHandler(this.button54_Click);
            this.button69.Location = new System.Drawing.Point(388, 416);
            this.button69.Name = "button69";
            this.button69.Size = new System.Drawing.Size(100, 28);
            this.button69.Text = "Kaydet";
            this.button69.Click += new System.EventHandler(this.button69_Click);
            //
            // tabPage4: cards
            //
            this.tabPage4.Controls.Add(this.dataGridView9);
            this.tabPage4.Controls.Add(this.button55);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Text = "Kartlar";
            this.dataGridView9.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            new System.Windows.Forms.DataGridViewTextBoxColumn() { Name = "kartno", HeaderText = "Kart no", Width = 150 }});
            this.dataGridView9.Location = new System.Drawing.Point(8, 8);
            this.dataGridView9.Name = "dataGridView9";
            this.dataGridView9.Size = new System.Drawing.Size(250, 400);
            this.button55.Location = new System.Drawing.Point(270, 8);
            this.button55.Name = "button55";
            this.button55.Size = new System.Drawing.Size(160, 28);
            this.button55.Text = "Yeni kartları ekle";
            this.button55.Click += new System.EventHandler(this.button52_Click_1);
            //
            // tabPage5: service
            //
            this.tabPage5.Controls.Add(this.panel4);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Text = "Servis";
            this.panel4.Controls.Add(this.textBox2);
            this.panel4.Controls.Add(this.button8);
            this.panel4.Controls.Add(this.button71);
            this.panel4.Location = new System.Drawing.Point(8, 8);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(400, 100);
            this.textBox2.Location = new System.Drawing.Point(8, 10);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(120, 22);
            this.textBox2.Click += new System.EventHandler(this.textBox2_Click);
            this.button8.Location = new System.Drawing.Point(140, 8);
            this.button8.Name = "button8";
            this.button8.Size = new System.Drawing.Size(130, 28);
            this.button8.Text = "Seri no değiştir";
            this.button8.Click += new System.EventHandler(this.button8_Click);
            this.button71.Location = new System.Drawing.Point(280, 8);
            this.button71.Name = "button71";
            this.button71.Size = new System.Drawing.Size(100, 28);
            this.button71.Text = "Kapat";
            this.button71.Click += new System.EventHandler(this.button71_Click);
            //
            // timers
            //
            this.timer4.Interval = 250;
            this.timer4.Tick += new System.EventHandler(this.timer4_Tick);
            this.timer7.Interval = 50;
            this.timer7.Tick += new System.EventHandler(this.timer7_Tick);
            this.timer8.Tick += new System.EventHandler(this.timer8_Tick);
            this.timer9.Tick += new System.EventHandler(this.timer9_Tick);
            this.timer11.Tick += new System.EventHandler(this.timer11_Tick);
            this.timer12.Interval = 50;
            this.timer12.Tick += new System.EventHandler(this.timer12_Tick);
            this.timer13.Interval = 50;
            this.timer13.Tick += new System.EventHandler(this.timer13_Tick);
            //
            // Form1
            //
            this.ClientSize = new System.Drawing.Size(900, 520);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.statusStrip1);
            this.Name = "Form1";
            this.Text = "TERMETH";
            this.Load += new System.EventHandler(this.Form1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView9)).EndInit();
            this.panel4.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.CheckBox checkBox23;
        private System.Windows.Forms.CheckBox checkBox24;
        private System.Windows.Forms.TextBox textBox143;
        private System.Windows.Forms.Button button51;
        private System.Windows.Forms.Button button53;
        private System.Windows.Forms.DataGridView dataGridView7;
        private System.Windows.Forms.Button button47;
        private System.Windows.Forms.Button button48;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.ListBox listBox2;
        private System.Windows.Forms.ListBox listBox4;
        private System.Windows.Forms.Label label85;
        private System.Windows.Forms.TextBox textBox85;
        private System.Windows.Forms.Label label86;
        private System.Windows.Forms.TextBox textBox86;
        private System.Windows.Forms.Label label87;
        private System.Windows.Forms.TextBox textBox87;
        private System.Windows.Forms.Label label152;
        private System.Windows.Forms.TextBox textBox152;
        private System.Windows.Forms.CheckBox checkBox33;
        private System.Windows.Forms.Label label101;
        private System.Windows.Forms.TextBox textBox101;
        private System.Windows.Forms.DataGridView dataGridView5;
        private System.Windows.Forms.Button button68;
        private System.Windows.Forms.Button button52;
        private System.Windows.Forms.Button button54;
        private System.Windows.Forms.Button button69;
        private System.Windows.Forms.DataGridView dataGridView9;
        private System.Windows.Forms.Button button55;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.Button button8;
        private System.Windows.Forms.Button button71;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Timer timer2;
        private System.Windows.Forms.Timer timer4;
        private System.Windows.Forms.Timer timer7;
        private System.Windows.Forms.Timer timer8;
        private System.Windows.Forms.Timer timer9;
        private System.Windows.Forms.Timer timer11;
        private System.Windows.Forms.Timer timer12;
        private System.Windows.Forms.Timer timer13;
    }
}
