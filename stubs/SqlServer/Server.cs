// Stand-in SQL Server: listens on 127.0.0.1 and speaks as much TDS 7.4 as System.Data.SqlClient
// needs (PRELOGIN, LOGIN7, SQL batches, RPCs with sp_executesql or a procedure by name). It keeps
// msdb and master in memory and answers only the procedures and statements the modules register;
// anything else is refused with a SQL error. It is not SQL Server.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace StandIn.SqlServer
{
    public delegate void Handler(Call call);

    /// <summary>The server: its catalog, the handlers the modules register, and the listener.</summary>
    public class Server
    {
        public const string ProductVersion = "9.00.5000.00";

        readonly Dictionary<string, Handler> procedures = new Dictionary<string, Handler>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, Handler> statements = new Dictionary<string, Handler>();
        readonly List<KeyValuePair<Regex, Handler>> patterns = new List<KeyValuePair<Regex, Handler>>();
        TcpListener listener;
        int nextSpid = 51;

        public DataSet Catalog { get; private set; }
        public string ServerName { get; set; }
        public int Port { get; private set; }

        public Server()
        {
            Catalog = new DataSet("StandIn");
            ServerName = Environment.MachineName.ToUpperInvariant();
            Msdb.Create(Catalog);
            foreach (Type t in typeof(Server).Assembly.GetTypes())
                if (typeof(Module).IsAssignableFrom(t) && !t.IsAbstract)
                    ((Module)Activator.CreateInstance(t)).Register(this);
        }

        /// <summary>Adds the rows of a DataSet XML file to the catalog.</summary>
        public void LoadData(string file)
        {
            lock (this) Catalog.ReadXml(file, XmlReadMode.IgnoreSchema);
        }

        public void Procedure(string name, Handler h) { procedures[name] = h; }
        public void Statement(string text, Handler h) { statements[Normalize(text)] = h; }
        public void Pattern(string regex, Handler h)
        {
            patterns.Add(new KeyValuePair<Regex, Handler>(new Regex(regex, RegexOptions.IgnoreCase | RegexOptions.Singleline), h));
        }

        public int Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true }.Start();
            return Port;
        }

        public void Stop()
        {
            if (listener != null) listener.Stop();
        }

        public string ConnectionString(string login = "sa")
        {
            return "Data Source=127.0.0.1," + Port + ";User ID=" + login + ";Password=standin;Pooling=false";
        }

        void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    Session s = new Session(this, client, Interlocked.Increment(ref nextSpid));
                    new Thread(s.Run) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
            catch (InvalidOperationException) { } // stopped before this thread reached AcceptTcpClient
        }

        public static string Normalize(string text)
        {
            return Regex.Replace(text, @"\s+", " ").Trim().TrimEnd(';').Trim().ToLowerInvariant();
        }

        /// <summary>Runs a statement or procedure call under the server's lock.</summary>
        internal void Execute(Call call)
        {
            Handler h = null;
            if (call.Procedure != null)
            {
                string name = call.Procedure.Replace("[", "").Replace("]", "");
                name = name.Substring(name.LastIndexOf('.') + 1);
                if (!procedures.TryGetValue(name, out h))
                    throw new SqlServerError(2812, 16, "Could not find stored procedure '" + call.Procedure + "' in the stand-in SQL Server.");
            }
            else if (!statements.TryGetValue(Normalize(call.Text), out h))
            {
                foreach (var p in patterns)
                {
                    Match m = p.Key.Match(call.Text.Trim());
                    if (m.Success) { call.Match = m; h = p.Value; break; }
                }
                if (h == null)
                    throw new SqlServerError(40000, 16, "The stand-in SQL Server does not support this statement: " + call.Text.Trim());
            }
            lock (this) h(call);
        }
    }

    /// <summary>A part of the stand-in that adds its tables and handlers to the server.</summary>
    public abstract class Module
    {
        public abstract void Register(Server server);
    }

    /// <summary>An error the server sends back; the client raises it as a SqlException.</summary>
    public class SqlServerError : Exception
    {
        public int Number, Class, State = 1, Line = 1;
        public SqlServerError(int number, int cls, string message) : base(message) { Number = number; Class = cls; }
    }

    /// <summary>One connection: reads TDS messages and answers them.</summary>
    class Session
    {
        readonly Server server;
        readonly TcpClient client;
        readonly NetworkStream stream;
        public readonly int Spid;
        public string Login = "", Database = "master", Host = "", Application = "", Language = "us_english";
        public int PacketSize = 4096;

        public Session(Server server, TcpClient client, int spid)
        {
            this.server = server; this.client = client; Spid = spid;
            stream = client.GetStream();
        }

        public void Run()
        {
            try
            {
                byte type;
                byte[] msg;
                while ((msg = ReadMessage(out type)) != null)
                {
                    TdsWriter w = new TdsWriter();
                    switch (type)
                    {
                        case 0x12: PreLogin(w); break;
                        case 0x10: Login7(msg, w); break;
                        case 0x01: Batch(msg, w); break;
                        case 0x03: Rpc(msg, w); break;
                        case 0x06: w.Done(0xFD, 0x0020, 0, 0); break;
                        default:
                            w.Error(new SqlServerError(40000, 16, "The stand-in SQL Server does not support TDS message type " + type + "."), server.ServerName);
                            w.Done(0xFD, 0x0002, 0, 0);
                            break;
                    }
                    Send(w.ToArray());
                }
            }
            catch (IOException) { }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
            finally { client.Close(); }
        }

        byte[] ReadMessage(out byte type)
        {
            MemoryStream ms = new MemoryStream();
            type = 0;
            byte[] header = new byte[8];
            while (true)
            {
                if (!ReadExactly(header, 8)) return null;
                type = header[0];
                int len = (header[2] << 8) | header[3];
                byte[] body = new byte[len - 8];
                if (!ReadExactly(body, body.Length)) return null;
                ms.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0) return ms.ToArray();
            }
        }

        bool ReadExactly(byte[] buf, int count)
        {
            int got = 0;
            while (got < count)
            {
                int n = stream.Read(buf, got, count - got);
                if (n <= 0) return false;
                got += n;
            }
            return true;
        }

        void Send(byte[] data)
        {
            int max = PacketSize - 8, pos = 0;
            byte packetId = 1;
            do
            {
                int n = Math.Min(max, data.Length - pos);
                byte[] p = new byte[n + 8];
                p[0] = 0x04;
                p[1] = (byte)(pos + n >= data.Length ? 0x01 : 0x00);
                p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8);
                p[4] = (byte)(Spid >> 8); p[5] = (byte)Spid;
                p[6] = packetId++;
                Buffer.BlockCopy(data, pos, p, 8, n);
                stream.Write(p, 0, p.Length);
                pos += n;
            } while (pos < data.Length);
        }

        void PreLogin(TdsWriter w)
        {
            // VERSION, ENCRYPTION = NOT_SUP, INSTOPT, THREADID, MARS, terminator.
            byte[][] data = {
                new byte[] { 9, 0, 0x13, 0x88, 0, 0 }, new byte[] { 2 }, new byte[] { 0 },
                BitConverter.GetBytes(Spid), new byte[] { 0 } };
            int offset = data.Length * 5 + 1;
            for (int i = 0; i < data.Length; i++)
            {
                w.Byte((byte)i); w.UShortBE(offset); w.UShortBE(data[i].Length);
                offset += data[i].Length;
            }
            w.Byte(0xFF);
            foreach (byte[] d in data) w.Bytes(d);
        }

        void Login7(byte[] m, TdsWriter w)
        {
            Func<int, string> field = pos => Encoding.Unicode.GetString(m, BitConverter.ToUInt16(m, pos), BitConverter.ToUInt16(m, pos + 2) * 2);
            int requested = BitConverter.ToInt32(m, 8);
            Host = field(36);
            Login = field(40);
            Application = field(48);
            string db = field(68);
            if (db.Length > 0) Database = db;
            w.EnvChange(1, Database, "master");
            w.EnvChangeBytes(7, new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 });
            w.LoginAck(server.ServerName);
            w.EnvChange(4, PacketSize.ToString(), requested.ToString());
            w.Done(0xFD, 0, 0, 0);
        }

        static int SkipAllHeaders(byte[] m)
        {
            return BitConverter.ToInt32(m, 0);
        }

        void Batch(byte[] m, TdsWriter w)
        {
            int start = SkipAllHeaders(m);
            Call call = new Call(server, this) { Text = Encoding.Unicode.GetString(m, start, m.Length - start) };
            try
            {
                server.Execute(call);
                foreach (ResultSet rs in call.Results)
                {
                    w.Result(rs);
                    w.Done(0xFD, 0x0011, 0xC1, rs.Rows.Count);
                }
                w.Done(0xFD, call.RowCount >= 0 ? 0x0010 : 0, 0xC1, Math.Max(call.RowCount, 0));
            }
            catch (SqlServerError e)
            {
                w.Error(e, server.ServerName);
                w.Done(0xFD, 0x0002, 0xC1, 0);
            }
        }

        void Rpc(byte[] m, TdsWriter w)
        {
            TdsReader r = new TdsReader(m, SkipAllHeaders(m));
            int nameLen = r.UShort();
            string proc = nameLen == 0xFFFF ? (r.UShort() == 10 ? "sp_executesql" : "?") : r.Unicode(nameLen);
            r.UShort(); // option flags
            List<Parameter> ps = new List<Parameter>();
            while (!r.End && r.Peek() != 0x80 && r.Peek() != 0xFF)
                ps.Add(r.Parameter());
            Call call = new Call(server, this);
            if (proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                call.Text = (string)ps[0].Value;
                ps = ps.Skip(2).ToList();
            }
            else call.Procedure = proc;
            foreach (Parameter p in ps) call.Args[p.Name.TrimStart('@')] = p.Value;
            try
            {
                server.Execute(call);
                foreach (ResultSet rs in call.Results)
                {
                    w.Result(rs);
                    w.Done(0xFF, 0x0011, 0xC1, rs.Rows.Count);
                }
                w.ReturnStatus(call.ReturnStatus);
                int ordinal = 0;
                foreach (Parameter p in ps)
                {
                    if (p.Output)
                    {
                        object v;
                        call.Args.TryGetValue(p.Name.TrimStart('@'), out v);
                        w.ReturnValue(ordinal, p, v);
                    }
                    ordinal++;
                }
                w.Done(0xFE, call.RowCount >= 0 ? 0x0010 : 0, 0xE0, Math.Max(call.RowCount, 0));
            }
            catch (SqlServerError e)
            {
                w.Error(e, server.ServerName);
                w.Done(0xFE, 0x0002, 0xE0, 0);
            }
        }
    }

    /// <summary>One statement or procedure call as a handler sees it.</summary>
    public class Call
    {
        public readonly Server Server;
        internal readonly Session Session;
        public string Text, Procedure;
        public Match Match;
        /// <summary>Parameters by name without '@'; a handler sets OUTPUT values here.</summary>
        public readonly Dictionary<string, object> Args = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        public readonly List<ResultSet> Results = new List<ResultSet>();
        public int ReturnStatus;
        public int RowCount = -1;

        internal Call(Server server, Session session) { Server = server; Session = session; }

        public string Login { get { return Session.Login; } }
        public string Database { get { return Session.Database; } set { Session.Database = value; } }
        public int Spid { get { return Session.Spid; } }
        public string Host { get { return Session.Host; } }
        public string Language { get { return Session.Language; } }
        public int PacketSize { get { return Session.PacketSize; } }
        public DataSet Catalog { get { return Server.Catalog; } }

        /// <summary>The argument, or null when it was not passed or is NULL.</summary>
        public object this[string name]
        {
            get { object v; return Args.TryGetValue(name, out v) ? v : null; }
        }

        public bool Has(string name) { return this[name] != null; }

        public string Str(string name) { object v = this[name]; return v == null ? null : Convert.ToString(v); }

        public int? Int(string name) { object v = this[name]; return v == null ? (int?)null : Convert.ToInt32(v); }

        public void Output(string name, object value) { Args[name] = value; }

        public void Select(ResultSet rs) { Results.Add(rs); }

        public void Select(DataTable table) { Results.Add(ResultSet.From(table.Columns, table.Rows.Cast<DataRow>())); }

        /// <summary>Rows of a table as a result set: the columns named, or all of them.</summary>
        public void Select(DataTable table, IEnumerable<DataRow> rows, params string[] columns)
        {
            if (columns.Length == 0) { Results.Add(ResultSet.From(table.Columns, rows)); return; }
            ResultSet rs = new ResultSet();
            foreach (string col in columns) rs.Column(col, table.Columns[col].DataType);
            foreach (DataRow r in rows) rs.Rows.Add(columns.Select(col => r[col]).ToArray());
            Results.Add(rs);
        }

        /// <summary>A one-row result of unnamed columns, as "SELECT expr, expr" gives.</summary>
        public void SelectValues(params object[] values)
        {
            ResultSet rs = new ResultSet();
            foreach (object v in values) rs.Column("", v == null ? typeof(string) : v.GetType());
            rs.Rows.Add(values);
            Results.Add(rs);
        }

        public static SqlServerError Error(int number, string message)
        {
            return new SqlServerError(number, 16, message);
        }
    }

    /// <summary>Columns and rows sent back as one result set.</summary>
    public class ResultSet
    {
        public readonly List<string> Names = new List<string>();
        public readonly List<Type> Types = new List<Type>();
        public readonly List<object[]> Rows = new List<object[]>();

        public ResultSet Column(string name, Type type) { Names.Add(name); Types.Add(type); return this; }

        public ResultSet Row(params object[] values) { Rows.Add(values); return this; }

        public static ResultSet From(DataColumnCollection columns, IEnumerable<DataRow> rows)
        {
            ResultSet rs = new ResultSet();
            foreach (DataColumn c in columns) rs.Column(c.ColumnName, c.DataType);
            foreach (DataRow r in rows) rs.Rows.Add(r.ItemArray);
            return rs;
        }
    }

    class Parameter
    {
        public string Name;
        public bool Output;
        public Type Type;
        public object Value;
    }
}
