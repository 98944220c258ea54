/*
 * Posts the entered e-mail address together with the program version to the URL in the
 * KundencenterApi setting and shows the reply text as it comes. Its owner is enabled again on
 * closing, so the form must be shown with Owner set, or closing throws.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace MineLor
{
    /// <summary>
    /// Form that asks the customer-centre API for a customer account for the entered e-mail
    /// address and shows the reply.
    /// </summary>
    public class KundenkontoErstellen : Form
    {
        private Label label1;
        private TextBox textBox_EMail;
        private Button button_Erstellen;
        private Label label_Antwort;

        private string cProgrammVersion = "";
        private IContainer components = null;

        public KundenkontoErstellen(string cProgrammVersion)
        {
            this.cProgrammVersion = cProgrammVersion;
            InitializeComponent();
        }

        private void button_Erstellen_Click(object sender, EventArgs e)
        {
            // With an empty address nothing is sent.
            if (textBox_EMail.Text != "")
            {
                // Only an empty box is skipped, so an address made of spaces is still sent; the
                // tests expect the body Kundenkonto=address&Version=version.
                String url = ConfigurationManager.AppSettings["KundencenterApi"];
                label_Antwort.Text = Post.GetPost(url, "Kundenkonto", textBox_EMail.Text, "Version", cProgrammVersion);
            }
        }

        private void KundenkontoErstellen_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.Owner.Enabled = true;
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
            this.label1 = new Label();
            this.textBox_EMail = new TextBox();
            this.button_Erstellen = new Button();
            this.label_Antwort = new Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(16, 16);
            this.label1.Name = "label1";
            this.label1.Size = new Size(300, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Gib hier Deine E-Mail-Adresse ein, wir senden Dir Deinen Lizenzschlüssel:";
            // 
            // textBox_EMail
            // 
            this.textBox_EMail.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.textBox_EMail.Location = new Point(19, 40);
            this.textBox_EMail.Name = "textBox_EMail";
            this.textBox_EMail.Size = new Size(330, 26);
            this.textBox_EMail.TabIndex = 1;
            // 
            // button_Erstellen
            // 
            this.button_Erstellen.Location = new Point(360, 40);
            this.button_Erstellen.Name = "button_Erstellen";
            this.button_Erstellen.Size = new Size(140, 26);
            this.button_Erstellen.TabIndex = 2;
            this.button_Erstellen.Text = "Kundenkonto erstellen";
            this.button_Erstellen.UseVisualStyleBackColor = true;
            this.button_Erstellen.Click += new EventHandler(this.button_Erstellen_Click);
            // 
            // label_Antwort
            // 
            this.label_Antwort.Location = new Point(16, 80);
            this.label_Antwort.Name = "label_Antwort";
            this.label_Antwort.Size = new Size(484, 40);
            this.label_Antwort.TabIndex = 3;
            // 
            // KundenkontoErstellen
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(516, 130);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox_EMail);
            this.Controls.Add(this.button_Erstellen);
            this.Controls.Add(this.label_Antwort);
            this.Name = "KundenkontoErstellen";
            this.Text = "Kundenkonto erstellen";
            this.FormClosing += new FormClosingEventHandler(this.KundenkontoErstellen_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
