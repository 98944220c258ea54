// Stand-in for the customer-centre API (the licence server), which cannot be reached here: a
// small HTTP server on 127.0.0.1 that prints each posted form and always refuses. A licence
// request (Lizenzanfrage) gets an empty reply, so no key has a licence; an account request
// (Kundenkonto) gets a one-line refusal.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

static class Kundencenter
{
    public static void Starte(string adresse)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add(adresse);
        listener.Start();
        new Thread(() =>
        {
            while (true)
            {
                var anfrage = listener.GetContext();
                var felder = HttpUtility.ParseQueryString(new StreamReader(anfrage.Request.InputStream).ReadToEnd());
                foreach (string name in felder)
                    Console.WriteLine("Kundencenter: " + name + " = " + felder[name]);
                string antwort = felder["Kundenkonto"] == null ? "" : "Abgelehnt: für " + felder["Kundenkonto"] + " wird hier kein Kundenkonto erstellt.";
                anfrage.Response.OutputStream.Write(Encoding.UTF8.GetBytes(antwort));
                anfrage.Response.Close();
            }
        }).Start();
    }
}
