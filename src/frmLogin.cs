using System;
using System.Windows.Forms;

namespace AlphaEntryLogViewer
{
    /// <summary>
    /// Asks for the database server, port, user and password. OK saves them through GlobalClass;
    /// unless this is the first load, the main form then asks for the new database's security code
    /// and reloads its logs. Cancel closes without saving.
    /// </summary>
    public partial class frmLogin : Form
    {
        public bool initialLoad;
        frmMain mainForm;

        public frmLogin(frmMain _mainForm)
        {
            InitializeComponent();
            mainForm = _mainForm;
        }

        private void frmLogin_Load(Object sender, EventArgs e)
        {
            txtServer.Text = GlobalClass.sqlServer;
            if (txtServer.Text == "")
            {
                txtServer.Text = GlobalClass.defaultSQLServer;
            }
            txtPort.Text = GlobalClass.sqlPort;
            txtUser.Text = GlobalClass.sqlUid;
            txtPassword.Text = GlobalClass.sqlPwd;
        }

        private void cmdOK_Click(Object sender, EventArgs e)
        {
            GlobalClass.sqlServer = txtServer.Text.Trim();
            GlobalClass.sqlPort = txtPort.Text.Trim();
            GlobalClass.sqlUid = txtUser.Text.Trim();
            GlobalClass.sqlPwd = txtPassword.Text;
            this.Close();

            if (!initialLoad)
            {
                mainForm.validCodeEntered = false;
                mainForm.LoadLogs();
            }
        }

        private void cmdCancel_Click(Object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
