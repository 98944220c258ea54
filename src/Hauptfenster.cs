/*
 * Opens the database connection named SQLInstanz in the config file and reads the stored licence
 * key from em_tEinstellung. Depending on that key, it opens the licence dialog at start; the
 * dialog is also always available from the Lizenzverwaltung menu. Each dialog is handed the same
 * open connection, the current key, the version and the software name, and the window disables
 * itself while the dialog is shown.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using MineLor;

namespace Lagerbestand_zum_Stichtag
{
    /// <summary>
    /// Main window. It keeps the SQL Server connection open and opens the licence dialog, at start
    /// when no key is stored.
    /// </summary>
    public class Hauptfenster : Form
    {
        SqlConnection SQLInstanz;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem lizenzverwaltungToolStripMenuItem;

        private string cLizenzschlussel = "";
        private string cProgrammVersion = "1.0.0";
        private string cSoftware = "EM TaxExport";
        private IContainer components = null;

        public Hauptfenster()
        {
            InitializeComponent();
            // A missing SQLInstanz entry makes the indexer give null, so this line throws; a
            // failed Open throws too, and either way no window is created.
            SQLInstanz = new SqlConnection(ConfigurationManager.ConnectionStrings["SQLInstanz"].ConnectionString);
            SQLInstanz.Open();
            SqlCommand SQLCmd = new SqlCommand("SELECT cWert FROM em_tEinstellung WHERE cName = @cName", SQLInstanz);
            SQLCmd.Parameters.AddWithValue("@cName", "Lizenzschlüssel");
            // No row and a NULL value both come back as an empty string, which the Shown handler
            // reads as no licence; with several rows, the first row's value is used.
            cLizenzschlussel = Convert.ToString(SQLCmd.ExecuteScalar());
        }

        public void aktualisiere_Lizenz(string cLizenzschlussel)
        {
            this.cLizenzschlussel = cLizenzschlussel;
        }

        private void zeige_Lizenzubersicht(bool NochKeineLizenz)
        {
            Lizenzubersicht lizenzubersicht = new Lizenzubersicht(SQLInstanz, cLizenzschlussel, cProgrammVersion, cSoftware, NochKeineLizenz);
            lizenzubersicht.Owner = this;
            lizenzubersicht.Show();
            // The main window stays disabled while the licence dialog is open.
            this.Enabled = false;
        }

        private void Hauptfenster_Shown(object sender, EventArgs e)
        {
            if (cLizenzschlussel == "")
            {
                zeige_Lizenzubersicht(true);
            }
        }

        private void lizenzverwaltungToolStripMenuItem_Click(object sender, EventArgs e)
        {
            zeige_Lizenzubersicht(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.menuStrip1 = new MenuStrip();
            this.lizenzverwaltungToolStripMenuItem = new ToolStripMenuItem();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new ToolStripItem[] {
            this.lizenzverwaltungToolStripMenuItem});
            this.menuStrip1.Location = new Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new Size(1000, 24);
            this.menuStrip1.TabIndex = 0;
            // 
            // lizenzverwaltungToolStripMenuItem
            // 
            this.lizenzverwaltungToolStripMenuItem.Name = "lizenzverwaltungToolStripMenuItem";
            this.lizenzverwaltungToolStripMenuItem.Size = new Size(110, 20);
            this.lizenzverwaltungToolStripMenuItem.Text = "Lizenzverwaltung";
            this.lizenzverwaltungToolStripMenuItem.Click += new EventHandler(this.lizenzverwaltungToolStripMenuItem_Click);
            // 
            // Hauptfenster
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1000, 600);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Hauptfenster";
            this.Text = "Lagerbestand zum Stichtag";
            this.Shown += new EventHandler(this.Hauptfenster_Shown);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
