/*
 * xUnit tests of the login path against a SqlStandIn. They cover changing the database through the
 * login dialog and storing the new login, the dialog that opens before the main window when no
 * server is saved, the server's login error shown in the empty list and written to the event log,
 * and GlobalClass.DBLogSave storing a row, its photo and its UpdateQueue entry.
 */
using System;
using System.IO;
using System.Windows.Forms;
using BrightIdeasSoftware;
using Xunit;

namespace AlphaEntryLogViewer.Tests
{
    public class LoginTests : IDisposable
    {
        readonly SqlStandIn db = new SqlStandIn();

        public void Dispose()
        {
            db.Dispose();
        }

        /// <summary>
        /// Points the dialog at the local SqlStandIn on its port with its credentials, then
        /// confirms.
        /// </summary>
        void FillAndOK(Form login)
        {
            Ui.Find<TextBox>(login, "txtServer").Text = "127.0.0.1";
            Ui.Find<TextBox>(login, "txtPort").Text = db.Port.ToString();
            Ui.Find<TextBox>(login, "txtUser").Text = SqlStandIn.User;
            Ui.Find<TextBox>(login, "txtPassword").Text = SqlStandIn.Password;
            Ui.Find<Button>(login, "cmdOK").PerformClick();
        }

        [Fact]
        public void ChangeDatabaseStoresTheLoginAndLoadsTheNewDatabasesLogs()
        {
            db.Exec("Insert Into Logs (entryId, residentId, aDateTime, action, data) Values (0, 0, GetDate(), 'Entry Started', 'first row')");
            // The app starts with a port from Ui.FreePort and a wrong password, so the list is
            // expected to start empty even though a row exists.
            GlobalClass.sqlPort = Ui.FreePort().ToString();
            GlobalClass.sqlPwd = "old";

            Ui.Run(() =>
            {
                frmMain form = Ui.Start();
                ObjectListView list = Ui.Find<ObjectListView>(form, "oLstLogs");
                Assert.Empty(list.Items);

                // The handler stays active only while the database button is clicked and is
                // stopped at once, so no later frmLogin gets filled in.
                Timer dialogs = Ui.OnDialog("frmLogin", FillAndOK);
                Ui.Find<Button>(form, "cmdDatabase").PerformClick();
                dialogs.Stop();
                Ui.Until(() => list.Items.Count == 1, "the new database's logs");
                Assert.Equal("first row", list.Items[0].SubItems[2].Text);
            });
            // After the run the new port sits in GlobalClass.sqlPort, and the registry holds the
            // password in the form GlobalClass.SQLEncrypt gives it.
            Assert.Equal(db.Port.ToString(), GlobalClass.sqlPort);
            Assert.Equal(GlobalClass.SQLEncrypt(SqlStandIn.Password), WinRegistry.GetRegistryKey("sqlPWDq", null, null));
        }

        [Fact]
        public void WithNoSavedLoginTheDialogOpensBeforeTheMainWindow()
        {
            db.Exec("Insert Into Logs (entryId, residentId, aDateTime, action, data) Values (0, 0, GetDate(), 'Entry Started', '')");
            // With sqlServer removed there is no saved login, so the dialog must come up during
            // Ui.Start; form is still null then, because it is only assigned after Ui.Start
            // returns.
            WinRegistry.DeleteRegistryKey("sqlServer", null, null);

            Ui.Run(() =>
            {
                bool mainShownFirst = false;
                frmMain form = null;
                Timer dialogs = Ui.OnDialog("frmLogin", login =>
                {
                    mainShownFirst = form != null;
                    FillAndOK(login);
                });
                form = Ui.Start();
                dialogs.Stop();
                Assert.False(mainShownFirst);
                Assert.Single(Ui.Find<ObjectListView>(form, "oLstLogs").Items);
            });
        }

        [Fact]
        public void AWrongPasswordShowsTheServersLoginErrorAndLogsIt()
        {
            db.Login("wrong");

            Ui.Run(() =>
            {
                frmMain form = Ui.Start();
                // This text is the login error the server sends; it must show as the list's empty
                // message and also reach the event log.
                Assert.Contains("Login failed for user 'sa'.", Ui.Find<ObjectListView>(form, "oLstLogs").EmptyListMsg);
            });
            Ui.Until(() => Ui.EventLogText().Contains("Login failed for user 'sa'."), "the event log line");
        }

        [Fact]
        public void DBLogSaveStoresTheRowWithItsPhotoQueuesItAndDeletesTheFile()
        {
            // A fixed seed keeps the 20000 photo bytes the same on every run, so they can be
            // compared after the round trip.
            byte[] photo = new byte[20000];
            new Random(1).NextBytes(photo);
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, photo);
            GlobalClass.entryId = 2;

            // The row takes resident 7 from the first argument and entry 2 from
            // GlobalClass.entryId; the photo file must be stored and then deleted.
            GlobalClass.DBLogSave(7, "Tenant Access", "door", file, null);

            Assert.Equal(1, db.Scalar("Select Count(id) From Logs"));
            Assert.Equal("Tenant Access|door|7|2", db.Scalar("Select action || '|' || data || '|' || residentId || '|' || entryId From Logs"));
            Assert.Equal(photo, db.Scalar("Select photo From Logs"));
            Assert.Equal(db.Scalar("Select id From Logs"), db.Scalar("Select recordId From UpdateQueue Where tableName = 'Logs'"));
            Assert.False(File.Exists(file));

            // With photo2 gone the second photo cannot be stored: the row is still saved, giving a
            // count of 2, but its file must be left on disk.
            db.Exec("Alter Table Logs Drop Column photo2");
            File.WriteAllBytes(file, photo);
            GlobalClass.DBLogSave(7, "Tenant Access", "door", null, file);
            Assert.Equal(2, db.Scalar("Select Count(id) From Logs"));
            Assert.True(File.Exists(file), "a photo that could not be stored is kept");
        }
    }
}
