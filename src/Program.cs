using System;
using System.Windows.Forms;

namespace AlphaEntryLogViewer
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Windows Forms needs the STA thread set on Main, and the application lasts as long as
            // frmMain is open.
            Application.Run(new frmMain());
        }
    }
}
