/*
 * Starts a separate SqlServer.dll process under dotnet on the port taken from the "TelvoNex"
 * connection string, waits for its first output line, and then runs TelvoNex.sql through a
 * DataAccessAgency to create the schema. xUnit builds one instance for the "SqlServer" collection,
 * and parallelization is off for the assembly, so tests that use it run one after another against
 * the same database. Dispose clears the pooled connections, signals the process to stop and waits
 * for it to exit.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using ElsaNo.DataAccess;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Starts stubs/SqlServer on the port of the configured connection string and applies the DAL's schema.</summary>
    public sealed class SqlServerFixture : IDisposable
    {
        public static string ConnectionString
        {
            get { return ConfigurationManager.ConnectionStrings["TelvoNex"].ConnectionString; }
        }

        private readonly Process m_Server;

        public SqlServerFixture()
        {
            // The DataSource must have the form "host,port". Split(',')[1] picks the port, so
            // "localhost,14333" gives "14333", and a DataSource with no comma throws here.
            string port = new SqlConnectionStringBuilder(ConnectionString).DataSource.Split(',')[1];
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(dir, "sqlserver", "SqlServer.dll") + "\" " + port)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            m_Server = Process.Start(start);
            // ReadLine blocks until the process prints its first line. A null line means its
            // output closed before it printed anything.
            string line = m_Server.StandardOutput.ReadLine();
            if (line == null || !line.StartsWith("listening")) throw new InvalidOperationException("The SQL Server stand-in did not start.");

            // The schema script runs only after the "listening" line has arrived, so the first
            // connection does not race the server's startup.
            NewAgency().ExecuteNonQuery(File.ReadAllText(Path.Combine(dir, "TelvoNex.sql")));
        }

        public static DataAccessAgency NewAgency()
        {
            // The server, database, user and password arguments are null; everything comes from
            // the full connection string passed last.
            return new DataAccessAgency(new MsSqlServerConnection(ConnectionType.SqlClient, null, null, null, null, ConnectionString));
        }

        /// <summary>Empties tables whose whole content a test reads.</summary>
        public static void Clear(params string[] tables)
        {
            // Table names are concatenated into the SQL unquoted, so callers pass literal table
            // names only.
            foreach (string table in tables) NewAgency().ExecuteNonQuery("delete from " + table);
        }

        public void Dispose()
        {
            // Pooled connections are dropped before the server stops, so none are left open to a
            // process that is gone.
            SqlConnection.ClearAllPools();
            // SIGTERM, so that the stand-in deletes its temporary database on the way out.
            if (!m_Server.HasExited) Process.Start("kill", m_Server.Id.ToString()).WaitForExit();
            // The wait is capped at ten seconds. If the process is still running after that,
            // Dispose continues and releases the handle anyway.
            m_Server.WaitForExit(10000);
            m_Server.Dispose();
        }
    }

    /// <summary>
    /// TableTests opts into this shared fixture by naming the same string in
    /// [Collection("SqlServer")].
    /// </summary>
    [CollectionDefinition("SqlServer")]
    public class SqlServerCollection : ICollectionFixture<SqlServerFixture> { }
}
