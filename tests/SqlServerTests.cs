/*
 * Each test gets its own server process. The constructor picks a port, starts python3 on
 * tds_server.py with that port and the temp folder, and blocks until the script prints a line.
 * Dispose kills the process and waits for it to exit.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using DbProviderLib;
using TestCaseModel;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs the stand-in SQL Server of stubs/sqlserver on a free loopback port for each test.
    /// </summary>
    public class SqlServerTests : IDisposable
    {
        private readonly Process server;
        private readonly int port;

        public SqlServerTests()
        {
            // Port 0 lets the system choose a free port; the listener is stopped at once so the
            // script can bind it.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "tds_server.py");
            ProcessStartInfo start = new ProcessStartInfo("python3", "\"" + script + "\" " + port + " \"" + Path.GetTempPath() + "\"");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            server = Process.Start(start);
            // The test waits for the script's first output line before it connects.
            server.StandardOutput.ReadLine();
        }

        public void Dispose()
        {
            server.Kill();
            server.WaitForExit();
        }

        [Fact]
        public void SqlServerExportHoldsEveryCaseOnceAfterExportingTwice()
        {
            TestCaseExporter exporter = new TestCaseExporter();
            exporter.TypeOfExport = TestCaseExporter.ExportType.MSSQL;
            // A new catalog name per test keeps tables from other runs out of the check.
            exporter.ConnectionString = "Data Source=127.0.0.1," + port + ";Initial Catalog=cases" + Guid.NewGuid().ToString("N") + ";User ID=tester;Password=secret";
            ExportTests.ExportTwiceAndReadBack(exporter, DbProviderFactory.DbType.MSSQL);
        }
    }
}
