/*
 * Fixes the licence dialog's expected behaviour through its controls. Pruefe opens the dialog,
 * types a key and clicks the check button; each test then reads the list, the cell colours, the
 * save button or the database. The fake API's reply is a set of records separated by '|', each a
 * list of name=value fields separated by ';'. Besides the listing, the tests cover saving blocked
 * by a required update, an empty key, closing after an expired licence with no key at start,
 * saving, and the account form.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MineLor;
using Xunit;

public class LizenzPruefen
{
    /// <summary>Opens the licence dialog with a stored key, types the key and clicks "Lizenz prüfen".</summary>
    public static Lizenzubersicht Pruefe(string cLizenzschlussel, string antwort, string gespeichert = "K-0")
    {
        var hauptfenster = Hilfe.Starte(gespeichert, antwort);
        // With no stored key, the dialog is already open from the Shown event; opening it from the
        // menu as well would leave two, and Dialog would throw.
        var dialog = gespeichert == null ? Hilfe.Dialog(hauptfenster) : Hilfe.Lizenzverwaltung(hauptfenster);
        Hilfe.Element<TextBox>(dialog, "textBox_Lizenzschlussel").Text = cLizenzschlussel;
        Hilfe.Element<Button>(dialog, "button_Testen").PerformClick();
        return dialog;
    }

    [Fact]
    public void Listet_die_Datensaetze_der_Antwort()
    {
        var dialog = Pruefe("K-2", "cSoftware=EM TaxExport;cMindestVersion=1.0.0;cAktuelleVersion=1.2.0;cHardware=PC-1;cLizenzTyp=Miete;dAblaufDatum=2020-01-31;nGesperrt=1|cSoftware=EM Lagerbestand;nGesperrt=0");

        var zeilen = Hilfe.Element<ListView>(dialog, "listView").Items.Cast<ListViewItem>()
            .Select(zeile => zeile.SubItems.Cast<ListViewItem.ListViewSubItem>().ToList()).ToList();
        Assert.Equal(new[] { "EM TaxExport", "1.0.0", "1.0.0", "1.2.0", "PC-1", "Miete", "2020-01-31", "Ja" }, zeilen[0].Select(zelle => zelle.Text));
        // A field missing from a record is expected as '-', except in the second and the
        // licence-type columns, which stay empty. The second column holds the program version only
        // for the record matching the software name the main window passes, and nGesperrt values 1
        // and 0 read Ja and Nein.
        Assert.Equal(new[] { "EM Lagerbestand", "", "-", "-", "-", "", "-", "Nein" }, zeilen[1].Select(zelle => zelle.Text));
        // With program version 1.0.0, minimum 1.0.0 and current 1.2.0, the three version cells are
        // expected to be green, white and green.
        Assert.Equal(new[] { Color.LightGreen, Color.White, Color.LightGreen }, zeilen[0].Skip(1).Take(3).Select(zelle => zelle.BackColor));
        Assert.Equal("Lizenzanfrage=K-2&Version=1.0.0", Hilfe.Anfragen.Last());
        Assert.True(Hilfe.Element<Button>(dialog, "button_Speichern").Enabled);
    }
}

public class Regeln
{
    [Fact]
    public void Ein_erforderliches_Update_eines_frueheren_Datensatzes_sperrt_das_Speichern()
    {
        var dialog = LizenzPruefen.Pruefe("K-3", "cSoftware=A;cMindestVersion=9.0.0|cSoftware=B;cMindestVersion=1.0.0");

        // A minimum of 9.0.0, above the program's 1.0.0, in the first record colours that cell
        // OrangeRed and keeps saving disabled, even though the later record makes no such demand.
        Assert.Equal(Color.OrangeRed, Hilfe.Element<ListView>(dialog, "listView").Items[0].SubItems[2].BackColor);
        Assert.False(Hilfe.Element<Button>(dialog, "button_Speichern").Enabled);
    }

    [Fact]
    public void Ein_leerer_Schluessel_fragt_nichts_ab_und_laesst_Liste_und_Knopf_stehen()
    {
        var dialog = LizenzPruefen.Pruefe("K-4", "cSoftware=EM Lagerbestand");
        int anfragen = Hilfe.Anfragen.Count;

        Hilfe.Element<TextBox>(dialog, "textBox_Lizenzschlussel").Text = "";
        Hilfe.Element<Button>(dialog, "button_Testen").PerformClick();

        // An empty key sends no request and leaves the list and the save button as the earlier
        // check set them.
        Assert.Equal(anfragen, Hilfe.Anfragen.Count);
        Assert.Single(Hilfe.Element<ListView>(dialog, "listView").Items);
        Assert.True(Hilfe.Element<Button>(dialog, "button_Speichern").Enabled);
    }

    [Fact]
    public void Eine_abgelaufene_TaxExport_Lizenz_ohne_Lizenz_beim_Start_beendet_beim_Schliessen()
    {
        var dialog = LizenzPruefen.Pruefe("K-5", "cSoftware=EM TaxExport;dAblaufDatum=2020-01-31", null);
        var hauptfenster = dialog.Owner;

        dialog.Close();
        Hilfe.Warte();

        Assert.True(hauptfenster.IsDisposed);
    }
}

public class LizenzSpeichern
{
    [Fact]
    public void Ersetzt_den_gespeicherten_Schluessel_und_gibt_ihn_dem_Hauptfenster()
    {
        var dialog = LizenzPruefen.Pruefe("K-NEU", "cSoftware=EM Lagerbestand");
        var hauptfenster = (Lagerbestand_zum_Stichtag.Hauptfenster)dialog.Owner;

        Hilfe.Element<Button>(dialog, "button_Speichern").PerformClick();
        Hilfe.Warte();

        Assert.Equal(1, System.Convert.ToInt32(Hilfe.Sql("SELECT COUNT(*) FROM em_tEinstellung WHERE cName = 'Lizenzschlüssel'")));
        Assert.Equal("K-NEU", Hilfe.Sql("SELECT cWert FROM em_tEinstellung WHERE cName = 'Lizenzschlüssel'"));
        Assert.True(dialog.IsDisposed);
        // Reopening from the menu shows the new key, yet the main window reads the database only
        // at construction, so the save must have handed the key over.
        dialog = Hilfe.Lizenzverwaltung(hauptfenster);
        Assert.Equal("K-NEU", Hilfe.Element<TextBox>(dialog, "textBox_Lizenzschlussel").Text);

        // A second save in the same session uses the same connection.
        Hilfe.Element<TextBox>(dialog, "textBox_Lizenzschlussel").Text = "K-2";
        Hilfe.Element<Button>(dialog, "button_Testen").PerformClick();
        Hilfe.Element<Button>(dialog, "button_Speichern").PerformClick();
        Assert.Equal("K-2", Hilfe.Sql("SELECT cWert FROM em_tEinstellung WHERE cName = 'Lizenzschlüssel'"));
    }
}

public class Kundenkonto
{
    [Fact]
    public void Das_Formular_sendet_die_Adresse_und_zeigt_die_Antwort()
    {
        var dialog = Hilfe.Lizenzverwaltung(Hilfe.Starte("K-6", "Konto angelegt"));
        int anfragen = Hilfe.Anfragen.Count;
        // LinkLabel has no PerformClick, so the protected OnMouseClick is invoked through
        // reflection, as for a left click.
        typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(dialog.Controls.Find("linkLabel_LizenzschlusselErstellen", true)[0], new object[] { new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
        var formular = dialog.OwnedForms.OfType<KundenkontoErstellen>().Single();
        Assert.False(dialog.Enabled);

        Hilfe.Element<Button>(formular, "button_Erstellen").PerformClick();
        Assert.Equal(anfragen, Hilfe.Anfragen.Count);

        Hilfe.Element<TextBox>(formular, "textBox_EMail").Text = "a@b.example";
        Hilfe.Element<Button>(formular, "button_Erstellen").PerformClick();
        Assert.Equal("Kundenkonto=a@b.example&Version=1.0.0", Hilfe.Anfragen.Last());
        Assert.Equal("Konto angelegt", Hilfe.Element<Label>(formular, "label_Antwort").Text);

        formular.Close();
        // Closing the account form enables the dialog again through the form's FormClosing
        // handler.
        Assert.True(dialog.Enabled);
    }
}
