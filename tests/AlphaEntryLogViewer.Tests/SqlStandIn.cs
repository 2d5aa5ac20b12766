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
            string dbFile = Path.Combine(Path.GetTempPath(), "alphaentry-test-" + Guid.NewGuid().ToString("N") + ".db");
            string schema = Path.Combine(root, "src", "Database", "AlphaEntry.sql");
            process = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" " + Port + " \"" + dbFile + "\" " + User + " " + Password + " \"" + schema + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            string line;
            while ((line = process.StandardOutput.ReadLine()) != null && !line.Contains("listening")) { }
            Assert.NotNull(line);
            Login(Password);
        }

        public void Login(string password)
        {
            GlobalClass.sqlServer = "127.0.0.1";
            GlobalClass.sqlPort = Port.ToString();
            GlobalClass.sqlUid = User;
            GlobalClass.sqlPwd = password;
        }

        public void Exec(string sql)
        {
            Assert.True(GlobalClass.SQLExecute(sql), sql);
        }

        public object Scalar(string sql)
        {
            SqlConnection cn = new DatabaseConnection().cn;
            try { return new SqlCommand(sql, cn).ExecuteScalar(); }
            finally { cn.Dispose(); }
        }

        public void Dispose()
        {
            try { process.Kill(); }
            catch { }
        }
    }
}
