// Starts the stand-ins of this folder on 127.0.0.1 and runs until it is stopped.
// Arguments: the SQLite data file and the schema file of the SQL Server stand-in.
using System.Threading;

static class Program
{
    static void Main(string[] args)
    {
        Kundencenter.Starte("http://127.0.0.1:8780/");
        SqlServer.Starte(1433, args[0], args[1]);
        Thread.Sleep(Timeout.Infinite);
    }
}
