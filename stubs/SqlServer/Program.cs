// Stand-in for SQL Server, used because SQL Server can't be had on this machine.
// This file starts it: it opens (or creates, from the schema script) the SQLite database file,
// listens on 127.0.0.1 at the given port and serves each client connection on its own thread,
// speaking the TDS protocol that System.Data.SqlClient uses (see Tds.cs and Database.cs).
//
// Usage: SqlServer <port> <database-file> <user> <password> <schema.sql>
//        (with only the last four arguments, the port is 1433)
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length == 4)
            {
                args = new[] { "1433", args[0], args[1], args[2], args[3] };
            }
            if (args.Length != 5 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("usage: SqlServer <port> <database-file> <user> <password> <schema.sql>");
                return 2;
            }
            string user = args[2], password = args[3];

            var db = new Database(args[1], args[4]);

            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1:" + port);
            Console.Out.Flush();

            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                client.NoDelay = true;
                var connection = new TdsConnection(client, db, user, password);
                new Thread(connection.Serve) { IsBackground = true, Name = "client" }.Start();
            }
        }
    }
}
