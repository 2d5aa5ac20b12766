/*
 * Holds shared settings and helpers. SQL connection details are kept in the current user's
 * registry through WinRegistry. Messages go to a text event log with one file per month. The
 * database helpers each get a connection from a new DatabaseConnection, run one statement and
 * dispose it. DBLogSave chains these steps: it inserts a Logs row, uses the new identity to store
 * up to two photo files through SaveImage, deletes each stored file and queues the row in
 * UpdateQueue. Most helpers catch their own exceptions and report failure through a default result
 * such as false, 0 or an empty string.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Threading;

namespace AlphaEntryLogViewer
{
    class GlobalClass
    {
        /// <summary>
        /// Shared by every caller: DBLogSave writes its current value into each Logs row it
        /// inserts, so it must be set before logging starts.
        /// </summary>
        public static int entryId = 0;
        public static long databaseID = 0;

        /// <summary>
        /// Base key under the current user's hive that WinRegistry uses whenever a caller passes a
        /// null location.
        /// </summary>
        private static readonly string m_registryLoc = @"Software\CytaLin Inc.\AlphaEntry";
        public static string registryLoc { get { return m_registryLoc; } }

        public static int maxDemoStartups = 200;
        public static int demoLengthMinutes = 30;

        /// <summary>
        /// Fallbacks returned by sqlPort and sqlUid when the registry value is missing or empty;
        /// sqlServer has no such fallback in its getter and returns an empty string instead.
        /// </summary>
        public static string defaultSQLPort = "1433";
        public static string defaultSQLUID = "sa";
        public static string defaultSQLServer = "localhost";
        public static string lastDBConnectionError = "";

        public static char sepChar;

        public static int hubPort = 9286;
        public static string termHub = ":AEStr";

        private static readonly string m_sqlDb = "AlphaEntry";
        public static string sqlDb { get { return m_sqlDb; } }

        public static bool dbConnected = false;

        // aeam server
        public static string aeAMServer = "s1.logserver.example";
        public static int aeAMServerPort = 80;

        public static string termAM = ":tAEStr";

        // voip
        public static int udpHPPort = 3478;
        public static string voipUserPrefix1 = "AE4";
        public static string voipUserPrefix2 = "C2D";

        // paths
        public static string appDataPath
        {
            get
            {
                // The path always ends in a directory separator, so file names are appended straight
                // onto it.
                return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Path.DirectorySeparatorChar + "AlphaEntryLogViewer" + Path.DirectorySeparatorChar;
            }
        }

        /// <summary>
        /// Reads the sqlServer value under registryLoc; a missing value or any exception while
        /// reading leaves the result as an empty string.
        /// </summary>
        public static string sqlServer
        {
            get
            {
                string tmp = "";
                try
                {
                    Object registryValue = WinRegistry.GetRegistryKey("sqlServer", null, null);
                    if (registryValue != null)
                    {
                        tmp = registryValue.ToString();
                    }
                } catch { }
                return tmp;
            }
            set
            {
                WinRegistry.SetRegistryKey("sqlServer", value, null, null);
            }
        }

        /// <summary>
        /// Same registry read as sqlServer, but an empty or missing value is replaced by
        /// defaultSQLPort, so the getter returns "1433" unless a non-empty value is stored.
        /// </summary>
        public static string sqlPort
        {
            get
            {
                string tmp = "";
                try
                {
                    Object registryValue = WinRegistry.GetRegistryKey("sqlPort", null, null);
                    if (registryValue != null)
                    {
                        tmp = registryValue.ToString();
                    }
                } catch { }
                if (tmp == "")
                {
                    tmp = defaultSQLPort;
                }
                return tmp;
            }
            set
            {
                WinRegistry.SetRegistryKey("sqlPort", value, null, null);
            }
        }

        /// <summary>
        /// Reads and writes the value named sqlUID; an empty or missing value falls back to
        /// defaultSQLUID.
        /// </summary>
        public static string sqlUid
        {
            get
            {
                string tmp = "";
                try
                {
                    Object registryValue = WinRegistry.GetRegistryKey("sqlUID", null, null);
                    if (registryValue != null)
                    {
                        tmp = registryValue.ToString();
                    }
                } catch { }
                if (tmp == "")
                {
                    tmp = defaultSQLUID;
                }
                return tmp;
            }
            set
            {
                WinRegistry.SetRegistryKey("sqlUID", value, null, null);
            }
        }
        
        /// <summary>
        /// Prefers the encoded value sqlPWDq and decodes it with SQLDecrypt; only when that is
        /// missing or empty does it read the plain sqlPWD value. The setter always writes sqlPWDq,
        /// so once a password is saved the encoded form takes precedence over any plain value.
        /// </summary>
        public static string sqlPwd
        {
            get
            {
                string tmp = "";
                try
                {
                    Object registryValue = WinRegistry.GetRegistryKey("sqlPWDq", null, null);
                    if (registryValue != null)
                    {
                        tmp = registryValue.ToString();
                    }
                    if(tmp != "")
                    {
                        tmp = SQLDecrypt(tmp);
                    } else {
                        registryValue = WinRegistry.GetRegistryKey("sqlPWD", null, null);
                        if (registryValue != null)
                        {
                            tmp = registryValue.ToString();
                        }
                    }
                } catch { }
                return tmp;
            }
            set
            {
                string tmp = SQLEncrypt(value);
                WinRegistry.SetRegistryKey("sqlPWDq", tmp, null, null);
            }
        }

        /// <summary>
        /// Shared by all the threads that Log starts, so only one LogT call at a time has the
        /// monthly file open.
        /// </summary>
        private static readonly object logLock = new object();

        public static void Log(string msg)
        {
            // Each message is written on its own thread so callers never wait on file I/O. Two
            // quick calls may therefore reach the file in either order; they take turns, so the
            // second does not fail on the file the first holds open and get lost.
            new Thread(() => { lock (logLock) { LogT(msg); } }) { Name = "LogT" }.Start();
        }

        /// <summary>
        /// Appends one line to a file named with the current local year and month, so each calendar
        /// month starts a new file. Any exception while opening or writing is swallowed and that
        /// message is dropped.
        /// </summary>
        private static void LogT(string msg)
        {
            try
            {
                StreamWriter sw;
                string filename = "Log Viewer Event Log " + System.DateTime.Now.ToString("yyyy-MM") + ".txt";
                if (!File.Exists(appDataPath + filename))
                {
                    sw = File.CreateText(appDataPath + filename);
                }
                else
                {
                    sw = File.AppendText(appDataPath + filename);
                }
                // Each line starts with the local time to the millisecond in square brackets,
                // followed by a space and the message.
                msg = "[" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "] " + msg;
                sw.WriteLine(msg);
                sw.Close();
            }
            catch { }
        }

        /// <summary>
        /// Writes each character's numeric code as a decimal number padded to three digits, so "Ab"
        /// becomes "065098". An empty password gives an empty string.
        /// </summary>
        public static string SQLEncrypt(string password)
        {
            string encrypted = "";
            int iC;
            for (int iLoop = 0; iLoop < password.Length; iLoop++)
            {
                iC = Convert.ToInt32(Convert.ToChar(password.Substring(iLoop, 1)));
                encrypted += String.Format("{0:D3}", iC);
            }
            return encrypted;
        }

        /// <summary>
        /// Reverses SQLEncrypt by reading fixed three-digit groups: "065098" is read as 65 and 98,
        /// which gives "Ab". The input length must be a multiple of three, or Substring throws on
        /// the last short group.
        /// </summary>
        public static string SQLDecrypt(string data)
        {
            string password = "";
            int iC;
            for (int iLoop = 0; iLoop < data.Length; iLoop += 3)
            {
                iC = Convert.ToInt32(data.Substring(iLoop, 3));
                password += Convert.ToChar(iC).ToString();
            }
            return password;
        }

        /// <summary>
        /// Overloads without a timeout pass -1, which keeps the command's default CommandTimeout.
        /// </summary>
        public static bool SQLExecute(string sqlstr)
        {
            return SQLExecute(sqlstr, -1);
        }

        /// <summary>
        /// Runs the statement on a connection from a new DatabaseConnection and disposes that
        /// connection afterwards, whether or not the statement succeeded.
        /// </summary>
        public static bool SQLExecute(string sqlstr, int commandTimeout)
        {
            SqlConnection cn = new DatabaseConnection().cn;
            bool result = SQLExecute(cn, sqlstr, commandTimeout);
            try { cn.Dispose(); }
            catch { }
            return result;
        }

        public static bool SQLExecute(SqlConnection cn, string sqlstr)
        {
            return SQLExecute(cn, sqlstr, -1);
        }

        /// <summary>
        /// Returns true only when ExecuteNonQuery completes. Any exception, a timeout included,
        /// gives false and nothing is logged. The caller keeps ownership of cn; it is not closed
        /// here.
        /// </summary>
        public static bool SQLExecute(SqlConnection cn, string sqlstr, int commandTimeout)
        {
            bool result = false;
            try
            {
                SqlCommand cmd = new SqlCommand(sqlstr, cn);
                // A negative value keeps the default. Zero is passed through, and SqlCommand
                // treats zero as no time limit.
                if (commandTimeout >= 0)
                {
                    cmd.CommandTimeout = commandTimeout;
                }
                cmd.ExecuteNonQuery();
                cmd.Dispose();
                result = true;
            }
            catch { }
            return result;
        }

        /// <summary>
        /// Inserts a log row, stores up to two photo files against it, deletes each file once it is
        /// stored, and then queues the row. Null text arguments are stored as empty strings.
        /// </summary>
        public static void DBLogSave(long resId, string action, string data, string image, string image2)
        {
            long id = 0;
            // This connection serves only the insert. Each photo gets its own connection inside
            // SaveImage, and UpdateQueue opens another through SQLExecute.
            SqlConnection cn = new DatabaseConnection().cn;
            try
            {
                string computerName = System.Environment.MachineName;
                if (action == null)
                {
                    action = "";
                }
                if (data == null)
                {
                    data = "";
                }
                if (image == null)
                {
                    image = "";
                }
                if (image2 == null)
                {
                    image2 = "";
                }
                // The insert and the identity select run as one batch on one connection, so
                // SCOPE_IDENTITY returns the id of this row. entryId and resId are numbers
                // formatted into the text; the free text goes through parameters.
                SqlCommand cmd = new SqlCommand("Insert Into Logs (entryId, residentId, aDateTime, action, data, computerName) Values (" + entryId.ToString() + ", " + resId.ToString() + ", GetDate(), @action, @data, @computerName); Select Cast(SCOPE_IDENTITY() As bigint);", cn);
                cmd.Parameters.AddWithValue("@action", action);
                cmd.Parameters.AddWithValue("@data", data);
                cmd.Parameters.AddWithValue("@computerName", computerName);
                // SCOPE_IDENTITY on its own yields a decimal. The bigint cast in the SQL makes
                // ExecuteScalar return a boxed long, which this unboxing cast requires.
                id = (long)cmd.ExecuteScalar();
                cmd.Dispose();
                // Photos are written in separate updates because they need the new id. A file is
                // deleted only when SaveImage stored it; after a logged error it stays.
                if (image != "" && File.Exists(image))
                {
                    if (SaveImage(image, id, "photo"))
                    {
                        KillFile(image);
                    }
                }
                if (image2 != "" && File.Exists(image2))
                {
                    if (SaveImage(image2, id, "photo2"))
                    {
                        KillFile(image2);
                    }
                }
                // The Logs row is queued with resId 0; the resident id passed in is not forwarded.
                if (id > 0)
                {
                    UpdateQueue("Logs", 0, id);
                }
            }
            catch (Exception e)
            {
                // A failure at any step is logged, followed by all the arguments, so the entry's
                // content still appears in the event log even though the insert or a later step
                // failed.
                Log("DBLogSave Error - " + e.Message);
                Log(entryId.ToString() + ", " + resId.ToString() + ", " + action + ", " + data + ", " + image + ", " + image2);
            }
            finally
            {
                cn.Dispose();
            }
        }

        /// <summary>
        /// Loads the whole file into memory and writes it into the column named by field on the row
        /// with the given id. field serves as both the column name and the parameter name, so it
        /// must be a plain column name such as photo or photo2. Returns false and logs the error if
        /// reading or updating fails.
        /// </summary>
        static bool SaveImage(string image, long id, string field)
        {
            bool result = false;
            SqlConnection cn = new DatabaseConnection().cn;
            try
            {
                byte[] imageData = ReadFile(image);
                SqlCommand cmd = new SqlCommand("Update Logs Set " + field + " = @" + field + " Where id = " + id.ToString(), cn) { Parameters = { new SqlParameter("@" + field, imageData) } };
                cmd.ExecuteNonQuery();
                cmd.Dispose();
                result = true;
            }
            catch (Exception e)
            {
                Log("SaveImage Error - " + e.Message);
            }
            finally
            {
                cn.Dispose();
            }
            return result;
        }

        /// <summary>
        /// Takes the file's length first and asks for that many bytes. Exceptions such as a missing
        /// or locked file propagate to the caller; SaveImage catches them.
        /// </summary>
        public static byte[] ReadFile(string sPath)
        {
            byte[] data = null;
            FileInfo fInfo = new FileInfo(sPath);
            long numBytes = fInfo.Length;
            FileStream fStream = new FileStream(sPath, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(fStream);
            data = br.ReadBytes((int)numBytes);
            br.Dispose();
            fStream.Dispose();
            return data;
        }

        /// <summary>
        /// Adds one UpdateQueue row through SQLExecute, so a failure is silent. Quotes in the table
        /// name are doubled to keep the SQL string literal intact, so O'x becomes O''x.
        /// </summary>
        public static void UpdateQueue(string table, long resId, long id)
        {
            SQLExecute("Insert Into UpdateQueue (tableName, resId, recordId) Values ('" + table.Replace("'", "''") + "', " + resId.ToString() + ", " + id.ToString() + ");");
        }

        /// <summary>
        /// Errors such as a locked or already removed file are ignored, and the file is then left
        /// in place.
        /// </summary>
        public static void KillFile(string filename)
        {
            try { File.Delete(filename); }
            catch { }
        }

        /// <summary>
        /// Count(entryId) counts only rows whose entryId is not NULL. A failed query returns 0,
        /// just like an empty table, and is logged.
        /// </summary>
        public static int EntryCount()
        {
            int eCount = 0;
            SqlConnection cn = new DatabaseConnection().cn;
            try
            {
                SqlCommand cmd = new SqlCommand("Select Count(entryId) From Entries", cn);
                SqlDataReader rdrEntries = cmd.ExecuteReader();
                if (rdrEntries.Read())
                {
                    eCount = rdrEntries.GetInt32(0);
                }
                rdrEntries.Close();
                rdrEntries.Dispose();
                cmd.Dispose();
            }
            catch (Exception e)
            {
                Log("EntryCount Error - " + e.Message);
            }
            finally
            {
                cn.Dispose();
            }
            return eCount;
        }

        /// <summary>
        /// A negative count makes the string constructor throw.
        /// </summary>
        public static string Space(int spaces)
        {
            return new string(' ', spaces);
        }

        /// <summary>
        /// Reads the named column from the first row of Settings. The name is bracket-quoted with
        /// any ] doubled, so a]b becomes [a]]b]. No row, a NULL value or any error gives an empty
        /// string, and errors are also logged.
        /// </summary>
        public static string ReadSettingS(string setting)
        {
            string s = "";
            SqlConnection cn = new DatabaseConnection().cn;
            try
            {
                SqlCommand cmd = new SqlCommand("Select [" + setting.Replace("]", "]]") + "] From Settings", cn);
                SqlDataReader rdr = cmd.ExecuteReader();
                if (rdr.Read() && !rdr.IsDBNull(0))
                {
                    s = rdr.GetString(0);
                }
                rdr.Close();
                rdr.Dispose();
                cmd.Dispose();
            }
            catch (Exception e)
            {
                Log("ReadSettingS Error - " + e.Message);
            }
            finally
            {
                cn.Dispose();
            }
            return s;
        }

        /// <summary>
        /// Same lookup as ReadSettingS, but for a bit column. No row, NULL, or any error (including
        /// a column that is not a bit) all give false.
        /// </summary>
        public static bool ReadSettingB(string setting)
        {
            bool b = false;
            SqlConnection cn = new DatabaseConnection().cn;
            try
            {
                SqlCommand cmd = new SqlCommand("Select [" + setting.Replace("]", "]]") + "] From Settings", cn);
                SqlDataReader rdr = cmd.ExecuteReader();
                if (rdr.Read() && !rdr.IsDBNull(0))
                {
                    b = rdr.GetBoolean(0);
                }
                rdr.Close();
                rdr.Dispose();
                cmd.Dispose();
            }
            catch (Exception e)
            {
                Log("ReadSettingB Error - " + e.Message);
            }
            finally
            {
                cn.Dispose();
            }
            return b;
        }
    }
}
