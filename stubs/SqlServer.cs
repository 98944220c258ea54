// Stand-in for SQL Server, which cannot run here: a small TDS server on 127.0.0.1 that accepts any
// login and runs the T-SQL it receives on SQLite, keeping the data in a file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Data.Sqlite;

static class SqlServer
{
    static string Verbindung;
    static readonly byte[] Sortierung = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS

    public static void Starte(int port, string datei, string schema)
    {
        bool neu = !File.Exists(datei);
        Verbindung = "Data Source=" + datei;
        if (neu)
        {
            using var db = Oeffne();
            foreach (string teil in Teile(File.ReadAllText(schema)))
                new SqliteCommand(teil, db).ExecuteNonQuery();
        }
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(() => { while (true) { var client = listener.AcceptTcpClient(); new Thread(() => Sitzung(client)).Start(); } }).Start();
    }

    static SqliteConnection Oeffne()
    {
        var db = new SqliteConnection(Verbindung);
        db.Open();
        db.CreateFunction("GETDATE", () => DateTime.Now);
        return db;
    }

    // A T-SQL batch may hold several statements without ';'; it is split before each statement
    // keyword outside quotes and parentheses.
    static List<string> Teile(string sql)
    {
        var teile = new List<string>();
        int start = 0, tiefe = 0;
        foreach (Match m in Regex.Matches(sql, @"'(?:[^']|'')*'|\(|\)|;|\b(SELECT|INSERT|UPDATE|DELETE|CREATE|DROP)\b", RegexOptions.IgnoreCase))
        {
            if (m.Value == "(") tiefe++;
            else if (m.Value == ")") tiefe--;
            else if (tiefe == 0 && m.Value[0] != '\'')
            {
                teile.Add(sql.Substring(start, m.Index - start));
                start = m.Value == ";" ? m.Index + 1 : m.Index;
            }
        }
        teile.Add(sql.Substring(start));
        return teile.FindAll(t => t.Trim() != "");
    }

    // A fault in one session (a lost client, a request this stand-in does not read) ends only
    // that session.
    static void Sitzung(TcpClient client)
    {
        try { Bediene(client); }
        catch (Exception ex) { Console.WriteLine("SqlServer: " + ex.Message); }
        client.Close();
    }

    static void Bediene(TcpClient client)
    {
        using var stream = client.GetStream();
        using var db = Oeffne();
        var antwort = new BinaryWriter(new MemoryStream());
        while (true)
        {
            var (typ, daten) = LeseNachricht(stream);
            if (daten == null) break;
            var leser = new BinaryReader(new MemoryStream(daten), Encoding.Unicode);
            antwort.BaseStream.SetLength(0);
            if (typ == 0x12) // PRELOGIN: version, and encryption not supported (no TLS)
                antwort.Write(new byte[] { 0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 16, 0, 0, 0, 0, 0, 0x02 });
            else if (typ == 0x10) // LOGIN7: any login is accepted
            {
                Token(antwort, 0xE3, w => { w.Write((byte)7); w.Write((byte)5); w.Write(Sortierung); w.Write((byte)0); });
                Token(antwort, 0xAD, w => { w.Write((byte)1); w.Write(new byte[] { 0x74, 0, 0, 4 }); BVarChar(w, "SqlServer"); w.Write(new byte[] { 16, 0, 0, 0 }); });
                Done(antwort, 0xFD, 0, 0);
            }
            else if (typ == 0x01) // SQL batch
            {
                leser.ReadBytes(leser.ReadInt32() - 4);
                Fuehre(db, antwort, Encoding.Unicode.GetString(leser.ReadBytes(daten.Length)), new List<KeyValuePair<string, string>>(), 0xFD);
            }
            else if (typ == 0x03) // RPC: sp_executesql with statement, declarations and parameters
            {
                leser.ReadBytes(leser.ReadInt32() - 4);
                // Only calls by procedure number are read; a call by name throws and ends the
                // session, whereas SQL Server accepts both.
                if (leser.ReadUInt16() == 0xFFFF) leser.ReadUInt16(); else throw new NotSupportedException("RPC");
                leser.ReadUInt16();
                var werte = new List<KeyValuePair<string, string>>();
                while (leser.BaseStream.Position < daten.Length)
                {
                    string name = new string(leser.ReadChars(leser.ReadByte()));
                    leser.ReadByte();
                    if (leser.ReadByte() != 0xE7) throw new NotSupportedException("Parametertyp");
                    leser.ReadBytes(7);
                    int laenge = leser.ReadUInt16();
                    werte.Add(new(name, laenge == 0xFFFF ? null : Encoding.Unicode.GetString(leser.ReadBytes(laenge))));
                }
                Fuehre(db, antwort, werte[0].Value, werte.GetRange(2, werte.Count - 2), 0xFF);
                Done(antwort, 0xFE, 0, 0);
            }
            else break;
            SendeNachricht(stream, ((MemoryStream)antwort.BaseStream).ToArray());
        }
    }

    static void Fuehre(SqliteConnection db, BinaryWriter antwort, string sql, List<KeyValuePair<string, string>> parameter, byte done)
    {
        var teile = Teile(sql);
        for (int i = 0; i < teile.Count; i++)
        {
            ushort mehr = (ushort)(i < teile.Count - 1 || done == 0xFF ? 0x01 : 0x00);
            try
            {
                var befehl = new SqliteCommand(teile[i], db);
                foreach (var p in parameter)
                    if (teile[i].Contains(p.Key)) befehl.Parameters.AddWithValue(p.Key, (object)p.Value ?? DBNull.Value);
                using var reader = befehl.ExecuteReader();
                long zeilen = 0;
                if (reader.FieldCount > 0)
                {
                    Token(antwort, 0x81, null);
                    antwort.Write((ushort)reader.FieldCount);
                    for (int s = 0; s < reader.FieldCount; s++)
                    {
                        // Every column is announced as nvarchar and every value is sent as its
                        // invariant-culture text, so a COUNT(*) reaches the client as a string;
                        // SQL Server, by contrast, sends each column in its own type.
                        antwort.Write(0); antwort.Write((ushort)1); antwort.Write((byte)0xE7); antwort.Write((ushort)8000); antwort.Write(Sortierung);
                        BVarChar(antwort, reader.GetName(s));
                    }
                    for (; reader.Read(); zeilen++)
                    {
                        antwort.Write((byte)0xD1);
                        for (int s = 0; s < reader.FieldCount; s++)
                        {
                            if (reader.IsDBNull(s)) { antwort.Write((ushort)0xFFFF); continue; }
                            byte[] wert = Encoding.Unicode.GetBytes(Convert.ToString(reader.GetValue(s), CultureInfo.InvariantCulture));
                            antwort.Write((ushort)wert.Length); antwort.Write(wert);
                        }
                    }
                }
                else zeilen = reader.RecordsAffected;
                Done(antwort, done, (ushort)(mehr | 0x10), zeilen);
            }
            catch (SqliteException ex)
            {
                Token(antwort, 0xAA, w =>
                {
                    // Any SQLite failure goes out as error 50000 with severity 16 and SQLite's
                    // message; SQL Server, by contrast, reports the number and severity of the
                    // actual error.
                    w.Write(50000); w.Write((byte)1); w.Write((byte)16);
                    w.Write((ushort)ex.Message.Length); w.Write(Encoding.Unicode.GetBytes(ex.Message));
                    BVarChar(w, "SqlServer"); BVarChar(w, ""); w.Write(1);
                });
                Done(antwort, done, (ushort)(mehr | 0x02), 0);
            }
        }
    }

    static void Token(BinaryWriter w, byte typ, Action<BinaryWriter> inhalt)
    {
        w.Write(typ);
        if (inhalt == null) return;
        var teil = new BinaryWriter(new MemoryStream());
        inhalt(teil);
        byte[] daten = ((MemoryStream)teil.BaseStream).ToArray();
        w.Write((ushort)daten.Length);
        w.Write(daten);
    }

    static void Done(BinaryWriter w, byte typ, ushort status, long zeilen)
    {
        w.Write(typ); w.Write(status); w.Write((ushort)0); w.Write(zeilen);
    }

    static void BVarChar(BinaryWriter w, string text)
    {
        w.Write((byte)text.Length);
        w.Write(Encoding.Unicode.GetBytes(text));
    }

    // A message is one or more packets of an 8-byte header and data; the last has status 1.
    static (byte, byte[]) LeseNachricht(Stream stream)
    {
        var daten = new MemoryStream();
        byte[] kopf = new byte[8];
        byte typ = 0;
        do
        {
            if (!Lese(stream, kopf)) return (0, null);
            typ = kopf[0];
            byte[] teil = new byte[(kopf[2] << 8 | kopf[3]) - 8];
            if (!Lese(stream, teil)) return (0, null);
            daten.Write(teil);
        } while ((kopf[1] & 1) == 0);
        return (typ, daten.ToArray());
    }

    static bool Lese(Stream stream, byte[] puffer)
    {
        for (int n = 0, gelesen; n < puffer.Length; n += gelesen)
            if ((gelesen = stream.Read(puffer, n, puffer.Length - n)) == 0) return false;
        return true;
    }

    static void SendeNachricht(Stream stream, byte[] daten)
    {
        int pos = 0, paket = 1;
        do
        {
            int laenge = Math.Min(4088, daten.Length - pos);
            bool letztes = pos + laenge == daten.Length;
            stream.Write(new byte[] { 0x04, (byte)(letztes ? 1 : 0), (byte)((laenge + 8) >> 8), (byte)(laenge + 8), 0, 0, (byte)paket++, 0 });
            stream.Write(daten, pos, laenge);
            pos += laenge;
        } while (pos < daten.Length);
    }
}
