/*
 * Shows rows from the Logs table of an SQL Server database in a list and refreshes it while open.
 * The filter controls build one SELECT, and each result row becomes a LogItem in listOfLogs; any
 * attached photos are written once to the cache folder under appDataPath. Data loads only after
 * the security gate in LoadLogs: when UsingSecurityCodes reports that codes are in use, the keypad
 * panel must accept a code, and SecCodeEntered then calls SetDefaults and LoadLogs. After each
 * load, tmrLogs calls LoadLogs(false), which fetches only rows with an id above lastId and adds
 * them at the top. Window bounds are saved to the registry and restored on load.
 */
using System;
using System.IO;
using System.Drawing;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.Media;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using BrightIdeasSoftware;
using Microsoft.Win32;
using System.Collections.Generic;

namespace AlphaEntryLogViewer
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Counts rejected codes for the life of the form. SecCodeEntered closes the form when the
        /// count reaches 3.
        /// </summary>
        int secCodeTry;
        /// <summary>
        /// Once true, LoadLogs skips the security gate and goes straight to the query.
        /// </summary>
        public bool validCodeEntered;
        /// <summary>
        /// Set only by txtSecCode_KeyPress and never cleared. While it is false, the typed code is
        /// matched against numericalCode after ConvertCodeToNumbers; once any key has been typed,
        /// it is matched against code as entered.
        /// </summary>
        bool secCodeKeyboardEntry = false;

        /// <summary>
        /// While true, LoadLogs returns at once. This stops the change events that SetDefaults
        /// fires from each starting its own query.
        /// </summary>
        bool settingDefaults;
        /// <summary>
        /// A lookup list of entry ids and names filled by GetEntryName. It grows as ids are seen
        /// and is never cleared.
        /// </summary>
        List<Entry> entries = new List<Entry>();
        List<PackageType> packageTypes = new List<PackageType>();
        /// <summary>
        /// One player is shared by every PlaySound call, including the keypad ticks and the new-row
        /// tones.
        /// </summary>
        System.Media.SoundPlayer sPlayer = new System.Media.SoundPlayer();

        /// <summary>
        /// The highest Logs.id loaded so far. The incremental query asks only for ids above it; a
        /// full load resets it to 0.
        /// </summary>
        long lastId;
        /// <summary>
        /// The list handed to oLstLogs.SetObjects. A full load fills it newest first, and polls
        /// insert at index 0 so the newest row stays on top.
        /// </summary>
        List<LogItem> listOfLogs = new List<LogItem>();

        /// <summary>
        /// The order of steps matters: the folders must exist before any photo is cached, and
        /// ClearOutOldCache runs before any cached image is opened.
        /// </summary>
        public frmMain()
        {
            // Creates the app data folder and records its path in the registry before the cache
            // folder is created inside it.
            CheckAppFolder(GlobalClass.appDataPath);
            CheckCacheFolder();
            InitializeComponent();

            // Sets the same widths as the designer code: 82 pixels for the photo column, 120 for
            // each text column and 100 for the date.
            oLstLogs.Columns[0].Width = 82;
            oLstLogs.Columns[1].Width = 120;
            oLstLogs.Columns[2].Width = 120;
            oLstLogs.Columns[3].Width = 120;
            oLstLogs.Columns[4].Width = 120;
            oLstLogs.Columns[5].Width = 100;

            // The loop in LoadLogs compares these exact texts with cboActivity.Text, so a renamed
            // item would drop its filter. Index 0, "All Activity", adds no condition.
            cboActivity.Items.Clear();
            cboActivity.Items.Add("All Activity");
            cboActivity.Items.Add("Resident Activity");
            cboActivity.Items.Add("Package Tracking");
            cboActivity.Items.Add("Access Activity");
            cboActivity.Items.Add("Concierge Activity");
            cboActivity.Items.Add("System Activity");
            cboActivity.Items.Add("Invalid Access Activity");
            cboActivity.Items.Add("Emergency Call Activity");

            // The photo column shows an image from imageList1, chosen by the key that LoadLogs
            // stores in each item's imageKey.
            olvColumn1.ImageGetter = new ImageGetterDelegate(this.LogImageGetter);

            // Runs before any cached photo is opened, so files older than six months can still be
            // deleted.
            ClearOutOldCache();

            // May open the login dialog modally while the form is still being built, before Load
            // runs.
            CheckDBLoginSettings();
        }

        /// <summary>
        /// When any of the four connection settings is empty, the login form opens with initialLoad
        /// set. Any exception from the dialog is ignored.
        /// </summary>
        private void CheckDBLoginSettings()
        {
            try
            {
                if (GlobalClass.sqlUid == "" || GlobalClass.sqlPwd == "" || GlobalClass.sqlServer == "" || GlobalClass.sqlPort == "")
                {
                    frmLogin loginForm = new frmLogin(this);
                    loginForm.initialLoad = true;
                    loginForm.ShowDialog();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets the title from the assembly version, for example "AlphaEntry Log Viewer - v1.2.3".
        /// It then restores the window and starts the first load, which may show the security panel
        /// instead of rows.
        /// </summary>
        private void frmMain_Load(Object sender, EventArgs e)
        {
            Version ver = Assembly.GetExecutingAssembly().GetName().Version;
            this.Text = "AlphaEntry Log Viewer - v" + ver.Major.ToString() + "." + ver.Minor.ToString() + "." + ver.Build.ToString();

            // Restores the size first, so the security panel that LoadLogs may show is centred on
            // the final client area.
            LoadWindowSize();
            LoadLogs();
        }

        /// <summary>
        /// Shows a warning box owned by this form. Invoke runs it on the UI thread and waits, so
        /// callers on other threads are blocked until it is dismissed.
        /// </summary>
        public void MsgBox(string msg)
        {
            this.Invoke(new EventHandler(delegate
            {
                MessageBox.Show(this, msg, "AlphaEntry Log Viewer", MessageBoxButtons.OK, MessageBoxIcon.Warning);
             }));
        }

        /// <summary>
        /// Creates the folder if it is missing and stores its path under "appFolderLogViewer" on
        /// every start. Failures are ignored.
        /// </summary>
        private void CheckAppFolder(string path)
        {
            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                WinRegistry.SetRegistryKey("appFolderLogViewer", path, null, null);
            }
            catch
            {
            }
        }

        /// <summary>
        /// The cache folder is appDataPath + "cache", so appDataPath is expected to end with a
        /// separator. Failures are only logged.
        /// </summary>
        private void CheckCacheFolder()
        {
            try
            {
                if (!Directory.Exists(GlobalClass.appDataPath + "cache"))
                {
                    Directory.CreateDirectory(GlobalClass.appDataPath + "cache");
                }
            }
            catch (Exception ex)
            {
                GlobalClass.Log("CheckCacheFolder Error - " + ex.Message);
            }
        }

        /// <summary>
        /// The no-argument form always does a full reload. The filter button and every combo and
        /// date change use it.
        /// </summary>
        public void LoadLogs()
        {
            LoadLogs(true);
        }

        /// <summary>
        /// With initialList true, it clears and re-queries everything in the range, newest first.
        /// With it false, as from tmrLogs, it adds only rows newer than lastId, plays a sound for
        /// each, and keeps the current rows.
        /// </summary>
        public void LoadLogs(bool initialList)
        {
            // Set during SetDefaults, whose changes to the combos and dates raise events that end
            // up here.
            if (settingDefaults)
            {
                return;
            }

            // With no stored credentials, no query is tried and the empty list shows why. This
            // check runs before the security gate.
            if (GlobalClass.sqlUid == "" || GlobalClass.sqlPwd == "" || GlobalClass.sqlServer == "" || GlobalClass.sqlPort == "")
            {
                oLstLogs.EmptyListMsg = "Not connected to database.";
                return;
            }
            else
            {
                oLstLogs.EmptyListMsg = "No Logs for selected filters.";
            }

            // Gate: until a code is accepted or found not to be needed, no log query runs.
            if (!validCodeEntered)
            {
                // A database failure inside UsingSecurityCodes also counts as codes being in use.
                if (UsingSecurityCodes(4))
                {
                    if (!GlobalClass.dbConnected)
                    {
                        // The check could not reach the database: its error shows, and the code is
                        // asked for once it can.
                        oLstLogs.EmptyListMsg = GlobalClass.lastDBConnectionError;
                        return;
                    }
                    ShowSecCodePanel();
                    return;
                }
                else
                {
                    // When no codes are in use, the gate opens. SetDefaults fills the filters and
                    // the recursive LoadLogs() does the full load, after which this call returns.
                    validCodeEntered = true;
                    SetDefaults();
                    LoadLogs();
                }
                return;
            }

            // Stops polling while this load runs. It is turned on again at the end, so the next
            // tick comes one full interval of 5000 ms after this load ends. The early returns
            // above leave the timer as it was.
            tmrLogs.Enabled = false;

            // A full load forgets all previous rows and hides both photo boxes, because the
            // selected row may be gone.
            if (initialList)
            {
                lastId = 0;
                listOfLogs.Clear();
                picPhoto1.Visible = false;
                picPhoto2.Visible = false;
            }

            string sql;

            bool updated = false;

            string startDate;
            string endDate;

            // Only the date part of each picker is used, so times chosen in the pickers do not
            // affect the range.
            startDate = dtpStart.Value.ToString("yyyy-MM-dd");
            // The end bound is exclusive and one day later, so the whole end day is included. For
            // example, an end of 2014-01-05 gives aDateTime < '2014-01-06'.
            endDate = dtpEnd.Value.AddDays(1).ToString("yyyy-MM-dd");

            // The left joins keep log rows with no resident or package. Packages join only for the
            // two package actions, where Logs.data holds the package id as text and is compared
            // with Packages.id cast to nvarchar.
            sql = "Select Logs.id, Logs.entryId, Logs.aDateTime, Logs.action, Logs.data, Logs.photo, Logs.photo2, " +
                  "Names.lastName, Names.firstName, Names.company, Names.suite, " +
                  "Packages.trackingCode, Packages_Types.PackageTypeLongName " +
                  "From [AlphaEntry].[dbo].[Logs] " +
                  "Left Join [AlphaEntry].[dbo].[Names] On Logs.residentId = Names.id " +
                  "Left Join [AlphaEntry].[dbo].[Packages] On (Logs.action = 'Package Delivery' Or Logs.action = 'Package Pickup') And Logs.data = Cast(Packages.id As nvarchar) " +
                  "Left Join [AlphaEntry].[dbo].[Packages_Types] On Packages_Types.ID = Packages.PackageType " +
                  " Where Logs.aDateTime >= '" + startDate + "' And Logs.aDateTime < '" + endDate + "'";

            // Each activity choice adds an IN list of action names. "All Activity" adds nothing.
            // Some actions, such as 'DTMF Relay Call', appear under more than one choice.
            if (cboActivity.Text == "Resident Activity")
            {
                sql = sql + " And Logs.action In ('Phone Call','Relay Call','STR Call'," +
                            "'Phone Panel Call','Relay Panel Call','STR Panel Call'," +
                            "'Package Pickup','DTMF Relay Call','Remote Door Release','Package Delivery','Package Pickup')";
            }
            else if (cboActivity.Text == "Package Tracking")
            {
                sql = sql + " And action In ('Package Delivery','Package Pickup')";
            }
            else if (cboActivity.Text == "Access Activity")
            {
                sql = sql + " And action In ('Tenant Access','Invalid Tenant Access','DTMF Relay Call','Remote Door Release','QwikAccess Tag','Invalid QwikAccess Tag','QwikAccess Code','Invalid QwikAccess Code')";
            }
            else if (cboActivity.Text == "Concierge Activity")
            {
                sql = sql + " And action In ('QwikID','Return Phone Call','Forwarded Call','EC','STR Call Down','STR Call Back','STR Emergency Call'," +
                            "'STR Input Call','STR Input Acknowledged','STR Input Call Closed'," +
                            "'STR Input Cancelled','STR Input Reset')";
            }
            else if (cboActivity.Text == "System Activity")
            {
                sql = sql + " And action In ('Entry Started','Entry Shutdown'," +
                            "'Entry Zone Change','Editor Started'," +
                            "'Editor Exited','Reconnected to Database','No Dialtone','Invalid Security Code')";
            }
            else if (cboActivity.Text == "Invalid Access Activity")
            {
                sql = sql + " And action In ('Invalid Tenant Access','Invalid QwikAccess Tag','Invalid QwikAccess Code')";
            }
            else if (cboActivity.Text == "Emergency Call Activity")
            {
                sql = sql + " And action In ('EC','STR Emergency Call'," +
                            "'STR Input Call','STR Input Acknowledged','STR Input Call Closed'," +
                            "'STR Input Cancelled','STR Input Reset')";
            }

            // Resident items end in 100 spaces and the Names.id, as built by LoadResidents. The
            // last 100 characters, trimmed, leave just the id. For example, "Lee, Ann (4B)" + 100
            // spaces + "57" gives 98 spaces and "57", which trims to 57.
            if (cboResidents.SelectedIndex > 0)
            {
                // Index 0 is "All Residents", which has no id, so only indexes above 0 add a
                // condition.
                int resId = Convert.ToInt32(RightStr(cboResidents.Text, 100).Trim());
                sql = sql + " And Names.id = " + resId;
            }
            if (cboEntries.SelectedIndex > 0)
            {
                int entryId = Convert.ToInt32(RightStr(cboEntries.Text, 100).Trim());
                sql = sql + " And Logs.entryId = " + entryId;
            }
            // Doubling single quotes keeps the text inside the SQL literal. Most fields match
            // anywhere in the text. Suite must match exactly, and tracking code and package type
            // must start with the text.
            if (txtFilter.Text.Trim() != "")
            {
                string txt = txtFilter.Text.Replace("'", "''");
                sql = sql + " And (Logs.action Like '%" + txt + "%' Or Logs.data Like '%" + txt + "%' Or Names.lastName Like '%" + txt + "%' Or Names.firstName Like '%" + txt + "%' Or Names.company Like '%" + txt + "%' Or Names.suite = '" + txt + "' Or Packages.trackingCode Like '" + txt + "%' Or Packages_Types.PackageTypeLongName Like '" + txt + "%')";
            }
            // Polling asks only for rows newer than the last id seen. The date and other filters
            // still apply.
            if (!initialList)
            {
                sql = sql + " And Logs.id > " + lastId;
            }

            // Full loads arrive newest first and are appended. Polls arrive oldest first and are
            // each inserted at index 0, so the newest row ends on top. For example, with lastId
            // 100, rows 101 and then 102 give 102, 101, 100.
            if (initialList)
            {
                sql = sql + " Order By Logs.id Desc";
            }
            else
            {
                sql = sql + " Order By Logs.id Asc";
            }

            // Assumes SQLSelect runs the query and exposes the reader as rdr. A failure to open
            // shows up when rdr is used inside the try.
            SQLSelect dataReader = new SQLSelect(sql, "LoadLogs");

            try
            {
                // Field values are read by name. The photo blobs are read by position: 5 for photo
                // and 6 for photo2, matching their places in the SELECT list.
                while (dataReader.rdr.Read())
                {
                    //id
                    long id = Convert.ToInt64(dataReader.rdr["id"]);

                    //action
                    string action = dataReader.rdr["action"].ToString();

                    //data
                    string data = dataReader.rdr["data"].ToString();

                    //aDateTime
                    DateTime aDateTime = Convert.ToDateTime(dataReader.rdr["aDateTime"]);

                    //entryId
                    int entryId = Convert.ToInt32(dataReader.rdr["entryId"]);

                    //Resident/Staff
                    string company = dataReader.rdr["company"].ToString();
                    string lastName = dataReader.rdr["lastName"].ToString();
                    string firstName = dataReader.rdr["firstName"].ToString();
                    string suite = dataReader.rdr["suite"].ToString();
                    string resident = "";

                    // The display name takes company first, then "last, first", then whichever
                    // name part exists. For example, "Lee" and "Ann" with suite "4B" give "Lee,
                    // Ann (4B)". A row with no name fields but a suite gives " (4B)".
                    if (company != "")
                    {
                        resident = company;
                    }
                    else if (lastName != "" && firstName != "")
                    {
                        resident = lastName + ", " + firstName;
                    }
                    else if (lastName != "")
                    {
                        resident = lastName;
                    }
                    else if (firstName != "")
                    {
                        resident = firstName;
                    }

                    // The suite is appended even when no name was found.
                    if (suite != "")
                    {
                        resident = resident + " (" + suite + ")";
                    }

                    // The entry name comes from the entries cache or from one extra query per
                    // unknown id. Rows with entryId 0 or less get an empty name.
                    string entryName = GetEntryName(entryId);

                    // For package actions, Logs.data holds the package id. The text shown is
                    // replaced by the type name and tracking code, trimmed, so a row with neither
                    // shows an empty string.
                    if (action == "Package Delivery" || action == "Package Pickup")
                    {
                        string packageDesc = dataReader.rdr["PackageTypeLongName"].ToString();
                        
                        string trackingCode = dataReader.rdr["trackingCode"].ToString();
                        
                        data = packageDesc + " " + trackingCode;

                        data = data.Trim();
                    }

                    LogItem item = new LogItem();

                    item.id = id;
                    item.action = action;
                    item.data = data;
                    item.resident = resident;
                    item.entryName = entryName;
                    item.aDateTime = aDateTime;

                    //Photo1
                    if (!dataReader.rdr.IsDBNull(5))
                    {
                        // A bad or unreadable photo is skipped for this row only. The row is still
                        // added, just without an image key.
                        try
                        {
                            // Cache files are named by log id, for example log57_1.jpg, so a photo
                            // is fetched from the database once and reused on later loads.
                            string photoPath = GlobalClass.appDataPath + "cache" + Path.DirectorySeparatorChar + "log" + id.ToString() + "_1.jpg";

                            // Existing files are not rewritten. ClearOutOldCache deletes those
                            // last written more than six months ago.
                            if (!File.Exists(photoPath))
                            {
                                // The blob is copied in 100-byte pieces. GetBytes returns how many
                                // bytes it filled, so a short count marks the last piece.
                                byte[] outByte = new byte[100];
                                long startIndex = 0;
                                int buffer = 100;

                                long retval = dataReader.rdr.GetBytes(5, startIndex, outByte, 0, buffer);
                                FileStream fs = new FileStream(photoPath, FileMode.OpenOrCreate, FileAccess.Write);
                                BinaryWriter bw = new BinaryWriter(fs);
                                // Full pieces are written whole. For a 250-byte blob the reads
                                // return 100, 100 and then 50, so two full writes and a 50-byte
                                // tail are made. For exactly 200 bytes the last read returns 0 and
                                // the tail write is empty.
                                while (retval == buffer)
                                {
                                    bw.Write(outByte);
                                    bw.Flush();
                                    startIndex += buffer;
                                    retval = dataReader.rdr.GetBytes(5, startIndex, outByte, 0, buffer);
                                }
                                // Writes only the bytes filled by the last read, not stale bytes
                                // left from the piece before.
                                bw.Write(outByte, 0, (int)retval);
                                bw.Flush();
                                bw.Close();
                                bw.Dispose();
                                fs.Close();
                                fs.Dispose();
                            }

                            //Add photos to image list..

                            string key = "log" + id.ToString() + "_1";

                            // The image list is keyed by file name and kept across loads, so a log
                            // already seen is not loaded again.
                            if (!imageList1.Images.ContainsKey(key))
                            {
                                imageList1.Images.Add(key, Image.FromFile(photoPath));
                            }

                            // Setting the key only after the image is in the list means
                            // LogImageGetter never returns a key with no image.
                            item.imageKey = key;
                        }
                        catch
                        {
                        }
                    }

                    //Photo2
                    if (!dataReader.rdr.IsDBNull(6))
                    {
                        // The second photo is only written to the cache here.
                        // oLstLogs_SelectionChanged shows it from that file when its row is
                        // selected.
                        try
                        {
                            string photoPath = GlobalClass.appDataPath + "cache" + Path.DirectorySeparatorChar + "log" + id.ToString() + "_2.jpg";

                            if (!File.Exists(photoPath))
                            {
                                byte[] outByte = new byte[100];
                                long startIndex = 0;
                                int buffer = 100;

                                long retval = dataReader.rdr.GetBytes(6, startIndex, outByte, 0, buffer);
                                FileStream fs = new FileStream(photoPath, FileMode.OpenOrCreate, FileAccess.Write);
                                BinaryWriter bw = new BinaryWriter(fs);
                                while (retval == buffer)
                                {
                                    bw.Write(outByte);
                                    bw.Flush();
                                    startIndex += buffer;
                                    retval = dataReader.rdr.GetBytes(6, startIndex, outByte, 0, buffer);
                                }
                                bw.Write(outByte, 0, (int)retval);
                                bw.Flush();
                                bw.Close();
                                bw.Dispose();
                                fs.Close();
                                fs.Dispose();
                            }
                        }
                        catch
                        {
                        }
                    }

                    // Full loads arrive in descending id order, so appending keeps newest first.
                    // The else branch handles the ascending poll order.
                    if (initialList)
                    {
                        listOfLogs.Add(item);
                    }
                    else
                    {
                        listOfLogs.Insert(0, item);
                    }

                    // Taken as a maximum rather than the last row read, so it is right in both
                    // descending full loads and ascending polls.
                    if (id > lastId)
                    {
                        lastId = id;
                    }

                    updated = true;

                    // Only rows that arrive by polling make a sound. Actions starting with
                    // "Invalid" or "No ", in any case, use invalid.wav; the rest use tone.wav.
                    if (!initialList)
                    {
                        // LeftStr returns "" for text shorter than the length asked for, so a
                        // short action such as "EC" never matches.
                        if (LeftStr(item.action, 7).ToUpper() == "INVALID" || LeftStr(item.action, 3).ToUpper() == "NO ")
                        {
                            PlaySound("invalid.wav");
                        }
                        else
                        {
                            PlaySound("tone.wav");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // When a connection error was recorded, it is shown instead of the reader's
                // message. The button to change the database is enabled again so another server
                // can be chosen.
                string eMsg = e.Message;
                if (GlobalClass.lastDBConnectionError != "")
                {
                    eMsg = GlobalClass.lastDBConnectionError;
                }
                
                GlobalClass.Log("LoadLogs Error - " + eMsg);

                cmdDatabase.Enabled = true;
                oLstLogs.EmptyListMsg = eMsg;
            }
            // Runs after the catch as well, so the reader is closed on both paths. Rows read
            // before an error stay in listOfLogs.
            dataReader.Close();

            lblCount.Text = "Count: " + listOfLogs.Count.ToString();
            // Keeps the count label right-aligned with the list's right edge as its text width
            // changes.
            lblCount.Left = oLstLogs.Left + oLstLogs.Width - lblCount.Width;

            // A poll that found nothing leaves the list alone, so the selection and scroll
            // position are kept. A full load always rebinds, even when empty, so old rows are
            // cleared.
            if (initialList || updated)
            {
                oLstLogs.SetObjects(listOfLogs);
            }

            // Printing needs at least one row.
            cmdPrint.Enabled = (listOfLogs.Count > 0);

            // Re-enabled after every load that reaches this point, including one that failed, so
            // polling goes on after errors.
            tmrLogs.Enabled = true;
        }

        /// <summary>
        /// Looks in the entries cache first. On a miss, it queries Entries once and caches the
        /// result. An id with no row returns "" and is queried again each time it appears.
        /// </summary>
        private string GetEntryName(int entryId)
        {
            string name = "";

            if (entryId > 0)
            {
                foreach (Entry entry in entries)
                {
                    if (entry.id == entryId)
                    {
                        name = entry.name;
                        break;
                    }
                }

                if (name == "")
                {
                    SQLSelect dataReader = new SQLSelect("Select entryName From [AlphaEntry].[dbo].[Entries] Where entryId = " + entryId, "GetEntryName");

                    try
                    {
                        if (dataReader.rdr.Read())
                        {
                            name = dataReader.rdr["entryName"].ToString();
                            entries.Add(new Entry(entryId, name));
                        }
                    }
                    catch
                    {
                    }

                    dataReader.Close();
                }
            }

            return name;
        }

        private string GetPackageDesc(int packageType_id)
        {
            string desc = "";

            if (packageType_id > 0)
            {
                foreach (PackageType pType in packageTypes)
                {
                    if (pType.id == packageType_id)
                    {
                        desc = pType.desc;
                        break;
                    }
                }

                if (desc == "")
                {
                    SQLSelect dataReader = new SQLSelect("Select PackageTypeLongName From [AlphaEntry].[dbo].[Packages_Types] Where id = " + packageType_id, "GetPackageDesc");

                    try
                    {
                        if (dataReader.rdr.Read())
                        {
                            desc = dataReader.rdr["PackageTypeLongName"].ToString();
                            packageTypes.Add(new PackageType(packageType_id, desc));
                        }
                    }
                    catch
                    {
                    }

                    dataReader.Close();
                }
            }

            return desc;
        }

        /// <summary>
        /// The login form gets this form as its owner argument and is shown modally. This handler
        /// does not reload the logs itself.
        /// </summary>
        private void cmdDatabase_Click(Object sender, EventArgs e)
        {
            frmLogin loginForm = new frmLogin(this);
            loginForm.ShowDialog();
        }

        /// <summary>
        /// Returns true when any TenantAccess row has accessType0 set, or the column for the given
        /// type. For 4 the condition is "accessType0 = 'True' Or accessType4 = 'True'".
        /// </summary>
        private bool UsingSecurityCodes(int accessType)
        {
            bool retVal = false;
            // Top 1 is used because only whether any row exists matters.
            string sql = "Select Top 1 id From TenantAccess Where accessType0 = 'True'";
            if (accessType > 0)
            {
                sql = sql + " Or accessType" + accessType + " = 'True'";
            }
            try
            {
                SQLSelect dataReader = new SQLSelect(sql, "UsingSecurityCodes");
                if (dataReader.rdr.Read())
                {
                    retVal = true;
                }
                dataReader.Close();
            }
            catch (Exception ex)
            {
                GlobalClass.Log("UsingSecurityCodes Error - " + ex.Message);
                // A check that fails asks for the code rather than skipping it.
                retVal = true;
            }
            return retVal;
        }

        private bool InDesignMode()
        {
            bool retVal = false;
            try
            {
                if (Debugger.IsAttached)
                {
                    retVal = true;
                }
            }
            catch
            {
            }

            return retVal;
        }

        /// <summary>
        /// Centres the 300 × 400 panel with integer division. For a 1037 × 569 client area, Left is
        /// 518 − 150 = 368 and Top is 284 − 200 = 84. The panel hides the database button and
        /// clears any earlier entry.
        /// </summary>
        private void ShowSecCodePanel()
        {
            pnlSecCode.Left = WindowWidth() / 2 - pnlSecCode.Width / 2;
            pnlSecCode.Top = WindowHeight() / 2 - pnlSecCode.Height / 2;
            pnlSecCode.Visible = true;
            pnlSecCode.BringToFront();
            cmdDatabase.Visible = false;
            // Enter in the code box goes to the form's AcceptButton, so it is OK while the panel shows.
            this.AcceptButton = cmdSecCodeOK;
            txtSecCode.Text = "";
            txtSecCode.Focus();

            System.Media.SystemSounds.Asterisk.Play();
        }

        /// <summary>
        /// Restores the filter button as the Enter target. When no code has been accepted, the list
        /// explains why it is empty; the next filter change runs LoadLogs, which shows the panel
        /// again.
        /// </summary>
        private void CloseSecCodePanel()
        {
            pnlSecCode.Visible = false;
            cmdDatabase.Visible = true;
            this.AcceptButton = cmdFilter;
            if (validCodeEntered)
            {
                this.Focus();
            }
            else
            {
                oLstLogs.EmptyListMsg = "Security code needs to be entered!";
            }
        }

        /// <summary>
        /// Uses the client width unless the form is minimized or borderless and maximized. In those
        /// cases the width of its screen is used, so the panel is still placed sensibly.
        /// </summary>
        private int WindowWidth()
        {
            int retVal = this.ClientSize.Width;

            if (this.WindowState == FormWindowState.Minimized || (this.FormBorderStyle == FormBorderStyle.None && this.WindowState == FormWindowState.Maximized))
            {
                retVal = this.ScreenWidth();
            }

            return retVal;
        }

        private int WindowHeight()
        {
            int retVal = this.ClientSize.Height;

            if (this.WindowState == FormWindowState.Minimized || (this.FormBorderStyle == FormBorderStyle.None && this.WindowState == FormWindowState.Maximized))
            {
                retVal = this.ScreenHeight();
            }

            return retVal;
        }

        /// <summary>
        /// Uses the bounds of the screen showing the form. If that fails, it falls back to the
        /// primary screen's working area, which leaves out the taskbar.
        /// </summary>
        private int ScreenWidth()
        {
            int retVal;
            try
            {
                Rectangle R = Screen.FromControl(this).Bounds;
                retVal = R.Width;
            }
            catch
            {
                retVal = Screen.PrimaryScreen.WorkingArea.Width;
            }

            return retVal;
        }

        private int ScreenHeight()
        {
            int retVal;
            try
            {
                Rectangle R = Screen.FromControl(this).Bounds;
                retVal = R.Height;
            }
            catch
            {
                retVal = Screen.PrimaryScreen.WorkingArea.Height;
            }

            return retVal;
        }

        /// <summary>
        /// Enter submits and Escape closes the panel. Both are marked handled so the text box does
        /// not also process them. Any other key switches matching to the typed code column.
        /// </summary>
        private void txtSecCode_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (Char)(Keys.Enter))
            {
                e.Handled = true;
                SecCodeEntered();
            }
            else if (e.KeyChar == (Char)(Keys.Escape))
            {
                e.Handled = true;
                CloseSecCodePanel();
            }
            else
            {
                // A single typed character, even after keypad presses, makes the whole code be
                // matched against the code column.
                secCodeKeyboardEntry = true;
            }
        }

        /// <summary>
        /// A good code opens the gate and runs the first full load. A bad one is logged to the
        /// database on a background thread, shown in a message box and counted; the third failure
        /// closes the form.
        /// </summary>
        private void SecCodeEntered()
        {
            if (ValidSecurityCode(4))
            {
                validCodeEntered = true;
                CloseSecCodePanel();
                SetDefaults();
                LoadLogs();
            }
            else
            {
                DBLog(0, "Invalid Security Code", "", true);

                MsgBox("Invalid Security Code");
                // Counts are kept across panel openings: the first failure gives 1, the second 2,
                // and the third reaches 3 and closes the form.
                secCodeTry++;
                if (secCodeTry >= 3)
                {
                    this.Close();
                }
                else
                {
                    txtSecCode.Text = "";
                    txtSecCode.Focus();
                }
            }
        }

        /// <summary>
        /// True when a TenantAccess row matches the code and has the column for the given type set.
        /// A query error returns false, so it counts as a wrong code.
        /// </summary>
        private bool ValidSecurityCode(int accessType)
        {
            bool retVal = false;
            try
            {
                string sql;
                // Typed entry compares the text as entered, with quotes doubled. Keypad-only entry
                // compares the result of ConvertCodeToNumbers with numericalCode.
                if (secCodeKeyboardEntry)
                {
                    sql = "Select resId From TenantAccess Where code = '" + txtSecCode.Text.Replace("'", "''") + "' And accessType" + accessType + " = 'True'";
                }
                else
                {
                    sql = "Select resId From TenantAccess Where numericalCode = '" + ConvertCodeToNumbers(txtSecCode.Text) + "' And accessType" + accessType + " = 'True'";
                }
                SQLSelect dataReader = new SQLSelect(sql, "ValidSecurityCode");
                if (dataReader.rdr.Read())
                {
                    retVal = true;
                }
                dataReader.Close();
            }
            catch (Exception ex)
            {
                GlobalClass.Log("ValidSecurityCode Error - " + ex.Message);
            }

            return retVal;
        }

        /// <summary>
        /// Maps each character to a telephone keypad digit. Digits stay as they are, letters take
        /// the digit of their key, and anything else becomes "!". For example, "Ab1-" gives "221!".
        /// </summary>
        private string ConvertCodeToNumbers(string code)
        {
            string num = "";

            string ch;
            for (int i = 0; i < code.Length; i++)
            {
                // Upper-casing first lets lower-case letters map the same way. Char.IsDigit also
                // accepts non-ASCII decimal digits, which are kept as they are.
                ch = code.Substring(i, 1).ToUpper();
                if (Char.IsDigit(ch, 0))
                {
                    num = num + ch;
                }
                else
                {
                    switch (ch)
                    {
                        case "A":
                        case "B":
                        case "C":
                            num = num + "2";
                            break;
                        case "D":
                        case "E":
                        case "F":
                            num = num + "3";
                            break;
                        case "G":
                        case "H":
                        case "I":
                            num = num + "4";
                            break;
                        case "J":
                        case "K":
                        case "L":
                            num = num + "5";
                            break;
                        case "M":
                        case "N":
                        case "O":
                            num = num + "6";
                            break;
                        case "P":
                        case "Q":
                        case "R":
                        case "S":
                            num = num + "7";
                            break;
                        case "T":
                        case "U":
                        case "V":
                            num = num + "8";
                            break;
                        case "W":
                        case "X":
                        case "Y":
                        case "Z":
                            num = num + "9";
                            break;
                        // The "!" makes an unmapped character produce a code that a purely numeric
                        // stored value cannot equal.
                        default:
                            num = num + "!";
                            break;
                    }
                }
            }

            return num;
        }

        private void cmdSecCodeCancel_Click(Object sender, EventArgs e)
        {
            CloseSecCodePanel();
        }

        /// <summary>
        /// With useThread, the write runs on its own named thread and the caller does not wait.
        /// Without it, it runs inline. Either way, errors are swallowed in DBLogT.
        /// </summary>
        private void DBLog(long resId, string action, string data, bool useThread)
        {
            if (useThread)
            {
                // The lambda captures the three arguments, so the thread uses the values passed to
                // this call.
                Thread oThread = new Thread(() => DBLogT(resId, action, data));
                oThread.Name = "DBLogT";
                oThread.Start();
            }
            else
            {
                DBLogT(resId, action, data);
            }
        }

        /// <summary>
        /// Saves the entry with empty strings for both images. Any exception is discarded so a
        /// failed log write never reaches the UI.
        /// </summary>
        private void DBLogT(long resId, string action, string data)
        {
            try
            {
                string image = "";
                string image2 = "";

                GlobalClass.DBLogSave(resId, action, data, image, image2);
            }
            catch { }
        }

        private void cmdSecCodeOK_Click(Object sender, EventArgs e)
        {
            SecCodeEntered();
        }

        /// <summary>
        /// Each keypad button shows a 1-pixel border while pressed. Every button follows the same
        /// pattern, with only the digit changing.
        /// </summary>
        private void cmdSecCode1_MouseDown(object sender, MouseEventArgs e)
        {
            cmdSecCode1.FlatAppearance.BorderSize = 1;
        }
        /// <summary>
        /// The digit is added on mouse up rather than click, and a tick is played. Keypad digits do
        /// not set secCodeKeyboardEntry, so a code entered only by keypad is matched as numbers.
        /// </summary>
        private void cmdSecCode1_MouseUp(object sender, MouseEventArgs e)
        {
            cmdSecCode1.FlatAppearance.BorderSize = 0;
            txtSecCode.Text = txtSecCode.Text + "1";
            PlaySound("tick.wav");
        }

        /// <summary>
        /// Sound files are looked up in a "sounds" folder beside the executable. A missing file or
        /// playback error is only logged, together with the full path tried.
        /// </summary>
        private void PlaySound(string filename)
        {
            try
            {
                filename = AppLocation() + "sounds" + Path.DirectorySeparatorChar + filename;
                sPlayer.SoundLocation = filename;
                sPlayer.Play();
            }
            catch (Exception ex)
            {
                GlobalClass.Log("PlaySound Error - " + ex.Message + " - filename:" + filename);
            }
        }

        /// <summary>
        /// Returns the executable's folder with a trailing separator. On failure it returns "", so
        /// sound paths become relative to the current directory.
        /// </summary>
        private string AppLocation()
        {
            string retVal = "";

            try
            {
                retVal = Application.ExecutablePath;
                retVal = Path.GetDirectoryName(retVal);
                retVal = retVal + Path.DirectorySeparatorChar;
            }
            catch
            { }

            return retVal;
        }

        /// <summary>
        /// Same press and release pattern as button 1, for digit 2.
        /// </summary>
        private void cmdSecCode2_MouseDown(object sender, MouseEventArgs e)
        {
            cmdSecCode2.FlatAppearance.BorderSize = 1;
        }

        private void cmdSecCode2_MouseUp(object sender, MouseEventArgs e)
        {
            cmdSecCode2.FlatAppearance.BorderSize = 0;
            txtSecCode.Text = txtSecCode.Text + "2";
            PlaySound("tick.wav");
        }

        private void cmdSecCode3_MouseDown(object sender, MouseEventArgs e)
        {
            cmdSecCode3.FlatAppearance.BorderSize = 1;
        }

        private void cmdSecCode3_MouseUp(object sender, MouseEventArgs e)
        {
            cmdSecCode3.FlatAppearance.BorderSize = 0;
            txtSecCode.Text = txtSecCode.Text + "3";
            PlaySound("tick.wav");
        }

        private void cmdSecCode4_MouseDown(object sender, MouseEventArgs e)
        {
            cmdSecCode4.FlatAppearance.BorderSize = 1;
        }

        private void cmdSecCode4_MouseUp(object sender, MouseEventArgs e)
        {
            cmdSecCode4.FlatAppearance.BorderSize = 0;
            txtSecCode.Text = txtSecCode.Text + "4";
            PlaySound("tick.wav");
        }

        private void cmdSecCode5_MouseDown(object sender, MouseEventArgs e)
        {
            cmdSecCode5.FlatAppearance.BorderSize = 1;
        }

        private void cmdSecCode5_MouseUp(object sender, MouseEventArgs e)
        {
            cmdSecCode5.FlatAppearance.BorderSize = 0;
            txtSecCode.Text = txtSecCode.Text + "5";
            PlaySound("tick.wav");
        }

        private void cmdSecCode6_MouseDown(object sender, MouseEventArgs e)
        {
            cmdSecCode6.FlatAppearance.BorderSize = 1;
        }

        private void cmdSecCode6_MouseUp(object sender, MouseEventArgs e)
        {
            cmdSecCode6.FlatAppearance.BorderSize = 0;
            txtSecCode.Text = txtSecCode.Text + "6";
            PlaySound("tick.wav");
        }

        private void cmdSecCode7_MouseDown(object sender, MouseEventArgs e)
        {
            cmdSecCode7.FlatAppearance.BorderSize = 1;
        }

        private void cmdSecCode7_MouseUp(object sender, MouseEventArgs e)
        {
            cmdSecCode7.FlatAppearance.BorderSize = 0;
            txtSecCode.Text = txtSecCode.Text + "7";
            PlaySound("tick.wav");
        }

        private void cmdSecCode8_MouseDown(object sender, MouseEventArgs e)
        {
            cmdSecCode8.FlatAppearance.BorderSize = 1;
        }

        private void cmdSecCode8_MouseUp(object sender, MouseEventArgs e)
        {
            cmdSecCode8.FlatAppearance.BorderSize = 0;
            txtSecCode.Text = txtSecCode.Text + "8";
            PlaySound("tick.wav");
        }

        private void cmdSecCode9_MouseDown(object sender, MouseEventArgs e)
        {
            cmdSecCode9.FlatAppearance.BorderSize = 1;
        }

        private void cmdSecCode9_MouseUp(object sender, MouseEventArgs e)
        {
            cmdSecCode9.FlatAppearance.BorderSize = 0;
            txtSecCode.Text = txtSecCode.Text + "9";
            PlaySound("tick.wav");
        }

        private void cmdSecCode0_MouseDown(object sender, MouseEventArgs e)
        {
            cmdSecCode0.FlatAppearance.BorderSize = 1;
        }

        private void cmdSecCode0_MouseUp(object sender, MouseEventArgs e)
        {
            cmdSecCode0.FlatAppearance.BorderSize = 0;
            txtSecCode.Text = txtSecCode.Text + "0";
            PlaySound("tick.wav");
        }

        /// <summary>
        /// Restores the bounds saved by SaveWindowSize from registry values named LogViewerW, H, X,
        /// Y and M. Any read or conversion error leaves the window as far as it had got.
        /// </summary>
        private void LoadWindowSize()
        {
            string namePrefix = "LogViewer";

            int wVar = 0;
            int hVar = 0;
            int xVar = 0;
            int yVar = 0;

            try
            {
                // When there is no stored width, nothing is restored and the designer size and
                // position are kept.
                Object oVar = WinRegistry.GetRegistryKey(namePrefix + "W", null, null);
                if (oVar != null)
                {
                    wVar = Convert.ToInt32(oVar);
                }
                else
                {
                    // A missing height, X or Y value later is taken as 0, not skipped.
                    return; //don't adjust size if this is first-time running
                }
                this.Width = wVar;

                oVar = WinRegistry.GetRegistryKey(namePrefix + "H", null, null);
                if (oVar != null)
                {
                    hVar = Convert.ToInt32(oVar);
                }
                this.Height = hVar;

                oVar = WinRegistry.GetRegistryKey(namePrefix + "X", null, null);
                if (oVar != null)
                {
                    xVar = Convert.ToInt32(oVar);
                    // Pulls the window back so it fits the virtual screen width, then clamps at 0.
                    // For example, with a width of 1037, a screen width of 1920 and a stored X of
                    // 1500, 1500 + 1037 > 1920 gives X = 883.
                    if (xVar + this.Width > SystemInformation.VirtualScreen.Width)
                    {
                        xVar = SystemInformation.VirtualScreen.Width - this.Width;
                    }
                    if (xVar < 0)
                    {
                        xVar = 0;
                    }
                }
                this.Left = xVar;

                oVar = WinRegistry.GetRegistryKey(namePrefix + "Y", null, null);
                if (oVar != null)
                {
                    yVar = Convert.ToInt32(oVar);
                    if (yVar + this.Height > SystemInformation.VirtualScreen.Height)
                    {
                        yVar = SystemInformation.VirtualScreen.Height - this.Height;
                    }
                    if (yVar < 0)
                    {
                        yVar = 0;
                    }
                }
                this.Top = yVar;

                // The maximized flag is applied last, so the normal bounds set above are kept for
                // when the window is restored.
                oVar = WinRegistry.GetRegistryKey(namePrefix + "M", null, null);
                if (oVar != null)
                {
                    if (oVar.ToString().ToLower() == "true")
                    {
                        this.WindowState = FormWindowState.Maximized;
                    }
                    else
                    {
                        this.WindowState = FormWindowState.Normal;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// A maximized window stores only M = true, so the earlier normal bounds remain for the
        /// next restore. A minimized window stores nothing.
        /// </summary>
        private void SaveWindowSize()
        {
            string namePrefix = "LogViewer";

            // The order of checks matters: maximized first, then any state other than minimized,
            // so minimized sizes are never saved.
            if (this.WindowState == FormWindowState.Maximized)
            {
                WinRegistry.SetRegistryKey(namePrefix + "M", true, null, null);
            }
            else if (this.WindowState != FormWindowState.Minimized)
            {
                WinRegistry.SetRegistryKey(namePrefix + "X", this.Left, null, null);
                WinRegistry.SetRegistryKey(namePrefix + "Y", this.Top, null, null);
                WinRegistry.SetRegistryKey(namePrefix + "H", this.Height, null, null);
                WinRegistry.SetRegistryKey(namePrefix + "W", this.Width, null, null);
                WinRegistry.SetRegistryKey(namePrefix + "M", false, null, null);
            }
        }

        /// <summary>
        /// Saving on deactivate catches moves that end without a ResizeEnd, such as when focus
        /// moves to another window.
        /// </summary>
        private void frmMain_Deactivate(Object sender, EventArgs e)
        {
            SaveWindowSize();
        }

        /// <summary>
        /// Raised after a user drag or resize ends, so the new bounds are saved at once.
        /// </summary>
        private void frmMain_ResizeEnd(Object sender, EventArgs e)
        {
            SaveWindowSize();
        }

        /// <summary>
        /// The base handler runs first, so the saved state reflects the change made by the system
        /// command.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            // WM_SYSCOMMAND is caught for two command values. Maximize and restore do not raise
            // ResizeEnd, so this saves the bounds for them.
            if (m.Msg == 274) // WM_SYSCOMMAND
            {
                if (m.WParam == (IntPtr)0xF030 || m.WParam == (IntPtr)0xF120)
                {
                    SaveWindowSize();
                }
            }
        }

        /// <summary>
        /// Deletes cached .jpg files whose last write time is more than six months back, using
        /// local time. Errors stop the sweep and are only logged.
        /// </summary>
        private void ClearOutOldCache()
        {
            try
            {
                string path = GlobalClass.appDataPath + "cache" + Path.DirectorySeparatorChar;
                DirectoryInfo di = new DirectoryInfo(path);
                FileInfo[] arrFileInfo = di.GetFiles("*.jpg");
                foreach (FileInfo fi in arrFileInfo)
                {
                    DateTime lwt = fi.LastWriteTime;
                    // For example, a file written on 1 March is deleted once the current time is
                    // past 1 September of that year.
                    if (DateTime.Now > lwt.AddMonths(6))
                    {
                        GlobalClass.KillFile(path + fi.Name);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalClass.Log("ClearOutOldCache Error - " + ex.Message);
            }
        }

        /// <summary>
        /// Fills the filters and title from the database while LoadLogs is blocked. The caller must
        /// run LoadLogs afterwards, as SecCodeEntered and LoadLogs both do.
        /// </summary>
        private void SetDefaults()
        {
            // The guard must be set before any control change below, because each change raises an
            // event that calls LoadLogs.
            settingDefaults = true;

            Version ver = Assembly.GetExecutingAssembly().GetName().Version;
            this.Text = "AlphaEntry Log Viewer - v" + ver.Major.ToString() + "." + ver.Minor.ToString() + "." + ver.Build.ToString();

            cboActivity.SelectedIndex = 0;

            DateTime firstLog = DateTime.Now;

            SQLSelect dataReader;
            try
            {
                dataReader = new SQLSelect("Select name From [AlphaEntry].[dbo].[Settings]", "SetDefaults");
                if (dataReader.rdr.Read())
                {
                    this.Text = "AlphaEntry Log Viewer - " + dataReader.rdr["name"].ToString() + " - v" + ver.Major.ToString() + "." + ver.Minor.ToString() + "." + ver.Build.ToString();
                }
                dataReader.Close();

                // Sorting descending returns the most recent log time, so the start date defaults
                // to the day of the newest log. With no logs, or on error, it stays at now.
                dataReader = new SQLSelect("Select Top 1 aDateTime From [AlphaEntry].[dbo].[Logs] Order By aDateTime Desc", "SetDefaults");
                if (dataReader.rdr.Read())
                {
                    firstLog = dataReader.rdr.GetDateTime(0);
                }
                dataReader.Close();
            }
            catch (Exception ex)
            {
                GlobalClass.Log("SetDefaults Error - " + ex.Message);
            }

            // The start picker is set before the end picker; with the guard set, neither change
            // starts a query.
            dtpStart.Value = firstLog;
            dtpEnd.Value = DateTime.Now;

            LoadResidents();
            LoadEntries();

            // Cleared only at the end. An exception in LoadResidents or LoadEntries is caught
            // inside them, so the guard is always reset.
            settingDefaults = false;
        }

        /// <summary>
        /// The form's AcceptButton, so Enter in the text filter also runs a full reload.
        /// </summary>
        private void cmdFilter_Click(Object sender, EventArgs e)
        {
            LoadLogs();
        }

        /// <summary>
        /// Returns the first length characters, or "" when the text is shorter than length or null.
        /// It does not return a shorter string.
        /// </summary>
        private string LeftStr(string text, int length)
        {
            string retVal = "";

            try
            {
                if (text.Length >= length)
                {
                    retVal = text.Substring(0, length);
                }
            }
            catch
            {
            }

            return retVal;
        }

        /// <summary>
        /// Returns the last length characters, or "" when the text is shorter. Combo items stay
        /// readable here only because the padding makes them at least 100 characters longer than
        /// the name.
        /// </summary>
        private string RightStr(string text, int length)
        {
            string retVal = "";

            try
            {
                if (text.Length >= length)
                {
                    retVal = text.Substring(text.Length - length);
                }
            }
            catch
            {
            }

            return retVal;
        }

        /// <summary>
        /// Rebuilds the resident filter from visible Names rows of type 'R', sorted by sortField.
        /// The display text is built in the same order as the names in LoadLogs.
        /// </summary>
        private void LoadResidents()
        {
            cboResidents.Items.Clear();

            cboResidents.Items.Add("All Residents");

            cboResidents.SelectedIndex = 0;

            SQLSelect dataReader = null;
            try
            {
                dataReader = new SQLSelect("Select id, firstName, lastName, company, suite From [AlphaEntry].[dbo].[Names] Where resType = 'R' And hide = 'False' Order By sortField", "LoadResidents");

                while (dataReader.rdr.Read())
                {
                    string strTemp = "";

                    int resId = Convert.ToInt32(dataReader.rdr["id"]);
                    string firstName = dataReader.rdr["firstName"].ToString();
                    string lastName = dataReader.rdr["lastName"].ToString();
                    string company = dataReader.rdr["company"].ToString();
                    string suite = dataReader.rdr["suite"].ToString();

                    if (company != "")
                    {
                        strTemp = company;
                    }
                    else if (lastName != "" && firstName != "")
                    {
                        strTemp = lastName + ", " + firstName;
                    }
                    else if (lastName != "")
                    {
                        strTemp = lastName;
                    }
                    else if (firstName != "")
                    {
                        strTemp = firstName;
                    }

                    if (suite != "")
                    {
                        strTemp = strTemp + " (" + suite + ")";
                    }

                    // The name and id are packed into one item, separated by 100 spaces. LoadLogs
                    // reads the id back with RightStr, and cmdPrint_Click reads the name with
                    // LeftStr, which loses the end of names longer than 100 characters.
                    cboResidents.Items.Add(strTemp + new string(' ', 100) + resId.ToString());
                }

                dataReader.Close();
            }
            catch (Exception ex)
            {
                GlobalClass.Log("LoadResidents Error - " + ex.Message);
                if (dataReader != null) { dataReader.Close(); }
            }
        }

        /// <summary>
        /// Rebuilds the entry filter, ordered by name, with "All Entries" at index 0.
        /// </summary>
        private void LoadEntries()
        {
            cboEntries.Items.Clear();

            cboEntries.Items.Add("All Entries");

            cboEntries.SelectedIndex = 0;

            try
            {
                SQLSelect dataReader = new SQLSelect("Select entryId, entryName From [AlphaEntry].[dbo].[Entries] Order By entryName", "LoadEntries");

                while (dataReader.rdr.Read())
                {
                    int entryId = Convert.ToInt32(dataReader.rdr["entryId"]);
                    string entryName = dataReader.rdr["entryName"].ToString();

                    // Uses the same 100-space packing as residents, so LoadLogs can read entryId
                    // from the end of the text.
                    cboEntries.Items.Add(entryName + new string(' ', 100) + entryId.ToString());
                }

                dataReader.Close();
            }
            catch (Exception ex)
            {
                GlobalClass.Log("LoadEntries Error - " + ex.Message);
            }
        }

        /// <summary>
        /// Colours rows white on red when the action starts with "Invalid" or "No ", using the same
        /// rule as the new-row sound, for example "No Dialtone".
        /// </summary>
        private void oLstLogs_FormatRow(object sender, FormatRowEventArgs e)
        {
            LogItem item = (LogItem)e.Model;

            if (LeftStr(item.action, 7).ToUpper() == "INVALID" || LeftStr(item.action, 3).ToUpper() == "NO ")
            {
                e.Item.BackColor = Color.Red;
                e.Item.ForeColor = Color.White;
            }
        }

        /// <summary>
        /// Returns the key set by LoadLogs, or null when the row has no cached photo, which leaves
        /// the cell empty.
        /// </summary>
        public object LogImageGetter(object rowObject)
        {
            return ((LogItem)rowObject).imageKey;
        }

        /// <summary>
        /// Shows the selected row's cached photos, one box per file found. When nothing is
        /// selected, SelectedItem is null and the exception is caught, so both boxes stay hidden.
        /// </summary>
        private void oLstLogs_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                picPhoto1.Visible = false;
                picPhoto2.Visible = false;
                // The previous row's pictures are released, and with them their cache files.
                if (picPhoto1.Image != null) { Image old = picPhoto1.Image; picPhoto1.Image = null; old.Dispose(); }
                if (picPhoto2.Image != null) { Image old = picPhoto2.Image; picPhoto2.Image = null; old.Dispose(); }

                // MultiSelect is off in the designer, so there is at most one selected row.
                LogItem item = (LogItem)oLstLogs.SelectedItem.RowObject;

                // The paths must match the cache names written in LoadLogs, log{id}_1.jpg and
                // log{id}_2.jpg.
                string photoPath = GlobalClass.appDataPath + "cache" + Path.DirectorySeparatorChar + "log" + item.id + "_1.jpg";
                if (File.Exists(photoPath))
                {
                    picPhoto1.Image = Image.FromFile(photoPath);
                    picPhoto1.Visible = true;
                }

                photoPath = GlobalClass.appDataPath + "cache" + Path.DirectorySeparatorChar + "log" + item.id + "_2.jpg";
                if (File.Exists(photoPath))
                {
                    picPhoto2.Image = Image.FromFile(photoPath);
                    picPhoto2.Visible = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds a header from the filters in use and prints the list through the dialog. For
        /// example, 1/5/2014 to 1/7/2014 with Package Tracking gives "AlphaEntry Logs
        /// 1/5/2014-1/7/2014, Package Tracking".
        /// </summary>
        private void cmdPrint_Click(object sender, EventArgs e)
        {
            string title = "AlphaEntry Logs";

            // A single-day range prints only one date.
            title = title + " " + dtpStart.Value.ToString("M/d/yyyy");
            if (dtpStart.Value.Date != dtpEnd.Value.Date)
            {
                title = title + "-" + dtpEnd.Value.ToString("M/d/yyyy");
            }
            if (cboActivity.SelectedIndex > 0)
            {
                title = title + ", " + cboActivity.Text;
            }
            if (cboResidents.SelectedIndex > 0)
            {
                title = title + ", " + LeftStr(cboResidents.Text, 100).Trim();
            }
            if (cboEntries.SelectedIndex > 0)
            {
                title = title + ", " + LeftStr(cboEntries.Text, 100).Trim();
            }
            if (txtFilter.Text.Trim() != "")
            {
                title = title + ", " + txtFilter.Text.Trim();
            }

            // The header format is set again on each print, replacing the designer's 24-point
            // Verdana with 10-point Arial, black text, no background and a thin bottom rule.
            this.listViewPrinter1.Header = title;
            this.listViewPrinter1.HeaderFormat = BlockFormat.Header(new Font("Arial", 10));
            this.listViewPrinter1.HeaderFormat.TextBrush = System.Drawing.Brushes.Black;
            this.listViewPrinter1.HeaderFormat.BackgroundBrush = null;
            this.listViewPrinter1.HeaderFormat.SetBorderPen(BrightIdeasSoftware.Sides.Bottom, new System.Drawing.Pen(System.Drawing.Color.Black, 0.5F));

            Version ver = Assembly.GetExecutingAssembly().GetName().Version;
            this.listViewPrinter1.Footer = "AlphaEntry Log Viewer - v" + ver.Major.ToString() + "." + ver.Minor.ToString() + "." + ver.Build.ToString() + " - Printed: " + DateTime.Now.ToString("ddd, MMM d, yyyy h:mm tt") + " - " + lblCount.Text;

            // Prints the rows oLstLogs currently shows, as set by ListView in the designer.
            this.listViewPrinter1.PrintWithDialog();
        }

        /// <summary>
        /// Each filter change runs a full reload. The reload is skipped while SetDefaults is
        /// running or before the security gate is passed.
        /// </summary>
        private void cboActivity_SelectedIndexChanged(Object sender, EventArgs e)
        {
            LoadLogs();
        }

        private void cboResidents_SelectedIndexChanged(Object sender, EventArgs e)
        {
            LoadLogs();
        }

        private void cboEntries_SelectedIndexChanged(Object sender, EventArgs e)
        {
            LoadLogs();
        }

        private void dtpStart_ValueChanged(Object sender, EventArgs e)
        {
            LoadLogs();
        }

        private void dtpEnd_ValueChanged(Object sender, EventArgs e)
        {
            LoadLogs();
        }

        /// <summary>
        /// Fires every 5000 ms once LoadLogs has enabled the timer, and fetches only newer rows.
        /// </summary>
        private void tmrLogs_Tick(object sender, EventArgs e)
        {
            LoadLogs(false);
        }

        /// <summary>
        /// A right click opens the save menu at the pointer. Tag records which picture box it came
        /// from, so SaveImageAs knows which image to save.
        /// </summary>
        private void picPhoto1_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                cmsImage.Tag = "1";
                cmsImage.Show(this.picPhoto1, e.Location);
            }
        }

        private void picPhoto2_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                cmsImage.Tag = "2";
                cmsImage.Show(this.picPhoto2, e.Location);
            }
        }

        /// <summary>
        /// Matches the clicked item by its text, "Save As...", as set in the designer. The menu is
        /// closed before the save dialog opens.
        /// </summary>
        private void cmsImage_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                if (e.ClickedItem.Text == "Save As...")
                {
                    cmsImage.Close();
                    SaveImageAs();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Saves the chosen picture as PNG, whatever its cached format. Errors, including no image
        /// being shown, are reported in a message box.
        /// </summary>
        private void SaveImageAs()
        {
            try
            {
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                saveFileDialog1.Filter = "PNG files (*.png)|*.png";
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    string name = saveFileDialog1.FileName;
                    // Tag is "1" or "2", set by the MouseUp handler that opened the menu. Any
                    // other value saves the second picture.
                    if (cmsImage.Tag.ToString() == "1")
                    {
                        picPhoto1.Image.Save(name, System.Drawing.Imaging.ImageFormat.Png);
                    }
                    else
                    {
                        picPhoto2.Image.Save(name, System.Drawing.Imaging.ImageFormat.Png);
                    }
                }
            }
            catch (Exception ex)
            {
                this.MsgBox("SaveImageAs Error - " + ex.Message);
            }
        }
    }

}
