/*
 * Checks what the main window does at start with and without a stored key, and that closing the
 * dialog either ends the program or only frees the window, depending on whether a key was stored
 * at start.
 */
using System.Windows.Forms;
using Xunit;

public class Start
{
    [Fact]
    public void Ohne_gespeicherten_Schluessel_oeffnet_der_Dialog_ueber_dem_gesperrten_Hauptfenster()
    {
        var hauptfenster = Hilfe.Starte(null);

        Assert.True(Hilfe.Dialog(hauptfenster).Visible);
        Assert.False(hauptfenster.Enabled);
    }

    [Fact]
    public void Mit_gespeichertem_Schluessel_zeigt_erst_die_Lizenzverwaltung_ihn_und_fragt_ihn_ab()
    {
        var hauptfenster = Hilfe.Starte("K-123");
        Assert.Empty(hauptfenster.OwnedForms);

        var dialog = Hilfe.Lizenzverwaltung(hauptfenster);

        Assert.Equal("K-123", Hilfe.Element<TextBox>(dialog, "textBox_Lizenzschlussel").Text);
        // The dialog is expected to be centred horizontally on the main window: with Left 100,
        // Width 1000 and a dialog 400 wide, its Left is 400.
        Assert.Equal(hauptfenster.Left + (hauptfenster.Width - dialog.Width) / 2, dialog.Left);
        // Opening the dialog with a stored key is expected to post exactly one query.
        Assert.Single(Hilfe.Anfragen);
        Assert.False(hauptfenster.Enabled);
    }
}

public class Schliessen
{
    [Fact]
    public void Ohne_Lizenz_beim_Start_beendet_das_Schliessen_das_Programm()
    {
        var hauptfenster = Hilfe.Starte(null);

        Hilfe.Dialog(hauptfenster).Close();
        Hilfe.Warte();

        Assert.True(hauptfenster.IsDisposed);
    }

    [Fact]
    public void Mit_Lizenz_beim_Start_gibt_das_Schliessen_das_Hauptfenster_frei()
    {
        var hauptfenster = Hilfe.Starte("K-123");
        var dialog = Hilfe.Lizenzverwaltung(hauptfenster);

        dialog.Close();
        Hilfe.Warte();

        Assert.True(hauptfenster.Enabled);
        Assert.False(hauptfenster.IsDisposed);
    }
}
