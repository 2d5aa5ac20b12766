/*
 * Runs one query on a connection it gets from a new DatabaseConnection and exposes the open reader
 * as rdr. The caller reads from rdr and must then call Close, which releases the reader, the
 * command and the connection. If the query fails, the error is logged when callFrom is not null,
 * everything is released at once and rdr stays null.
 */
using System;
using System.Data.SqlClient;

namespace AlphaEntryLogViewer
{
    class SQLSelect
    {
        SqlConnection cn = new DatabaseConnection().cn;
        SqlCommand cmd;
        public SqlDataReader rdr;

        public SQLSelect(string sqlstr, string callFrom)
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
                    GlobalClass.Log(callFrom + " Error - " + e.Message);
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
                cn.Dispose();
            }
            catch { }
        }
    }
}
