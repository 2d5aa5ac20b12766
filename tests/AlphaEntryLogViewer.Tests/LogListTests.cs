/*
 * xUnit tests that start frmMain against a freshly seeded SqlStandIn and check what the log list
 * shows. They cover the default day's rows with their order and colours, each filter alone, the
 * timed refresh that picks up a newly inserted row, and the timestamped event log line written
 * when a setting query fails. Form work runs inside Ui.Run, and Ui.Until polls for results that
 * only arrive later.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BrightIdeasSoftware;
using Xunit;

namespace AlphaEntryLogViewer.Tests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets its own seeded database and
    /// disposes it afterwards.
    /// </summary>
    public class LogListTests : IDisposable
    {
        readonly SqlStandIn db = new SqlStandIn();

        public LogListTests()
        {
            db.Seed();
        }

        public void Dispose()
        {
            db.Dispose();
        }

        /// <summary>
        /// Reads one column's text from every shown row in display order, so the assertions check
        /// row order as well as content.
        /// </summary>
        static string[] Column(ObjectListView list, int column)
        {
            return list.Items.Cast<ListViewItem>().Select(i => i.SubItems[column].Text).ToArray();
        }

        [Fact]
        public void TheListShowsTheNewestDaysLogsNewestFirstWithNamesEntriesAndPackages()
        {
            Ui.Run(() =>
            {
                frmMain form = Ui.Start();
                ObjectListView list = Ui.Find<ObjectListView>(form, "oLstLogs");
                Assert.StartsWith("AlphaEntry Log Viewer - Maple Tower - v", form.Text);
                Assert.Equal(DateTime.Today, Ui.Find<DateTimePicker>(form, "dtpStart").Value.Date);

                // Five rows fall on today and appear newest first; the seeded "Entry Started" row
                // is dated yesterday and only appears once the start date moves back.
                Assert.Equal(new[] { "EC", "No Dialtone", "Package Delivery", "Invalid Tenant Access", "Tenant Access" }, Column(list, 1));
                Assert.Equal(new[] { "lobby", "", "Box 1Z999", "", "door" }, Column(list, 2));
                Assert.Equal(new[] { "", "O'Brien", "Bob (205)", "Acme Cleaning", "Smith, Ann (101)" }, Column(list, 3));
                Assert.Equal(new[] { "Garage", "Front Door", "Garage", "Front Door", "Front Door" }, Column(list, 4));
                // Only the second and fourth rows, "No Dialtone" and "Invalid Tenant Access", are
                // expected to be painted red.
                Assert.Equal(new[] { false, true, false, true, false }, list.Items.Cast<ListViewItem>().Select(i => i.BackColor == Color.Red).ToArray());
                Assert.Equal("Count: 5", Ui.Find<Label>(form, "lblCount").Text);
                Assert.True(Ui.Find<Button>(form, "cmdPrint").Enabled);
            });
        }

        [Fact]
        public void EachFilterNarrowsTheListAndAQuoteInTheTextIsSafe()
        {
            Ui.Run(() =>
            {
                frmMain form = Ui.Start();
                ObjectListView list = Ui.Find<ObjectListView>(form, "oLstLogs");
                ComboBox activity = Ui.Find<ComboBox>(form, "cboActivity");
                // In each group the first string is the activity to select and the rest are the
                // actions expected in order; two different activities can yield the same single
                // row.
                var groups = new[]
                {
                    new[] { "Resident Activity", "Package Delivery" },
                    new[] { "Package Tracking", "Package Delivery" },
                    new[] { "Access Activity", "Invalid Tenant Access", "Tenant Access" },
                    new[] { "Concierge Activity", "EC" },
                    new[] { "System Activity", "No Dialtone" },
                    new[] { "Invalid Access Activity", "Invalid Tenant Access" },
                    new[] { "Emergency Call Activity", "EC" },
                };
                foreach (string[] group in groups)
                {
                    activity.SelectedItem = group[0];
                    Assert.Equal(group.Skip(1).ToArray(), Column(list, 1));
                }
                // Going back to the first item before the next filter lets each filter be checked
                // on its own.
                activity.SelectedIndex = 0;

                ComboBox residents = Ui.Find<ComboBox>(form, "cboResidents");
                // Only the first 100 characters of each item are compared, trimmed, so anything
                // after them in the item text is ignored.
                Assert.Equal(new[] { "All Residents", "O'Brien", "Smith, Ann (101)", "Bob (205)" }, residents.Items.Cast<string>().Select(s => s.Substring(0, Math.Min(100, s.Length)).Trim()).ToArray());
                residents.SelectedIndex = 2;
                Assert.Equal(new[] { "Tenant Access" }, Column(list, 1));
                residents.SelectedIndex = 0;

                ComboBox entries = Ui.Find<ComboBox>(form, "cboEntries");
                entries.SelectedIndex = 2;
                Assert.Equal(new[] { "EC", "Package Delivery" }, Column(list, 1));
                entries.SelectedIndex = 0;

                TextBox text = Ui.Find<TextBox>(form, "txtFilter");
                // The apostrophe must not break the text filter; exactly the one matching row is
                // expected.
                text.Text = "O'Brien";
                Ui.Find<Button>(form, "cmdFilter").PerformClick();
                Assert.Equal(new[] { "No Dialtone" }, Column(list, 1));
                text.Text = "1Z9";
                Ui.Find<Button>(form, "cmdFilter").PerformClick();
                Assert.Equal(new[] { "Package Delivery" }, Column(list, 1));
                text.Text = "";

                // Moving the start back a day adds yesterday's row, giving 6; moving the end back
                // too leaves only that row.
                Ui.Find<DateTimePicker>(form, "dtpStart").Value = DateTime.Today.AddDays(-1);
                Assert.Equal(6, list.Items.Count);
                Ui.Find<DateTimePicker>(form, "dtpEnd").Value = DateTime.Today.AddDays(-1);
                Assert.Equal(new[] { "Entry Started" }, Column(list, 1));
                Assert.Same(Ui.Find<Button>(form, "cmdFilter"), form.AcceptButton);
            });
        }

        [Fact]
        public void ANewRowAppearsOnTopAtTheNextTick()
        {
            Ui.Run(() =>
            {
                frmMain form = Ui.Start();
                ObjectListView list = Ui.Find<ObjectListView>(form, "oLstLogs");
                // GetDate() makes the inserted row the newest, so it has to appear on top, red,
                // once the refresh runs, which is waited for up to 8000 ms.
                db.Exec("Insert Into Logs (entryId, residentId, aDateTime, action, data) Values (1, 1, GetDate(), 'Invalid QwikAccess Tag', '')");
                Ui.Until(() => list.Items.Count == 6, "the live refresh", 8000);
                Assert.Equal(new[] { "Invalid QwikAccess Tag", "EC", "No Dialtone", "Package Delivery", "Invalid Tenant Access", "Tenant Access" }, Column(list, 1));
                Assert.Equal(Color.Red, list.Items[0].BackColor);
                Assert.Equal("Count: 6", Ui.Find<Label>(form, "lblCount").Text);
            });
            // Checked after the form run ends: the refresh that added the row must not have logged
            // a PlaySound error.
            Assert.DoesNotContain("PlaySound Error", Ui.EventLogText());
        }

        [Fact]
        public void AFailingQueryIsWrittenToTheEventLogWithItsTime()
        {
            Ui.Run(() => Ui.Start());
            // An unknown setting reads as an empty string, and the failure is expected in the
            // event log with a bracketed timestamp down to milliseconds.
            Assert.Equal("", GlobalClass.ReadSettingS("noSuchSetting"));
            Ui.Until(() => Ui.EventLogText().Contains("ReadSettingS Error"), "the event log line");
            Assert.Matches(new Regex(@"^\[\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3}\] ReadSettingS Error - .*noSuchSetting", RegexOptions.Multiline), Ui.EventLogText());
        }
    }
}
