/*
 * Gives each test class a private database server: builds the project in stubs/SqlServer once per
 * run, then starts it on a free loopback port. It gets a new temporary database file created from
 * src/Database/AlphaEntry.sql. Login points GlobalClass's connection settings at that server, so
 * every query the program makes goes there. Seed, Exec and Scalar fill and read the database
 * through the program's own GlobalClass.SQLExecute and DatabaseConnection.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace AlphaEntryLogViewer.Tests
{
    /// <summary>
    /// Builds and starts the SQL Server stand-in on a free loopback port with a fresh database
    /// file, points the program's saved login at it, and stops it when disposed.
    /// </summary>
    public class SqlStandIn : IDisposable
    {
        public const string User = "sa";
        public const string Password = "secret1";
        public readonly int Port = Ui.FreePort();
        /// <summary>
        /// Static, so the build runs only once for all instances in a test run.
        /// </summary>
        static bool built;
        readonly Process process;

        public SqlStandIn()
        {
            string root = Ui.RepoRoot();
            if (!built)
            {
                Process build = Process.Start(new ProcessStartInfo("dotnet", "build stubs/SqlServer -nologo -v q") { WorkingDirectory = root, UseShellExecute = false });
                build.WaitForExit();
                Assert.Equal(0, build.ExitCode);
                built = true;
            }
            string dll = Path.Combine(root, "stubs", "SqlServer", "bin", "Debug", "net10.0", "SqlServer.dll");
            // A new file name for each instance means every test starts from an empty database.
            string dbFile = Path.Combine(Path.GetTempPath(), "alphaentry-test-" + Guid.NewGuid().ToString("N") + ".db");
            string schema = Path.Combine(root, "src", "Database", "AlphaEntry.sql");
            process = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" " + Port + " \"" + dbFile + "\" " + User + " " + Password + " \"" + schema + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            string line;
            // Blocks until the server prints a line containing "listening". If the process exits
            // first, ReadLine returns null and the following assert fails.
            while ((line = process.StandardOutput.ReadLine()) != null && !line.Contains("listening")) { }
            Assert.NotNull(line);
            Login(Password);
        }

        /// <summary>
        /// The password is a parameter so a test can point the program at the server with a wrong
        /// password and later switch back.
        /// </summary>
        public void Login(string password)
        {
            GlobalClass.sqlServer = "127.0.0.1";
            GlobalClass.sqlPort = Port.ToString();
            GlobalClass.sqlUid = User;
            GlobalClass.sqlPwd = password;
        }

        /// <summary>
        /// A small building: residents and staff, two entries, a package, and logs of today (one a
        /// day earlier), ids 1 to 6 in that order.
        /// </summary>
        public void Seed()
        {
            // The log rows use today's date so that they fall within a filter on today.
            string today = DateTime.Today.ToString("yyyy-MM-dd");
            Exec("Insert Into Settings (name) Values ('Maple Tower')");
            Exec("Insert Into Names (firstName, lastName, company, suite, resType, hide, sortField) Values " +
                 "('Ann', 'Smith', '', '101', 'R', 0, 'b'), ('', '', 'Acme Cleaning', '', 'S', 0, 'e'), ('Bob', '', '', '205', 'R', 0, 'c'), " +
                 "('Hid', 'Den', '', '9', 'R', 1, 'd'), ('', 'O''Brien', '', '', 'R', 0, 'a')");
            Exec("Insert Into Entries (entryId, entryName) Values (1, 'Front Door'), (2, 'Garage')");
            Exec("Insert Into Packages_Types (PackageTypeLongName) Values ('Box')");
            Exec("Insert Into Packages (trackingCode, PackageType) Values ('1Z999', 1)");
            Exec("Insert Into Logs (entryId, residentId, aDateTime, action, data) Values " +
                 "(1, 1, '" + today + " 00:01:00.000', 'Tenant Access', 'door'), " +
                 "(1, 2, '" + today + " 00:02:00.000', 'Invalid Tenant Access', ''), " +
                 "(2, 3, '" + today + " 00:03:00.000', 'Package Delivery', '1'), " +
                 "(2, 0, '" + DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd") + " 12:00:00.000', 'Entry Started', ''), " +
                 "(1, 5, '" + today + " 00:05:00.000', 'No Dialtone', ''), " +
                 "(2, 0, '" + today + " 00:06:00.000', 'EC', 'lobby')");
        }

        public void Exec(string sql)
        {
            // The SQL text is the failure message, so a failing insert shows which statement
            // broke.
            Assert.True(GlobalClass.SQLExecute(sql), sql);
        }

        public object Scalar(string sql)
        {
            // Uses the program's own connection class so the query reaches the server that Login
            // set. The connection is disposed even if the query throws.
            SqlConnection cn = new DatabaseConnection().cn;
            try { return new SqlCommand(sql, cn).ExecuteScalar(); }
            finally { cn.Dispose(); }
        }

        public void Dispose()
        {
            // Errors are ignored, for example when the process has already exited.
            try { process.Kill(); }
            catch { }
        }
    }
}
