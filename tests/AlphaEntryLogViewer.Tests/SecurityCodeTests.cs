/*
 * Exercises the security code gate in front of the log list: keypad entry, typed entry, Cancel and
 * Esc, wrong codes and failed checks. The constructor seeds the database and adds one access code,
 * CAB1, whose keypad form is 2221. The Type helper feeds keys through the text box's key handler,
 * and the tests read the panel's visibility, the list rows and the form's accept button.
 */
using System;
using System.Windows.Forms;
using BrightIdeasSoftware;
using Xunit;

namespace AlphaEntryLogViewer.Tests
{
    public class SecurityCodeTests : IDisposable
    {
        readonly SqlStandIn db = new SqlStandIn();

        public SecurityCodeTests()
        {
            db.Seed();
            // CAB1 maps to 2221 on phone keys (C, A and B are all on 2, and 1 stays 1), which
            // matches the numericalCode stored next to it.
            db.Exec("Insert Into TenantAccess (resId, code, numericalCode, accessType0, accessType4) Values (1, 'CAB1', '2221', 0, 1)");
        }

        public void Dispose()
        {
            db.Dispose();
        }

        /// <summary>
        /// Raising OnKeyPress alone does not change the text, so each character is also appended.
        /// The handler then sees every key against the text typed so far, much as real typing
        /// would.
        /// </summary>
        static void Type(frmMain form, string code)
        {
            TextBox box = Ui.Find<TextBox>(form, "txtSecCode");
            foreach (char c in code)
            {
                Ui.Raise(box, "OnKeyPress", new KeyPressEventArgs(c));
                box.Text += c;
            }
        }

        [Fact]
        public void TheRightCodeOnTheKeypadOpensTheLogs()
        {
            Ui.Run(() =>
            {
                frmMain form = Ui.Start();
                ObjectListView list = Ui.Find<ObjectListView>(form, "oLstLogs");
                Assert.True(Ui.Find<Panel>(form, "pnlSecCode").Visible);
                Assert.Empty(list.Items);
                // While the code panel is open, Enter submits the code. Once the code is accepted,
                // Enter goes to cmdFilter instead.
                Assert.Same(Ui.Find<Button>(form, "cmdSecCodeOK"), form.AcceptButton);

                // Simulates pressing keypad buttons 2, 2, 2 and 1, which must produce the
                // numerical code 2221.
                foreach (string key in new[] { "cmdSecCode2", "cmdSecCode2", "cmdSecCode2", "cmdSecCode1" })
                {
                    Ui.Raise(Ui.Find<Button>(form, key), "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                }
                Assert.Equal("2221", Ui.Find<TextBox>(form, "txtSecCode").Text);
                Ui.Find<Button>(form, "cmdSecCodeOK").PerformClick();

                Assert.False(Ui.Find<Panel>(form, "pnlSecCode").Visible);
                // Five rows are expected from the six logs seeded by SqlStandIn.Seed.
                Assert.Equal(5, list.Items.Count);
                Assert.Same(Ui.Find<Button>(form, "cmdFilter"), form.AcceptButton);
            });
        }

        [Fact]
        public void CancelAndEscLeaveTheMessageAndTheRightTypedCodeOpensTheLogs()
        {
            Ui.Run(() =>
            {
                frmMain form = Ui.Start();
                ObjectListView list = Ui.Find<ObjectListView>(form, "oLstLogs");
                Ui.Find<Button>(form, "cmdSecCodeCancel").PerformClick();
                Assert.False(Ui.Find<Panel>(form, "pnlSecCode").Visible);
                // After Cancel the list explains why it is empty instead of showing logs.
                Assert.Equal("Security code needs to be entered!", list.EmptyListMsg);

                Ui.Find<Button>(form, "cmdFilter").PerformClick();
                Assert.True(Ui.Find<Panel>(form, "pnlSecCode").Visible);
                // An Escape character typed into the box closes the panel just as Cancel does.
                Type(form, "\u001b");
                Assert.False(Ui.Find<Panel>(form, "pnlSecCode").Visible);

                Ui.Find<Button>(form, "cmdFilter").PerformClick();
                // The trailing carriage return submits the code. Typed letters are accepted as
                // CAB1.
                Type(form, "CAB1\r");
                Assert.Equal(5, list.Items.Count);
            });
        }

        [Fact]
        public void AWrongCodeIsLoggedAndShownAndTheThirdClosesTheWindow()
        {
            Ui.Run(() =>
            {
                int messages = 0;
                frmMain form = Ui.Start();
                Timer boxes = Ui.OnDialog("MessageBox", box => { messages++; box.Close(); });
                // Typed text is checked as typed, so the keypad digits 2221 entered by keyboard
                // count as a wrong code.
                Type(form, "2221\r");
                Assert.Equal(1, messages);
                // The failed attempt is logged and queued through the database, so the test polls
                // until the queue row appears.
                Ui.Until(() => Convert.ToInt32(db.Scalar("Select Count(id) From UpdateQueue")) == 1, "the queued log row");
                // Seed fills ids 1 to 6, so the first new log row, the invalid attempt, is id 7.
                Assert.Equal("Invalid Security Code", db.Scalar("Select action From Logs Where id = 7"));
                Assert.Equal(7L, db.Scalar("Select recordId From UpdateQueue"));
                Assert.True(form.Visible);

                Type(form, "ZZZ\r");
                Type(form, "X\r");
                boxes.Stop();
                Assert.Equal(3, messages);
                // After the third wrong code the window is expected to be closed or hidden.
                Assert.True(form.IsDisposed || !form.Visible);
            });
        }

        [Fact]
        public void ACodeCheckThatFailsShowsTheErrorOrAsksForTheCodeButNeverOpensTheLogs()
        {
            // With a wrong password the code check cannot reach the database. The panel then stays
            // hidden and the list shows the login error.
            db.Login("wrong");
            Ui.Run(() =>
            {
                frmMain form = Ui.Start();
                ObjectListView list = Ui.Find<ObjectListView>(form, "oLstLogs");
                Assert.False(Ui.Find<Panel>(form, "pnlSecCode").Visible);
                Assert.Contains("Login failed for user 'sa'.", list.EmptyListMsg);

                db.Login(SqlStandIn.Password);
                // Renaming the table makes the code lookup fail even though the login works. The
                // form must then ask for the code again and leave the list empty.
                db.Exec("Alter Table TenantAccess Rename To TenantAccessOff");
                Ui.Find<Button>(form, "cmdFilter").PerformClick();
                Assert.True(Ui.Find<Panel>(form, "pnlSecCode").Visible);
                Assert.Empty(list.Items);
            });
        }

        [Fact]
        public void KeypadCodesMapLettersToPhoneKeys()
        {
            Ui.Run(() =>
            {
                frmMain form = new frmMain();
                // Each letter maps to its phone keypad digit: a through c give 2, and so on up to
                // w through z, which give 9.
                Assert.Equal("22233344455566677778889999", Ui.Call(form, "ConvertCodeToNumbers", "abcdefghijklmnopqrstuvwxyz"));
                // Digits pass through unchanged and the hyphen becomes "!".
                Assert.Equal("7!0", Ui.Call(form, "ConvertCodeToNumbers", "P-0"));
            });
        }
    }
}
