/*
 * A license dialog that posts the entered key and the program version to a URL read from app
 * settings, then fills a list view with one row per license record in the reply. It colors version
 * cells, and it enables saving only when at least one row exists and no minimum version is missed.
 * Saving replaces the stored key in a settings table through the caller's SqlConnection, passes
 * the key to the owner window and closes the dialog. The dialog needs an Owner for centering,
 * saving and closing. Closing during a first run without a valid "EM TaxExport" row exits the
 * whole application.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.IO;
using System.Text;
using System.Data;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace MineLor
{
    public class Lizenzubersicht : Form
    {
        /// <summary>
        /// Supplied by the caller and used as is: the save command never opens it, so it must
        /// already be open when the user saves.
        /// </summary>
        SqlConnection SQLInstanz;
        private GroupBox groupBox1;
        private TextBox textBox_Lizenzschlussel;
        private Label label1;
        private Button button_Testen;
        private GroupBox groupBox2;
        private Button button_Speichern;
        private GroupBox groupBox3;
        private ListView listView;
        private ColumnHeader Modulname;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader1;
        private Label label2;
        private LinkLabel linkLabel_LizenzschlusselErstellen;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader6;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel2;
        private LinkLabel linkLabel_Lizenzverwaltung;
        private Label label6;
        private Label label5;
        private PictureBox pictureBox2;
        private ColumnHeader columnHeader7;

        /// <summary>
        /// Native theme call, used here only to give the list view the "explorer" look.
        /// </summary>
        [DllImport("uxtheme.dll", EntryPoint = "SetWindowTheme", CharSet = CharSet.Auto)]
        public static extern int SetWindowTheme(IntPtr hWnd, string appname, string subidlist);

        private string cLizenzschlussel = "";
        private string cProgrammVersion = "";
        private string cSoftware = "";
        /// <summary>
        /// Set by the caller. Together with keineGültigeTaxExportLizenz, it decides in FormClosing
        /// whether closing exits the application or just re-enables the owner.
        /// </summary>
        private bool NochKeineLizenz = false;
        /// <summary>
        /// Reset at the start of each lookup and set when any record's minimum version is above the
        /// running version; it keeps the save button disabled.
        /// </summary>
        private Boolean UpdateNotwendig = false;
        /// <summary>
        /// Starts true, so closing before any successful lookup counts as having no valid license.
        /// </summary>
        private Boolean keineGültigeTaxExportLizenz = true;
        private IContainer components = null;

        /// <summary>
        /// The fields are stored here but first used in the Load handler, after InitializeComponent
        /// has created the controls.
        /// </summary>
        public Lizenzubersicht(SqlConnection SQLInstanz, string cLizenzschlussel, string cProgrammVersion, string cSoftware, bool NochKeineLizenz)
        {
            this.SQLInstanz = SQLInstanz;
            this.cLizenzschlussel = cLizenzschlussel;
            this.cProgrammVersion = cProgrammVersion;
            this.cSoftware = cSoftware;
            this.NochKeineLizenz = NochKeineLizenz;
            InitializeComponent();
        }


        private void linkLabel_Lizenzverwaltung_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("https://www.softwarehaus.example/dokumentation-und-hilfe-fuer-taxexport/#a_Lizenzverwaltung");
        }

        /// <summary>
        /// Owner must be set before the dialog is shown, because the centering below reads its
        /// bounds.
        /// </summary>
        private void Lizenzubersicht_Load(object sender, EventArgs e)
        {
            // This centers the dialog over its owner.
            this.Left= Owner.Left + (Owner.Width - this.Width) / 2;
            this.Top = Owner.Top + (Owner.Height - this.Height) / 2;
     

            SetWindowTheme(listView.Handle, "explorer", null);

            textBox_Lizenzschlussel.Text = cLizenzschlussel;
            // A non-empty key triggers a network lookup as soon as the dialog opens.
            lese_Lizenzen();
            // This sets the save button from the row count and the key alone, replacing the state
            // lese_Lizenzen just left.
            if (listView.Items.Count > 0 && textBox_Lizenzschlussel.Text != "")
            {
                button_Speichern.Enabled = true;
            }
            else
            {
                button_Speichern.Enabled = false;
            }
        }


        private void button_Testen_Click(object sender, EventArgs e)
        {
            lese_Lizenzen();
        }

        /// <summary>
        /// The account dialog is shown modeless with this form as owner, and this form is then
        /// disabled.
        /// </summary>
        private void linkLabel_LizenzschlusselErstellen_MouseClick(object sender, MouseEventArgs e)
        {
            KundenkontoErstellen kundenkontoerstellen = new KundenkontoErstellen(cProgrammVersion);
            kundenkontoerstellen.Owner = this;
            kundenkontoerstellen.Show();
            this.Enabled = false;
        }

        private void button_Speichern_Click(object sender, EventArgs e)
        {
            try
            {
                // One batch removes every 'Lizenzschlüssel' setting and inserts one new row. If
                // both statements succeed, exactly one such row holds the key. The key is bound as
                // a parameter, not spliced into the SQL.
                SqlCommand SQLCmd = new SqlCommand("DELETE FROM em_tEinstellung WHERE cName = 'Lizenzschlüssel' INSERT INTO em_tEinstellung (kBenutzer, cTyp, cComputername, cName, cWert, dErstellt) VALUES (1, 'Boot', 'Lagerbestand zum Stichtag', 'Lizenzschlüssel', @cWert, GETDATE())", SQLInstanz);
                SQLCmd.Parameters.AddWithValue("@cWert", textBox_Lizenzschlussel.Text);
                SqlDataReader Sqlreader = SQLCmd.ExecuteReader();
                // An open reader would make the next command on this connection fail.
                Sqlreader.Close();
                ((Lagerbestand_zum_Stichtag.Hauptfenster)Owner).aktualisiere_Lizenz(textBox_Lizenzschlussel.Text);
                this.Close();

            }
            catch (Exception ex)
            {
                // Errors go only to the console: the user sees nothing and the dialog stays open.
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// This also runs when saving calls Close. So on a first run, saving a key whose "EM
        /// TaxExport" row is missing or expired ends the application.
        /// </summary>
        private void Lizenzubersicht_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.NochKeineLizenz && this.keineGültigeTaxExportLizenz)
            {
                // Under Mono, Application.Exit() raises FormClosing on this dialog again; that
                // second call must not exit again.
                if (e.CloseReason != CloseReason.ApplicationExitCall)
                {
                    Application.Exit();
                }
            }
            else
            {
                // Re-enables the owner window.
                this.Owner.Enabled = true;
            }
        }

        /// <summary>
        /// With an empty key nothing happens: the list and the save button keep their current
        /// state.
        /// </summary>
        void lese_Lizenzen()
        {
            if (textBox_Lizenzschlussel.Text != "")
            {
                listView.Items.Clear();
                UpdateNotwendig = false;
                keineGültigeTaxExportLizenz = true;



                String url = System.Configuration.ConfigurationManager.AppSettings["KundencenterApi"];


                // GetPost returns an empty string on failure. That splits into one empty record
                // with no software name, so no rows appear and saving is disabled.
                string result = Post.GetPost(url, "Lizenzanfrage", textBox_Lizenzschlussel.Text, "Version", cProgrammVersion);

                // The reply holds records separated by '|', and each record holds "name=value"
                // fields separated by ';'.
                string[] lizenzen = result.Split('|');

                foreach(String lizenz in lizenzen)
                {
                    String cLizenzSoftware = "";
                    String cLizenzMindestVersion = "-";
                    String cLizenzAktuelleVersion = "-";
                    String cLizenzHardware = "-";
                    String cLizenzTyp = "";
                    String dAblaufDatum = "-";
                    String nGesperrt = "Nein";


                    String[] lizenzteile = lizenz.Split(';');

                    foreach(String lizenzteil in lizenzteile)
                    {
                        // Fields are matched by substring. If a name occurs twice in a record, the
                        // last occurrence wins.
                        if(lizenzteil.Contains("cSoftware="))
                        {
                            cLizenzSoftware = lizenzteil.Replace("cSoftware=", "");
                        }

                        if(lizenzteil.Contains("cMindestVersion="))
                        {
                            cLizenzMindestVersion = lizenzteil.Replace("cMindestVersion=","");
                        }

                        if(lizenzteil.Contains("cAktuelleVersion="))
                        {
                            cLizenzAktuelleVersion = lizenzteil.Replace("cAktuelleVersion=","");
                        }

                        if (lizenzteil.Contains("cHardware="))
                        {
                            cLizenzHardware = lizenzteil.Replace("cHardware=","");
                        }

                        if(lizenzteil.Contains("cLizenzTyp="))
                        {
                            cLizenzTyp = lizenzteil.Replace("cLizenzTyp=","");
                        }

                        if(lizenzteil.Contains("dAblaufDatum="))
                        {
                            dAblaufDatum = lizenzteil.Replace("dAblaufDatum=","");
                        }

                        if(lizenzteil.Contains("nGesperrt="))
                        {
                            // Only the exact field "nGesperrt=1" shows "Ja". Any other value shows
                            // "Nein".
                            nGesperrt = (lizenzteil == "nGesperrt=1") ? "Ja" : "Nein";
                        }


                    }

                    Color cellcolor_CurrentVersion = Color.White;
                    Color cellcolor_MinVersion = Color.White;
                    Color cellcolor_ActVersion = Color.White;

                    if(cLizenzMindestVersion != "-")
                    {
                        // Versions are compared by removing the dots and parsing the rest as an
                        // integer. For example, "1.2.3" gives 123 and "1.3.0" gives 130, so 123 <
                        // 130 marks both cells OrangeRed. Text that is not numeric throws, and
                        // nothing here catches it.
                        int nCurVersion = Int32.Parse(cProgrammVersion.Replace(".",""));
                        int nMinVersion = Int32.Parse(cLizenzMindestVersion.Replace(".",""));
                        if(nCurVersion < nMinVersion)
                        {
                            cellcolor_CurrentVersion = Color.OrangeRed;
                            cellcolor_MinVersion = Color.OrangeRed;
                            // One record whose minimum version is not met blocks saving.
                            UpdateNotwendig = true;
                        }

                    }

                    // A newer current version only colors cells green; it never affects saving.
                    if(cLizenzAktuelleVersion != "-")
                    {
                        int nCurVersion = Int32.Parse(cProgrammVersion.Replace(".", ""));
                        int nActVersion = Int32.Parse(cLizenzAktuelleVersion.Replace(".", ""));
                        if (nCurVersion < nActVersion)
                        {
                            // This runs after the minimum check, so when both apply the "Deine
                            // Version" cell ends up LightGreen while the minimum cell stays
                            // OrangeRed.
                            cellcolor_CurrentVersion = Color.LightGreen;
                            cellcolor_ActVersion = Color.LightGreen;
                        }
                    }
                    // Records without a software name are dropped, for example the empty one left
                    // by a trailing '|'.
                    if(cLizenzSoftware != "")
                    {
                        ListViewItem lvItem = new ListViewItem();
                        // Without this, the item's style would override the per-cell back colors
                        // set below.
                        lvItem.UseItemStyleForSubItems = false;
                        lvItem.Text = cLizenzSoftware;
                        // "Deine Version" is filled only on the row whose software name equals the
                        // one passed in by the caller.
                        lvItem.SubItems.Add((this.cSoftware == cLizenzSoftware) ? cProgrammVersion : "").BackColor = cellcolor_CurrentVersion;
                        lvItem.SubItems.Add(cLizenzMindestVersion).BackColor = cellcolor_MinVersion;
                        lvItem.SubItems.Add(cLizenzAktuelleVersion).BackColor = cellcolor_ActVersion;
                        lvItem.SubItems.Add(cLizenzHardware);
                        lvItem.SubItems.Add(cLizenzTyp);
                        lvItem.SubItems.Add(dAblaufDatum);
                        lvItem.SubItems.Add(nGesperrt);
                        listView.Items.Add(lvItem);
                    }

                }

                if (listView.Items.Count > 0)
                {

                    //Prüfen ob TaxExport Lizenz vorliegt und ob die Lizenz nicht abgelaufen ist
                    for(int i = 0; i < listView.Items.Count; i++ )
                    {
                        // The check covers only rows named exactly "EM TaxExport". If no such row
                        // exists, the flag stays set from the start of this lookup.
                        if(listView.Items[i].Text == "EM TaxExport")
                        {
                            keineGültigeTaxExportLizenz = false;
                            // Index 6 is the expiry date column: the item text is index 0 and the
                            // added sub-items are 1 to 7 in the order written above. "-" means no
                            // expiry date was sent.
                            if (listView.Items[i].SubItems[6].Text != "-")
                            {
                                // DateTime.Parse uses the current culture. A date-only value
                                // parses to midnight, so the license counts as expired from the
                                // start of that day. With several matching rows, the last one
                                // decides.
                                if (DateTime.Now > DateTime.Parse(listView.Items[i].SubItems[6].Text))
                                {
                                    keineGültigeTaxExportLizenz = true;
                                }
                            }

                        }
                    }

                    button_Speichern.Enabled = true;
                    if(UpdateNotwendig)
                    {
                        button_Speichern.Enabled = false;
                    }
                }
                else
                {
                    button_Speichern.Enabled = false;
                }



            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The layout is a four-row table: a 60-pixel header, a 108-pixel key box, the list filling
        /// the rest, and an 80-pixel save box. The column order matches the sub-item indices used
        /// in lese_Lizenzen.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Lizenzubersicht));
            this.groupBox1 = new GroupBox();
            this.linkLabel_LizenzschlusselErstellen = new LinkLabel();
            this.label2 = new Label();
            this.button_Testen = new Button();
            this.textBox_Lizenzschlussel = new TextBox();
            this.label1 = new Label();
            this.groupBox2 = new GroupBox();
            this.button_Speichern = new Button();
            this.groupBox3 = new GroupBox();
            this.listView = new ListView();
            this.Modulname = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.columnHeader3 = new ColumnHeader();
            this.columnHeader4 = new ColumnHeader();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader7 = new ColumnHeader();
            this.columnHeader5 = new ColumnHeader();
            this.columnHeader6 = new ColumnHeader();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.panel2 = new Panel();
            this.linkLabel_Lizenzverwaltung = new LinkLabel();
            this.label6 = new Label();
            this.label5 = new Label();
            this.pictureBox2 = new PictureBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.linkLabel_LizenzschlusselErstellen);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.button_Testen);
            this.groupBox1.Controls.Add(this.textBox_Lizenzschlussel);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Dock = DockStyle.Fill;
            this.groupBox1.Location = new Point(3, 63);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new Padding(3, 3, 4, 5);
            this.groupBox1.Size = new Size(803, 102);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // linkLabel_LizenzschlusselErstellen
            // 
            this.linkLabel_LizenzschlusselErstellen.Location = new Point(212, 83);
            this.linkLabel_LizenzschlusselErstellen.Margin = new Padding(0, 0, 3, 0);
            this.linkLabel_LizenzschlusselErstellen.Name = "linkLabel_LizenzschlusselErstellen";
            this.linkLabel_LizenzschlusselErstellen.Size = new Size(345, 13);
            this.linkLabel_LizenzschlusselErstellen.TabIndex = 5;
            this.linkLabel_LizenzschlusselErstellen.TabStop = true;
            this.linkLabel_LizenzschlusselErstellen.Text = "Erstelle ein Kundenkonto und erhalte Deinen Lizenzschlüssel.";
            this.linkLabel_LizenzschlusselErstellen.MouseClick += new MouseEventHandler(this.linkLabel_LizenzschlusselErstellen_MouseClick);
            // 
            // label2
            // 
            this.label2.Location = new Point(16, 83);
            this.label2.Margin = new Padding(3, 0, 0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(196, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Du hast noch keinen Lizenzschlüssel?";
            // 
            // button_Testen
            // 
            this.button_Testen.Dock = DockStyle.Right;
            this.button_Testen.Location = new Point(682, 16);
            this.button_Testen.Name = "button_Testen";
            this.button_Testen.Size = new Size(117, 81);
            this.button_Testen.TabIndex = 2;
            this.button_Testen.Text = "Lizenz prüfen";
            this.button_Testen.UseVisualStyleBackColor = true;
            this.button_Testen.Click += new EventHandler(this.button_Testen_Click);
            // 
            // textBox_Lizenzschlussel
            // 
            this.textBox_Lizenzschlussel.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.textBox_Lizenzschlussel.Location = new Point(19, 50);
            this.textBox_Lizenzschlussel.Name = "textBox_Lizenzschlussel";
            this.textBox_Lizenzschlussel.Size = new Size(482, 26);
            this.textBox_Lizenzschlussel.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(16, 26);
            this.label1.Name = "label1";
            this.label1.Size = new Size(464, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Gib hier Deinen Lizenzschlüssel ein, damit EM TaxExport sich mit unerem Server verbinden kann:";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.button_Speichern);
            this.groupBox2.Dock = DockStyle.Fill;
            this.groupBox2.Location = new Point(3, 425);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new Padding(3, 3, 4, 5);
            this.groupBox2.Size = new Size(803, 74);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            // 
            // button_Speichern
            // 
            this.button_Speichern.Dock = DockStyle.Right;
            this.button_Speichern.Enabled = false;
            this.button_Speichern.Location = new Point(682, 16);
            this.button_Speichern.Name = "button_Speichern";
            this.button_Speichern.Size = new Size(117, 53);
            this.button_Speichern.TabIndex = 0;
            this.button_Speichern.Text = "Lizenz speichern";
            this.button_Speichern.UseVisualStyleBackColor = true;
            this.button_Speichern.Click += new EventHandler(this.button_Speichern_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.listView);
            this.groupBox3.Dock = DockStyle.Fill;
            this.groupBox3.Location = new Point(3, 171);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new Padding(5);
            this.groupBox3.Size = new Size(803, 248);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            // 
            // listView
            // 
            this.listView.BorderStyle = BorderStyle.FixedSingle;
            this.listView.Columns.AddRange(new ColumnHeader[] {
            this.Modulname,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader1,
            this.columnHeader7,
            this.columnHeader5,
            this.columnHeader6});
            this.listView.Dock = DockStyle.Fill;
            this.listView.FullRowSelect = true;
            this.listView.GridLines = true;
            this.listView.Location = new Point(5, 18);
            this.listView.MultiSelect = false;
            this.listView.Name = "listView";
            this.listView.Size = new Size(793, 225);
            this.listView.TabIndex = 0;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = View.Details;
            // 
            // Modulname
            // 
            this.Modulname.Text = "Modulname";
            this.Modulname.Width = 156;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Deine Version";
            this.columnHeader2.Width = 86;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Mindestversion";
            this.columnHeader3.Width = 89;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Aktuelle Version";
            this.columnHeader4.Width = 92;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Registriert für System";
            this.columnHeader1.Width = 118;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Lizenzart";
            this.columnHeader7.Width = 90;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Gültig bis";
            this.columnHeader5.Width = 81;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Gesperrt";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.groupBox2, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.groupBox1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.groupBox3, 0, 2);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Margin = new Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 60F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 108F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 80F));
            this.tableLayoutPanel1.Size = new Size(809, 502);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // panel2
            // 
            this.panel2.BackColor = Color.White;
            this.panel2.Controls.Add(this.linkLabel_Lizenzverwaltung);
            this.panel2.Controls.Add(this.label6);
            this.panel2.Controls.Add(this.label5);
            this.panel2.Controls.Add(this.pictureBox2);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Location = new Point(0, 0);
            this.panel2.Margin = new Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(809, 60);
            this.panel2.TabIndex = 3;
            // 
            // linkLabel_Lizenzverwaltung
            // 
            this.linkLabel_Lizenzverwaltung.AutoSize = true;
            this.linkLabel_Lizenzverwaltung.LinkColor = Color.SteelBlue;
            this.linkLabel_Lizenzverwaltung.Location = new Point(553, 33);
            this.linkLabel_Lizenzverwaltung.Name = "linkLabel_Lizenzverwaltung";
            this.linkLabel_Lizenzverwaltung.Size = new Size(79, 13);
            this.linkLabel_Lizenzverwaltung.TabIndex = 8;
            this.linkLabel_Lizenzverwaltung.TabStop = true;
            this.linkLabel_Lizenzverwaltung.Text = "Dokumentation";
            this.linkLabel_Lizenzverwaltung.VisitedLinkColor = Color.SteelBlue;
            this.linkLabel_Lizenzverwaltung.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel_Lizenzverwaltung_LinkClicked);
            // 
            // label6
            // 
            this.label6.ForeColor = SystemColors.GrayText;
            this.label6.Location = new Point(56, 33);
            this.label6.Name = "label6";
            this.label6.Size = new Size(500, 20);
            this.label6.TabIndex = 7;
            this.label6.Text = "Hier kannst Du Deinen Lizenzschlüssel eintragen und auch Deine Lizenzen sehen. Mehr dazu in unserer";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = Color.SteelBlue;
            this.label5.Location = new Point(56, 11);
            this.label5.Name = "label5";
            this.label5.Size = new Size(209, 18);
            this.label5.TabIndex = 6;
            this.label5.Text = "Übersicht über Deine Lizenzen";
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = Lagerbestand_zum_Stichtag.Properties.Resources.minelor_transparent_128;
            this.pictureBox2.Location = new Point(7, 5);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Size(43, 52);
            this.pictureBox2.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox2.TabIndex = 5;
            this.pictureBox2.TabStop = false;
            // 
            // Lizenzubersicht
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(809, 502);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Lizenzubersicht";
            this.Text = "Lizenzverwaltung";
            this.FormClosing += new FormClosingEventHandler(this.Lizenzubersicht_FormClosing);
            this.Load += new EventHandler(this.Lizenzubersicht_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Sends an HTML-form-style POST and returns the response body as text.
    /// </summary>
    class Post
    {
        /// <summary>
        /// Arguments come in name/value pairs. An odd count shows an error box and returns an empty
        /// string. Zero arguments leave postString empty, and the Remove below then throws outside
        /// the try.
        /// </summary>
        public static string GetPost(string Url, params string[] postdata)
        {
            string result = string.Empty;
            string postString = string.Empty;
            // ASCII encoding turns every non-ASCII character into '?' before sending.
            ASCIIEncoding encoding = new ASCIIEncoding();
            if (postdata.Length % 2 != 0)
            {

                MessageBox.Show("Parameters must be even , \"user\" , \"value\" , ... etc", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return string.Empty;

            }
            for (int i = 0; i < postdata.Length; i += 2)
            {

                // Names and values are inserted as given, with no URL encoding.
                postString += string.Format("&{0}={1}", postdata[i], postdata[i + 1]);

            }
            // This drops the leading '&'. For example, ("Lizenzanfrage","K","Version","1.2")
            // becomes "Lizenzanfrage=K&Version=1.2".
            postString = postString.Remove(0, 1);

            byte[] data = encoding.GetBytes(postString);

            try
            {

                WebRequest webrequest = WebRequest.Create(Url);

                webrequest.Method = "POST";

                webrequest.ContentType = "application/x-www-form-urlencoded";

                webrequest.ContentLength = data.Length;

                Stream stream = webrequest.GetRequestStream();

                stream.Write(data, 0, data.Length);

                stream.Close();

                

                // Connection failures and HTTP error statuses throw here and reach the catch
                // below.
                WebResponse response = webrequest.GetResponse();

                stream = response.GetResponseStream();

                StreamReader reader = new StreamReader(stream);

                result = reader.ReadToEnd();
                reader.Close();


            }

            catch (Exception ex)
            {

                // Every failure ends in an error box and an empty result, which callers see as a
                // reply with no records.
                MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);

            }

            return result;

        }
    }
}
