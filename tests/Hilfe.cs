/*
 * Test helpers that drive the real forms on the test thread, where no message loop runs. Starte
 * resets the open forms, the fake API's reply and request log and the stored key, then shows a
 * fresh main window. Warte pumps messages so that handlers such as Shown and closing actually run.
 * The listener starts once, from the static constructor, at the same address the program posts to.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Lagerbestand_zum_Stichtag;
using MineLor;
using Xunit;

// The tests share the forms' thread state and the stand-in's table.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program's main window against the SQL Server stand-in, and serves the tests' own
/// customer-centre API: it answers with Antwort and records each posted form in Anfragen.
/// </summary>
static class Hilfe
{
    public static string Antwort = "";
    public static readonly List<string> Anfragen = new List<string>();

    static Hilfe()
    {
        var api = new HttpListener();
        api.Prefixes.Add(ConfigurationManager.AppSettings["KundencenterApi"]);
        api.Start();
        new Thread(() =>
        {
            while (true)
            {
                var anfrage = api.GetContext();
                // The listener thread adds entries while tests read and clear the list, hence the
                // lock on both sides.
                lock (Anfragen) Anfragen.Add(new StreamReader(anfrage.Request.InputStream).ReadToEnd());
                byte[] antwort = Encoding.UTF8.GetBytes(Antwort);
                anfrage.Response.OutputStream.Write(antwort, 0, antwort.Length);
                anfrage.Response.Close();
            }
        }) { IsBackground = true }.Start();
    }

    public static object Sql(string sql, string cWert = "")
    {
        using (var SQLInstanz = new SqlConnection(ConfigurationManager.ConnectionStrings["SQLInstanz"].ConnectionString))
        {
            SQLInstanz.Open();
            var SQLCmd = new SqlCommand(sql, SQLInstanz);
            SQLCmd.Parameters.AddWithValue("@cWert", cWert);
            return SQLCmd.ExecuteScalar();
        }
    }

    /// <summary>Stores the key (none for null) and shows a new main window.</summary>
    public static Hauptfenster Starte(string cLizenzschlussel, string antwort = "")
    {
        // The forms are copied to a list first, since disposing a form removes it from OpenForms
        // during the loop.
        foreach (Form form in Application.OpenForms.Cast<Form>().ToList()) form.Dispose();
        Antwort = antwort;
        lock (Anfragen) Anfragen.Clear();
        // Deleting first leaves at most one key row, which the save test counts.
        Sql("DELETE FROM em_tEinstellung WHERE cName = 'Lizenzschlüssel'");
        if (cLizenzschlussel != null)
            Sql("INSERT INTO em_tEinstellung (kBenutzer, cTyp, cComputername, cName, cWert, dErstellt) VALUES (1, 'Boot', 'Test', 'Lizenzschlüssel', @cWert, GETDATE())", cLizenzschlussel);
        var hauptfenster = new Hauptfenster();
        hauptfenster.Show();
        Warte();
        return hauptfenster;
    }

    public static void Warte()
    {
        // Ten rounds of 20 ms, about 200 ms in all, give posted work such as the Shown event time
        // to run.
        for (int i = 0; i < 10; i++)
        {
            Application.DoEvents();
            Thread.Sleep(20);
        }
    }

    public static Lizenzubersicht Lizenzverwaltung(Hauptfenster hauptfenster)
    {
        ((MenuStrip)hauptfenster.Controls["menuStrip1"]).Items["lizenzverwaltungToolStripMenuItem"].PerformClick();
        Warte();
        return Dialog(hauptfenster);
    }

    public static Lizenzubersicht Dialog(Hauptfenster hauptfenster)
    {
        // Single throws when the window owns no dialog or more than one.
        return hauptfenster.OwnedForms.OfType<Lizenzubersicht>().Single();
    }

    public static T Element<T>(Form form, string name) where T : Control
    {
        return (T)form.Controls.Find(name, true).Single();
    }
}
