// A stand-in for SQL Server, for running and testing this project where no SQL Server can be had.
// It listens on 127.0.0.1 and speaks TDS 7.4 to System.Data.SqlClient, but only what AlbeTia's
// DBMSSQLServer sends: any login is accepted (no password is checked), SQL batches, and stored
// procedure calls with nvarchar, int and datetime parameters. The SQL itself runs on SQLite, in
// one database for the server's life. SQLite has no procedures: a batch
// "create procedure NAME [@p type, ...] as BODY" keeps BODY under NAME in table procedures, and
// a call of NAME runs BODY with each parameter bound by its @name.
// Usage: SqlServer [--port N] [--db FILE] [FILE.sql ...]; the SQL files run at its start.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    public class SqlServer
    {
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        readonly SqliteConnection db;
        readonly TcpListener listener;

        public SqlServer(int port, string dbfile, IEnumerable<string> sqlfiles)
        {
            db = new SqliteConnection("Data Source=" + dbfile);
            db.Open();
            Run("create table if not exists procedures (name text primary key collate nocase, body text)", null, null);
            foreach (string file in sqlfiles)
            {
                Run(File.ReadAllText(file), null, null);
            }
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public static void Main(string[] args)
        {
            int port = 1433;
            string dbfile = ":memory:";
            List<string> sqlfiles = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port")
                    port = int.Parse(args[++i]);
                else if (args[i] == "--db")
                    dbfile = args[++i];
                else
                    sqlfiles.Add(args[i]);
            }
            new SqlServer(port, dbfile, sqlfiles).Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1," + port);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Accepts clients in the background, each served on its own thread until it goes away.
        /// </summary>
        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                try
                {
                    while (true)
                    {
                        MemoryStream request = new MemoryStream();
                        byte[] header = new byte[8];
                        do
                        {
                            stream.ReadExactly(header);
                            byte[] payload = new byte[(header[2] << 8 | header[3]) - 8];
                            stream.ReadExactly(payload);
                            request.Write(payload);
                        }
                        while ((header[1] & 0x01) == 0);
                        Send(stream, Answer(header[0], new BinaryReader(request)));
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        byte[] Answer(byte type, BinaryReader request)
        {
            MemoryStream answer = new MemoryStream();
            BinaryWriter w = new BinaryWriter(answer);
            request.BaseStream.Position = 0;
            if (type == 0x12)
            {
                // PRELOGIN: VERSION 15.0, ENCRYPTION not supported.
                w.Write(new byte[] { 0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 15, 0, 0, 0, 0, 0, 0x02 });
                return answer.ToArray();
            }
            if (type == 0x10)
            {
                byte[] name = Encoding.Unicode.GetBytes("SqlServerStandIn");
                w.Write((byte)0xAD);
                w.Write((ushort)(10 + name.Length));
                w.Write(new byte[] { 0x01, 0x74, 0x00, 0x00, 0x04, (byte)(name.Length / 2) });
                w.Write(name);
                // Besides LOGINACK, only a collation change is sent, whereas SQL Server also
                // reports the database, language and packet size as ENVCHANGE tokens at login.
                w.Write(new byte[] { 15, 0, 0, 0, 0xE3, 8, 0, 0x07, 5 });
                w.Write(Collation);
                w.Write((byte)0);
                Done(w, 0, 0, 0);
                return answer.ToArray();
            }
            request.ReadBytes(request.ReadInt32() - 4);
            // Every client thread shares this one SQLite connection. SQL Server gives each
            // connection its own session, but here a temporary table or an open transaction made
            // by one client is seen by all of them.
            lock (db)
            {
                try
                {
                    if (type == 0x03)
                        Call(request, w);
                    else
                        Run(Encoding.Unicode.GetString(request.ReadBytes((int)(request.BaseStream.Length - request.BaseStream.Position))), null, w);
                }
                catch (Exception ex)
                {
                    Error(w, ex.Message);
                }
            }
            return answer.ToArray();
        }

        /// <summary>
        /// An RPC: the procedure's name, then each parameter's name, status, TYPE_INFO and value.
        /// </summary>
        void Call(BinaryReader request, BinaryWriter w)
        {
            string name = Chars(request, request.ReadUInt16());
            request.ReadUInt16();
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            while (request.BaseStream.Position < request.BaseStream.Length)
            {
                string parameter = Chars(request, request.ReadByte());
                request.ReadByte();
                byte type = request.ReadByte();
                object value;
                if (type == 0xE7)
                {
                    request.ReadBytes(7);
                    int length = request.ReadUInt16();
                    value = length == 0xFFFF ? DBNull.Value : Chars(request, length / 2);
                }
                else if (type == 0x26 && request.ReadByte() == 4)
                    value = request.ReadByte() == 0 ? DBNull.Value : request.ReadInt32();
                else if (type == 0x6F && request.ReadByte() == 8)
                    value = request.ReadByte() == 0 ? DBNull.Value
                        : new DateTime(1900, 1, 1).AddDays(request.ReadInt32()).AddMilliseconds(request.ReadUInt32() * 10 / 3.0);
                else
                    throw new NotSupportedException("The stand-in takes no parameter of type 0x" + type.ToString("X2") + ".");
                parameters[parameter] = value;
            }
            object body;
            using (SqliteCommand find = new SqliteCommand("select body from procedures where name = @name", db))
            {
                find.Parameters.AddWithValue("@name", name);
                body = find.ExecuteScalar();
            }
            if (body == null)
                throw new InvalidOperationException("Could not find stored procedure '" + name + "'.");
            // The body is answered like a batch, with DONE tokens and no RETURNSTATUS. SQL Server
            // sends DONEPROC and a return status for a procedure call.
            Run((string)body, parameters, w);
        }

        /// <summary>
        /// Runs SQL on SQLite and answers each result set as nvarchar columns, then the rows changed.
        /// </summary>
        void Run(string sql, Dictionary<string, object> parameters, BinaryWriter w)
        {
            Match procedure = Regex.Match(sql, @"^\s*create\s+proc(edure)?\s+(\S+).*?\bas\b(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (procedure.Success)
            {
                // Creating the same name again silently replaces the stored body, where SQL Server
                // refuses a name that exists. The parameter list before as is not kept, so a call
                // binds whatever names it brings instead of being checked against declared
                // parameters.
                sql = "insert or replace into procedures (name, body) values (@name, @body)";
                parameters = new Dictionary<string, object> { ["@name"] = procedure.Groups[2].Value, ["@body"] = procedure.Groups[3].Value };
            }
            w = w ?? new BinaryWriter(Stream.Null);
            using (SqliteCommand command = new SqliteCommand(sql, db))
            {
                foreach (KeyValuePair<string, object> parameter in parameters ?? new Dictionary<string, object>())
                {
                    command.Parameters.AddWithValue(parameter.Key, parameter.Value);
                }
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    do
                    {
                        if (reader.FieldCount == 0)
                            continue;
                        w.Write((byte)0x81);
                        w.Write((ushort)reader.FieldCount);
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            w.Write(0);
                            w.Write((ushort)0x0001);
                            w.Write((byte)0xE7);
                            w.Write((ushort)8000);
                            w.Write(Collation);
                            w.Write((byte)reader.GetName(i).Length);
                            w.Write(Encoding.Unicode.GetBytes(reader.GetName(i)));
                        }
                        long rows = 0;
                        for (; reader.Read(); rows++)
                        {
                            w.Write((byte)0xD1);
                            for (int i = 0; i < reader.FieldCount; i++)
                            {
                                byte[] text = reader.IsDBNull(i) ? null
                                    : Encoding.Unicode.GetBytes(Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture));
                                w.Write((ushort)(text == null ? 0xFFFF : text.Length));
                                w.Write(text ?? new byte[0]);
                            }
                        }
                        Done(w, 0x0011, 0xC1, rows);
                    }
                    while (reader.NextResult());
                    Done(w, reader.RecordsAffected < 0 ? 0 : 0x0010, 0, Math.Max(reader.RecordsAffected, 0));
                }
            }
        }

        static string Chars(BinaryReader request, int count)
        {
            return Encoding.Unicode.GetString(request.ReadBytes(2 * count));
        }

        static void Done(BinaryWriter w, int status, int command, long rows)
        {
            w.Write((byte)0xFD);
            w.Write((ushort)status);
            w.Write((ushort)command);
            w.Write(rows);
        }

        static void Error(BinaryWriter w, string message)
        {
            byte[] text = Encoding.Unicode.GetBytes(message);
            w.Write((byte)0xAA);
            w.Write((ushort)(14 + text.Length));
            // Every failure goes out as error 50000, state 1, class 16, with SQLite's message
            // text. SQL Server sends its own number for each error, such as 208 for an unknown
            // object.
            w.Write(50000);
            w.Write(new byte[] { 1, 16 });
            w.Write((ushort)message.Length);
            w.Write(text);
            w.Write(new byte[] { 0, 0, 0, 0, 0, 0 });
            Done(w, 0x0002, 0, 0);
        }

        /// <summary>
        /// Sends an answer in packets of type 0x04, at most 4096 bytes each.
        /// </summary>
        static void Send(Stream stream, byte[] answer)
        {
            int at = 0;
            for (byte id = 1; ; id++)
            {
                int length = Math.Min(4088, answer.Length - at);
                bool last = at + length == answer.Length;
                stream.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, id, 0 });
                stream.Write(answer, at, length);
                at += length;
                if (last)
                    return;
            }
        }
    }
}
