/*
 * Prints the log list filtered to Package Tracking and reads the PDF it produces back as text.
 * This checks the title, the single row and the footer. The print dialog is accepted by an
 * OnDialog timer. Output is expected in the folder named by PRINT_PDF_DIR, or in the default
 * folder, and PdfText extracts its text with the pdftotext tool.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace AlphaEntryLogViewer.Tests
{
    public class PrintTests : IDisposable
    {
        readonly SqlStandIn db = new SqlStandIn();

        public void Dispose()
        {
            db.Dispose();
        }

        [Fact]
        public void PrintSendsTheFilteredListWithItsTitleAndFooterToThePrinter()
        {
            db.Seed();
            string folder = Environment.GetEnvironmentVariable("PRINT_PDF_DIR") ?? "/tmp/alphaentry-pdf";
            // Backdating the start by one second lets a PDF written in the same second as the test
            // still count, while PDFs from earlier runs are ignored.
            DateTime started = DateTime.Now.AddSeconds(-1);

            Ui.Run(() =>
            {
                frmMain form = Ui.Start();
                Ui.Find<ComboBox>(form, "cboActivity").SelectedItem = "Package Tracking";
                Timer dialogs = Ui.OnDialog("DialogForm", dialog => ((Button)dialog.AcceptButton).PerformClick());
                Ui.Find<Button>(form, "cmdPrint").PerformClick();
                dialogs.Stop();
            });

            string text = "";
            Ui.Until(() =>
            {
                // The newest fitting PDF is read again on every poll, because the printer may
                // still be writing it. The wait goes on until "Count: 1" appears or 30 seconds
                // pass.
                FileInfo pdf = new DirectoryInfo(folder).GetFiles("*.pdf").Where(f => f.LastWriteTime >= started).OrderBy(f => f.LastWriteTime).LastOrDefault();
                text = pdf == null ? "" : PdfText(pdf.FullName);
                return text.Contains("Count: 1");
            }, "the printed PDF", 30000);
            // The title is expected to combine today's date in M/d/yyyy form with the selected
            // activity.
            Assert.Contains("AlphaEntry Logs " + DateTime.Today.ToString("M/d/yyyy") + ", Package Tracking", text);
            Assert.Contains("Box 1Z999", text);
            // This is the start of the window title, used as the page footer.
            Assert.Contains("AlphaEntry Log Viewer - v", text);
        }

        static string PdfText(string pdf)
        {
            // The "-" argument makes pdftotext write to standard output, which is read to the end
            // before the process is waited on.
            Process p = Process.Start(new ProcessStartInfo("pdftotext", "\"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            string text = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return text;
        }
    }
}
