/*
 * Works like SQLSelect but runs the query on a connection the caller supplies. Close releases only
 * the reader and the command, so the connection stays open for further queries and remains the
 * caller's to dispose. On failure rdr stays null, and the error is logged with an SQLSelect prefix
 * when callFrom is given.
 */
using System;
using System.Data.SqlClient;

namespace AlphaEntryLogViewer
{
    class SQLSelectCN
    {
        SqlCommand cmd;
        public SqlDataReader rdr;

        public SQLSelectCN(SqlConnection cn, string sqlstr, string callFrom)
        {
            try
            {
                cmd = new SqlCommand(sqlstr, cn);
                rdr = cmd.ExecuteReader();
            }
            catch (Exception e)
            {
                if (callFrom != null)
                {
                    GlobalClass.Log("SQLSelect - " + callFrom + " Error - " + e.Message);
                }
                this.Close();
            }
        }

        public void Close()
        {
            try { rdr.Close(); }
            catch { }
            try
            {
                // rdr is null when the query failed; the rest is released all the same.
                if (rdr != null) { rdr.Dispose(); }
                cmd.Dispose();
            }
            catch { }
        }
    }
}
