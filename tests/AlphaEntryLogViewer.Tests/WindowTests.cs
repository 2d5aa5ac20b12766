/*
 * Checks two things the main form does at start: it saves, restores and clamps its window position
 * through registry values, and it removes cached photos older than six months. The constructor
 * clears the saved window values and points the program at a port with no server, so no database
 * is involved.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace AlphaEntryLogViewer.Tests
{
    public class WindowTests
    {
        public WindowTests()
        {
            // Removing the saved width, height, position and the M value makes the first form open
            // at its designed size.
            foreach (string name in new[] { "W", "H", "X", "Y", "M" })
            {
                WinRegistry.DeleteRegistryKey("LogViewer" + name, null, null);
            }
            GlobalClass.sqlServer = "127.0.0.1";
            GlobalClass.sqlPort = Ui.FreePort().ToString();
            GlobalClass.sqlPwd = "nobody listens";
        }

        [Fact]
        public void TheWindowPlaceIsSavedAndRestoredAndKeptOnScreen()
        {
            Ui.Run(() =>
            {
                frmMain form = new frmMain();
                Size designed = form.Size;
                form.Show();
                Ui.Pump(300);
                Assert.Equal(designed, form.Size);
                form.Bounds = new Rectangle(40, 50, 1000, 500);
                // Raising OnResizeEnd stands in for the user finishing a move or resize, which is
                // when the bounds are saved.
                Ui.Raise(form, "OnResizeEnd", EventArgs.Empty);
                form.Dispose();

                form = Ui.Start();
                Assert.Equal(new Rectangle(40, 50, 1000, 500), form.Bounds);
                // The M value is expected to be "False", since the window was saved while not
                // maximized.
                Assert.Equal(false.ToString(), WinRegistry.GetRegistryKey("LogViewerM", null, null).ToString());
                form.Dispose();

                // With X at 100000 and Y at -300, the saved position lies off-screen.
                WinRegistry.SetRegistryKey("LogViewerX", 100000, null, null);
                WinRegistry.SetRegistryKey("LogViewerY", -300, null, null);
                form = Ui.Start();
                // X is pulled back so the right edge meets the virtual screen's width, and Y is
                // raised to 0.
                Assert.Equal(SystemInformation.VirtualScreen.Width - form.Width, form.Left);
                Assert.Equal(0, form.Top);
            });
        }

        [Fact]
        public void CachedPhotosOlderThanSixMonthsAreRemovedAtStart()
        {
            string cache = GlobalClass.appDataPath + "cache" + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(cache);
            File.WriteAllText(cache + "log901_1.jpg", "old");
            // The seven-month-old file must be deleted at start, while the five-month-old file on
            // the next lines must survive the six-month cutoff.
            File.SetLastWriteTime(cache + "log901_1.jpg", DateTime.Now.AddMonths(-7));
            File.WriteAllText(cache + "log902_1.jpg", "new");
            File.SetLastWriteTime(cache + "log902_1.jpg", DateTime.Now.AddMonths(-5));

            Ui.Run(() => Ui.Start());

            Assert.False(File.Exists(cache + "log901_1.jpg"));
            Assert.True(File.Exists(cache + "log902_1.jpg"));
        }
    }
}
