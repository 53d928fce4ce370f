// SQL Server stand-in (not SQL Server): a small TDS 7.4 listener on 127.0.0.1 that lets Mono's
// SqlClient log in, run SQL batches and transactions, and read results, for the tests and the
// example of this project. Storage and queries go to SQLite (Microsoft.Data.Sqlite) in a fresh
// database file per start; TSql rewrites the few T-SQL forms this project's code writes.
// Usage: dotnet SqlServer.dll PORT [DATABASE-FILE]
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 1 || !int.TryParse(args[0], out int port))
        {
            Console.Error.WriteLine("usage: SqlServer PORT [DATABASE-FILE]");
            return 2;
        }
        bool temporary = args.Length < 2;
        string file = temporary ? Path.Combine(Path.GetTempPath(), "sqlserver-standin-" + Guid.NewGuid() + ".db") : args[1];
        string connectionString = new SqliteConnectionStringBuilder { DataSource = file, DefaultTimeout = 30 }.ToString();
        using (var init = new SqliteConnection(connectionString))
        {
            init.Open();
            using var wal = init.CreateCommand();
            wal.CommandText = "PRAGMA journal_mode=WAL";
            wal.ExecuteNonQuery();
        }
        // Stopped by SIGTERM or SIGINT (ProcessExit was not seen to run on them here).
        var stops = new List<PosixSignalRegistration>();
        if (temporary)
            foreach (PosixSignal signal in new[] { PosixSignal.SIGTERM, PosixSignal.SIGINT })
                stops.Add(PosixSignalRegistration.Create(signal, _ =>
                {
                    foreach (string f in new[] { file, file + "-wal", file + "-shm" })
                        try { File.Delete(f); } catch (IOException) { }
                }));

        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("listening on 127.0.0.1:" + port + ", data in " + file);
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            new Thread(() => new Session(client, connectionString).Run()) { IsBackground = true }.Start();
        }
    }
}
