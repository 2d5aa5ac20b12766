// Stand-in for SQL Server, used because SQL Server can't be had on this machine.
// This file speaks the TDS 7.4 protocol with one client as Mono's System.Data.SqlClient needs it:
// PRELOGIN (no encryption), LOGIN7 (checks user and password), SQL batches, RPC sp_executesql
// with parameters, attention; it sends results (COLMETADATA, ROW, DONE) and errors back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>
    /// Answers one client's requests one at a time against Database, and closes the socket at end
    /// of stream, after a failed login or on any request before login. Unlike a real SQL Server, it
    /// never checks the requested database, runs no stored procedure but sp_executesql, and reports
    /// every failure other than a login failure as error 50000.
    /// </summary>
    class TdsConnection
    {
        const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;
        const byte Done = 0xFD, DoneProc = 0xFE, DoneInProc = 0xFF;
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        static readonly DateTime Epoch = new DateTime(1900, 1, 1);

        readonly TcpClient client;
        readonly NetworkStream stream;
        readonly Database db;
        readonly string user, password;
        int packetSize = 4096;
        byte packetId = 1;
        bool loggedIn;

        public TdsConnection(TcpClient client, Database db, string user, string password)
        {
            this.client = client;
            stream = client.GetStream();
            this.db = db;
            this.user = user;
            this.password = password;
        }

        public void Serve()
        {
            try
            {
                while (true)
                {
                    byte[] body = ReadMessage(out int type);
                    if (body == null) return;
                    if (type == 0x12) Send(PreloginReply());
                    else if (type == 0x10) { if (!Login(body)) return; }
                    else if (!loggedIn) return;
                    else if (type == 0x01) Batch(body);
                    else if (type == 0x03) Rpc(body);
                    else if (type == 0x06) Send(Token(w => WriteDone(w, Done, DoneAttention, 0, 0)));
                    else Send(Token(w => { WriteError(w, 50000, 16, "Request type " + type + " is not supported."); WriteDone(w, Done, DoneError, 0, 0); }));
                }
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException) { }
            catch (Exception e) { Console.Error.WriteLine("connection error: " + e); }
            finally { client.Close(); }
        }

        // Reads one message, joining its packets (status bit 0x01 marks the last). Null at end of stream.
        byte[] ReadMessage(out int type)
        {
            type = -1;
            var body = new MemoryStream();
            var header = new byte[8];
            while (true)
            {
                if (stream.ReadAtLeast(header, 8, false) < 8) return null;
                var part = new byte[((header[2] << 8) | header[3]) - 8];
                if (stream.ReadAtLeast(part, part.Length, false) < part.Length) return null;
                if (type < 0) type = header[0];
                body.Write(part);
                if ((header[1] & 0x01) != 0) return body.ToArray();
            }
        }

        // Sends one reply message (type 0x04) split into packets of the negotiated size.
        void Send(byte[] message)
        {
            int max = packetSize - 8, pos = 0;
            do
            {
                int len = Math.Min(max, message.Length - pos);
                bool last = pos + len == message.Length;
                var packet = new byte[len + 8];
                packet[0] = 0x04;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((len + 8) >> 8);
                packet[3] = (byte)(len + 8);
                packet[6] = packetId++;
                Array.Copy(message, pos, packet, 8, len);
                stream.Write(packet);
                pos += len;
            } while (pos < message.Length);
        }

        static byte[] Token(Action<BinaryWriter> write)
        {
            var ms = new MemoryStream();
            using (var w = new BinaryWriter(ms)) write(w);
            return ms.ToArray();
        }

        // PRELOGIN reply: VERSION 11.0.2100 and ENCRYPTION = ENCRYPT_NOT_SUP, so no TLS follows.
        static byte[] PreloginReply() => new byte[] {
            0x00, 0x00, 0x0B, 0x00, 0x06,  0x01, 0x00, 0x11, 0x00, 0x01,  0xFF,
            0x0B, 0x00, 0x08, 0x34, 0x00, 0x00,  0x02 };

        bool Login(byte[] body)
        {
            string Field(int at) => Encoding.Unicode.GetString(body, BitConverter.ToUInt16(body, at), BitConverter.ToUInt16(body, at + 2) * 2);
            int requestedSize = BitConverter.ToInt32(body, 8);
            string loginUser = Field(40), database = Field(68);
            var pw = new byte[BitConverter.ToUInt16(body, 46) * 2];
            Array.Copy(body, BitConverter.ToUInt16(body, 44), pw, 0, pw.Length);
            for (int i = 0; i < pw.Length; i++)
            {
                int b = pw[i] ^ 0xA5;
                pw[i] = (byte)(((b << 4) | (b >> 4)) & 0xFF);
            }
            if (!string.Equals(loginUser, user, StringComparison.OrdinalIgnoreCase) || Encoding.Unicode.GetString(pw) != password)
            {
                Send(Token(w =>
                {
                    WriteError(w, 18456, 14, "Login failed for user '" + loginUser + "'.");
                    WriteDone(w, Done, DoneError, 0, 0);
                }));
                return false;
            }
            int newSize = requestedSize >= 512 && requestedSize <= 32767 ? requestedSize : 4096;
            Send(Token(w =>
            {
                WithLength(w, 0xAD, t =>
                {
                    t.Write((byte)1);
                    t.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
                    WriteBVarChar(t, "Microsoft SQL Server");
                    t.Write(new byte[] { 0x0B, 0x00, 0x08, 0x34 });
                });
                // The database named in the login is echoed back unchecked, whereas a real SQL
                // Server refuses the login when that database does not exist.
                WithLength(w, 0xE3, t => { t.Write((byte)1); WriteBVarChar(t, database.Length > 0 ? database : "master"); WriteBVarChar(t, "master"); });
                WithLength(w, 0xE3, t => { t.Write((byte)7); t.Write((byte)5); t.Write(Collation); t.Write((byte)0); });
                WithLength(w, 0xE3, t => { t.Write((byte)4); WriteBVarChar(t, newSize.ToString()); WriteBVarChar(t, packetSize.ToString()); });
                WriteDone(w, Done, 0, 0, 0);
            }));
            packetSize = newSize;
            loggedIn = true;
            return true;
        }

        // SQLBatch: ALL_HEADERS, then the SQL text in UTF-16.
        void Batch(byte[] body)
        {
            int headers = BitConverter.ToInt32(body, 0);
            string sql = Encoding.Unicode.GetString(body, headers, body.Length - headers);
            var results = db.Execute(sql, new List<SqliteParameter>(), out string error);
            Send(Token(w => WriteResults(w, results, error, false)));
        }

        // RPC: only sp_executesql (ProcID 10): @stmt, @params (not needed), then the parameters.
        void Rpc(byte[] body)
        {
            List<StatementResult> results = new List<StatementResult>();
            string error = null;
            try
            {
                var r = new BinaryReader(new MemoryStream(body), Encoding.Unicode);
                r.BaseStream.Position = r.ReadInt32();
                ushort nameLength = r.ReadUInt16();
                bool executeSql = nameLength == 0xFFFF
                    ? r.ReadUInt16() == 10
                    : new string(r.ReadChars(nameLength)).Equals("sp_executesql", StringComparison.OrdinalIgnoreCase);
                // A real SQL Server runs any stored procedure named or numbered in the RPC; here
                // every other procedure ends in an error reply and nothing runs.
                if (!executeSql) throw new NotSupportedException("Only sp_executesql is supported.");
                r.ReadUInt16(); // option flags
                string sql = null;
                var parameters = new List<SqliteParameter>();
                for (int index = 0; r.BaseStream.Position < body.Length; index++)
                {
                    string name = new string(r.ReadChars(r.ReadByte()));
                    r.ReadByte(); // status flags
                    object value = ReadValue(r);
                    if (index == 0) sql = (string)value;
                    else if (index > 1) parameters.Add(new SqliteParameter(name, value ?? DBNull.Value));
                }
                results = db.Execute(sql ?? "", parameters, out error);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            Send(Token(w => WriteResults(w, results, error, true)));
        }

        // Reads a parameter's TYPE_INFO and value; dates become text in Database.DateFormat.
        static object ReadValue(BinaryReader r)
        {
            byte type = r.ReadByte();
            switch (type)
            {
                case 0x26: case 0x68: case 0x6F: case 0x6D: // INTN, BITN, DATETIMN, FLTN
                    r.ReadByte();
                    byte length = r.ReadByte();
                    if (length == 0) return null;
                    if (type == 0x26) return length == 1 ? r.ReadByte() : length == 2 ? r.ReadInt16() : length == 4 ? r.ReadInt32() : r.ReadInt64();
                    if (type == 0x68) return r.ReadByte() != 0 ? 1L : 0L;
                    if (type == 0x6D) return length == 4 ? r.ReadSingle() : r.ReadDouble();
                    DateTime date = length == 4
                        ? Epoch.AddDays(r.ReadUInt16()).AddMinutes(r.ReadUInt16())
                        : Epoch.AddDays(r.ReadInt32()).AddMilliseconds(Math.Round(r.ReadUInt32() * 10 / 3.0));
                    // Date parameters therefore reach Database as text, not as a date value as on
                    // a real server.
                    return date.ToString(Database.DateFormat, System.Globalization.CultureInfo.InvariantCulture);
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: // NVARCHAR, NCHAR, VARCHAR, CHAR
                case 0xA5: case 0xAD: // VARBINARY, BINARY
                    ushort maxLength = r.ReadUInt16();
                    bool text = type != 0xA5 && type != 0xAD;
                    if (text) r.ReadBytes(5); // collation
                    byte[] data;
                    if (maxLength == 0xFFFF)
                    {
                        ulong total = r.ReadUInt64();
                        if (total == ulong.MaxValue) return null;
                        var ms = new MemoryStream();
                        for (uint chunk = r.ReadUInt32(); chunk != 0; chunk = r.ReadUInt32()) ms.Write(r.ReadBytes((int)chunk));
                        data = ms.ToArray();
                    }
                    else
                    {
                        ushort len = r.ReadUInt16();
                        if (len == 0xFFFF) return null;
                        data = r.ReadBytes(len);
                    }
                    if (!text) return data;
                    return type == 0xE7 || type == 0xEF ? Encoding.Unicode.GetString(data) : Encoding.Latin1.GetString(data);
                default:
                    // Types a real SQL Server accepts, such as decimal, uniqueidentifier or
                    // datetime2, make the whole call fail here.
                    throw new NotSupportedException("Parameter type 0x" + type.ToString("X2") + " is not supported.");
            }
        }

        // Result sets and DONE tokens of a batch (DONE) or of an RPC (DONEINPROC ... RETURNSTATUS, DONEPROC).
        static void WriteResults(BinaryWriter w, List<StatementResult> results, string error, bool rpc)
        {
            for (int i = 0; i < results.Count; i++)
            {
                StatementResult result = results[i];
                if (result.Names != null) WriteRows(w, result);
                bool last = !rpc && error == null && i == results.Count - 1;
                ushort status = (ushort)((last ? 0 : DoneMore) | (result.CurCmd != 0 ? DoneCount : 0));
                WriteDone(w, rpc ? DoneInProc : Done, status, result.CurCmd, result.Count);
            }
            // A real SQL Server sends each statement's own error number, severity and line; here
            // they are always 50000, 16 and 1, so client code that branches on the error number
            // only ever sees 50000.
            if (error != null) WriteError(w, 50000, 16, error);
            if (rpc)
            {
                w.Write((byte)0x79);
                w.Write(0);
                WriteDone(w, DoneProc, error != null ? DoneError : (ushort)0, 0, 0);
            }
            else if (error != null || results.Count == 0)
            {
                WriteDone(w, Done, error != null ? DoneError : (ushort)0, 0, 0);
            }
        }

        static void WriteRows(BinaryWriter w, StatementResult result)
        {
            w.Write((byte)0x81);
            w.Write((ushort)result.Names.Length);
            for (int i = 0; i < result.Names.Length; i++)
            {
                w.Write(0u);            // user type
                w.Write((ushort)0x0001); // flags: nullable
                // Text always goes out as nvarchar(max), and every column is flagged nullable,
                // where a real server reports each column's declared type and nullability.
                switch (result.Kinds[i])
                {
                    case Kind.BigInt: w.Write(new byte[] { 0x26, 8 }); break;
                    case Kind.Int: w.Write(new byte[] { 0x26, 4 }); break;
                    case Kind.Bit: w.Write(new byte[] { 0x68, 1 }); break;
                    case Kind.DateTime: w.Write(new byte[] { 0x6F, 8 }); break;
                    case Kind.Float: w.Write(new byte[] { 0x6D, 8 }); break;
                    case Kind.Binary: w.Write(new byte[] { 0xA5, 0xFF, 0xFF }); break;
                    default: w.Write(new byte[] { 0xE7, 0xFF, 0xFF }); w.Write(Collation); break;
                }
                string name = result.Names[i];
                WriteBVarChar(w, name.Length > 255 ? name.Substring(0, 255) : name);
            }
            foreach (object[] row in result.Rows)
            {
                w.Write((byte)0xD1);
                for (int i = 0; i < row.Length; i++) WriteValue(w, result.Kinds[i], row[i]);
            }
        }

        static void WriteValue(BinaryWriter w, Kind kind, object value)
        {
            if (value == null && kind != Kind.Text && kind != Kind.Binary) { w.Write((byte)0); return; }
            switch (kind)
            {
                case Kind.BigInt: w.Write((byte)8); w.Write((long)value); break;
                case Kind.Int: w.Write((byte)4); w.Write((int)value); break;
                case Kind.Bit: w.Write((byte)1); w.Write((bool)value ? (byte)1 : (byte)0); break;
                case Kind.Float: w.Write((byte)8); w.Write((double)value); break;
                case Kind.DateTime:
                    var date = (DateTime)value;
                    int days = (date.Date - Epoch).Days;
                    long ticks = (long)Math.Round(date.TimeOfDay.TotalMilliseconds * 0.3);
                    if (ticks >= 300L * 86400) { days++; ticks -= 300L * 86400; }
                    w.Write((byte)8); w.Write(days); w.Write((uint)ticks);
                    break;
                default: // PLP: total length, one chunk, terminator; NULL is all ones
                    byte[] data = value == null ? null : value as byte[] ?? Encoding.Unicode.GetBytes((string)value);
                    if (data == null) { w.Write(ulong.MaxValue); break; }
                    w.Write((ulong)data.Length);
                    if (data.Length > 0) { w.Write(data.Length); w.Write(data); }
                    w.Write(0);
                    break;
            }
        }

        static void WriteDone(BinaryWriter w, byte token, ushort status, ushort curCmd, long count)
        {
            w.Write(token);
            w.Write(status);
            w.Write(curCmd);
            w.Write(count);
        }

        static void WriteError(BinaryWriter w, int number, byte severity, string message)
        {
            WithLength(w, 0xAA, t =>
            {
                t.Write(number);
                t.Write((byte)1); // state
                t.Write(severity);
                t.Write((ushort)message.Length);
                t.Write(Encoding.Unicode.GetBytes(message));
                WriteBVarChar(t, "SqlServerStandIn");
                WriteBVarChar(t, "");
                t.Write(1); // line
            });
        }

        // A token whose body is preceded by its length (USHORT).
        static void WithLength(BinaryWriter w, byte token, Action<BinaryWriter> write)
        {
            byte[] data = Token(write);
            w.Write(token);
            w.Write((ushort)data.Length);
            w.Write(data);
        }

        static void WriteBVarChar(BinaryWriter w, string s)
        {
            w.Write((byte)s.Length);
            w.Write(Encoding.Unicode.GetBytes(s));
        }
    }
}
