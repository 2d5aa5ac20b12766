/*
 * Starts the program from a clean slate, with no app data folder, no saved folder registry key and
 * no server listening on the chosen port. It then checks that the folders and key are recreated,
 * that the title carries the version and that the connection error appears in the empty list.
 */
using System.IO;
using BrightIdeasSoftware;
using Xunit;

namespace AlphaEntryLogViewer.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartMakesTheAppFoldersAndShowsTheConnectionErrorInTheEmptyList()
        {
            if (Directory.Exists(GlobalClass.appDataPath))
            {
                Directory.Delete(GlobalClass.appDataPath, true);
            }
            WinRegistry.DeleteRegistryKey("appFolderLogViewer", null, null);
            GlobalClass.sqlServer = "127.0.0.1";
            // A port that was just free has no server behind it, so the connection is expected to
            // fail.
            GlobalClass.sqlPort = Ui.FreePort().ToString();
            GlobalClass.sqlUid = "sa";
            GlobalClass.sqlPwd = "nobody listens";

            Ui.Run(() =>
            {
                frmMain form = Ui.Start();
                System.Version ver = typeof(frmMain).Assembly.GetName().Version;
                // The title shows only the major, minor and build parts of the assembly version.
                Assert.Equal("AlphaEntry Log Viewer - v" + ver.Major + "." + ver.Minor + "." + ver.Build, form.Text);
                Assert.True(Directory.Exists(GlobalClass.appDataPath + "cache"));
                Assert.Equal(GlobalClass.appDataPath, WinRegistry.GetRegistryKey("appFolderLogViewer", null, null));
                Assert.NotEqual("", GlobalClass.lastDBConnectionError);
                Assert.False(GlobalClass.dbConnected);
                // The same error text stored in GlobalClass must be what the user sees in place of
                // rows.
                Assert.Equal(GlobalClass.lastDBConnectionError, Ui.Find<ObjectListView>(form, "oLstLogs").EmptyListMsg);
            });
        }
    }
}
