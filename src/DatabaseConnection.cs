using System;
using System.Data.SqlClient;

namespace AlphaEntryLogViewer
{
    /// <summary>
    /// Opens a connection to sqlDb on the saved server and port with the saved login. It never
    /// throws and cn is never null: when the open fails, cn stays closed, the message is kept in
    /// GlobalClass.lastDBConnectionError and logged, and dbConnected is false.
    /// </summary>
    class DatabaseConnection
    {
        public SqlConnection cn = new SqlConnection();

        public DatabaseConnection()
        {
            try
            {
                SqlConnectionStringBuilder csb = new SqlConnectionStringBuilder();
                csb.DataSource = GlobalClass.sqlServer + "," + GlobalClass.sqlPort;
                csb.InitialCatalog = GlobalClass.sqlDb;
                csb.UserID = GlobalClass.sqlUid;
                csb.Password = GlobalClass.sqlPwd;
                cn = new SqlConnection(csb.ConnectionString);
                cn.Open();
                GlobalClass.dbConnected = true;
                GlobalClass.lastDBConnectionError = "";
            }
            catch (Exception e)
            {
                GlobalClass.dbConnected = false;
                GlobalClass.lastDBConnectionError = e.Message;
                GlobalClass.Log("DatabaseConnection Error - " + e.Message);
            }
        }
    }
}
