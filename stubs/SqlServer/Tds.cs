// Stand-in SQL Server: the TDS token encoding and the RPC parameter decoding it needs.
using System;
using System.IO;
using System.Text;

namespace StandIn.SqlServer
{
    /// <summary>Builds the token stream of one server response.</summary>
    class TdsWriter
    {
        /// <summary>
        /// Every decimal is declared as precision 38, scale 4, and Value truncates it to four
        /// decimal places. SQL Server declares the precision and scale of the column or parameter
        /// itself.
        /// </summary>
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        static readonly DateTime Epoch = new DateTime(1900, 1, 1);
        readonly MemoryStream ms = new MemoryStream();

        public byte[] ToArray() { return ms.ToArray(); }
        public void Byte(byte b) { ms.WriteByte(b); }
        public void Bytes(byte[] b) { ms.Write(b, 0, b.Length); }
        public void UShort(int v) { Byte((byte)v); Byte((byte)(v >> 8)); }
        public void UShortBE(int v) { Byte((byte)(v >> 8)); Byte((byte)v); }
        public void Int(int v) { Bytes(BitConverter.GetBytes(v)); }
        public void Long(long v) { Bytes(BitConverter.GetBytes(v)); }
        public void BVarChar(string s) { Byte((byte)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
        public void UsVarChar(string s) { UShort(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

        /// <summary>Writes a token whose body starts with its USHORT length.</summary>
        void Token(byte token, Action<TdsWriter> body)
        {
            TdsWriter b = new TdsWriter();
            body(b);
            byte[] data = b.ToArray();
            Byte(token); UShort(data.Length); Bytes(data);
        }

        public void EnvChange(byte type, string newValue, string oldValue)
        {
            Token(0xE3, b => { b.Byte(type); b.BVarChar(newValue); b.BVarChar(oldValue); });
        }

        public void EnvChangeBytes(byte type, byte[] newValue)
        {
            Token(0xE3, b => { b.Byte(type); b.Byte((byte)newValue.Length); b.Bytes(newValue); b.Byte(0); });
        }

        public void LoginAck(string serverName)
        {
            Token(0xAD, b =>
            {
                b.Byte(1);
                b.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
                b.BVarChar("Microsoft SQL Server");
                b.Bytes(new byte[] { 9, 0, 0x13, 0x88 });
            });
        }

        public void Done(byte token, int status, int curCmd, long rows)
        {
            Byte(token); UShort(status); UShort(curCmd); Long(rows);
        }

        public void Error(SqlServerError e, string serverName)
        {
            Token(0xAA, b =>
            {
                b.Int(e.Number); b.Byte((byte)e.State); b.Byte((byte)e.Class);
                // The procedure name goes out empty here. SQL Server fills it with the procedure's
                // name when the error is raised inside a stored procedure.
                b.UsVarChar(e.Message); b.BVarChar(serverName); b.BVarChar(""); b.Int(e.Line);
            });
        }

        public void ReturnStatus(int status) { Byte(0x79); Int(status); }

        public void ReturnValue(int ordinal, Parameter p, object value)
        {
            Byte(0xAC); UShort(ordinal); BVarChar(p.Name); Byte(0x01); Int(0); UShort(0x0001);
            Type t = p.Type;
            if (value != null && t != typeof(byte[])) value = Convert.ChangeType(value, t);
            TypeInfo(t);
            Value(t, value);
        }

        public void Result(ResultSet rs)
        {
            Byte(0x81); UShort(rs.Names.Count);
            for (int i = 0; i < rs.Names.Count; i++)
            {
                Int(0); UShort(0x0001);
                TypeInfo(rs.Types[i]);
                BVarChar(rs.Names[i]);
            }
            foreach (object[] row in rs.Rows)
            {
                Byte(0xD1);
                for (int i = 0; i < rs.Names.Count; i++)
                    Value(rs.Types[i], row[i] is DBNull ? null : row[i]);
            }
        }

        void TypeInfo(Type t)
        {
            if (t == typeof(int) || t == typeof(long) || t == typeof(short) || t == typeof(byte)) { Byte(0x26); Byte((byte)Size(t)); }
            else if (t == typeof(bool)) { Byte(0x68); Byte(1); }
            else if (t == typeof(double)) { Byte(0x6D); Byte(8); }
            else if (t == typeof(decimal)) { Byte(0x6C); Byte(17); Byte(38); Byte(4); }
            else if (t == typeof(DateTime)) { Byte(0x6F); Byte(8); }
            else if (t == typeof(Guid)) { Byte(0x24); Byte(16); }
            else if (t == typeof(byte[])) { Byte(0xA5); UShort(0xFFFF); }
            else { Byte(0xE7); UShort(0xFFFF); Bytes(Collation); }
        }

        static int Size(Type t)
        {
            return t == typeof(long) ? 8 : t == typeof(int) ? 4 : t == typeof(short) ? 2 : 1;
        }

        void Value(Type t, object v)
        {
            if (t == typeof(int) || t == typeof(long) || t == typeof(short) || t == typeof(byte))
            {
                if (v == null) { Byte(0); return; }
                int n = Size(t);
                Byte((byte)n);
                byte[] b = BitConverter.GetBytes(Convert.ToInt64(v));
                ms.Write(b, 0, n);
            }
            else if (t == typeof(bool))
            {
                if (v == null) Byte(0); else { Byte(1); Byte((byte)(Convert.ToBoolean(v) ? 1 : 0)); }
            }
            else if (t == typeof(double))
            {
                if (v == null) Byte(0); else { Byte(8); Bytes(BitConverter.GetBytes(Convert.ToDouble(v))); }
            }
            else if (t == typeof(decimal))
            {
                if (v == null) { Byte(0); return; }
                decimal d = decimal.Truncate(Convert.ToDecimal(v) * 10000m);
                int[] bits = decimal.GetBits(d);
                Byte(17); Byte((byte)(d < 0 ? 0 : 1));
                Int(bits[0]); Int(bits[1]); Int(bits[2]); Int(0);
            }
            else if (t == typeof(DateTime))
            {
                if (v == null) { Byte(0); return; }
                TimeSpan span = (DateTime)v - Epoch;
                Byte(8); Int((int)Math.Floor(span.TotalDays));
                Int((int)Math.Round((span - TimeSpan.FromDays(Math.Floor(span.TotalDays))).TotalMilliseconds * 0.3));
            }
            else if (t == typeof(Guid))
            {
                if (v == null) Byte(0); else { Byte(16); Bytes(((Guid)v).ToByteArray()); }
            }
            else Plp(v == null ? null : v as byte[] ?? Encoding.Unicode.GetBytes(Convert.ToString(v)));
        }

        void Plp(byte[] data)
        {
            if (data == null) { Long(-1); return; }
            Long(data.Length);
            if (data.Length > 0) { Int(data.Length); Bytes(data); }
            Int(0);
        }
    }

    /// <summary>Reads the parts of a client message.</summary>
    class TdsReader
    {
        readonly byte[] m;
        int pos;

        public TdsReader(byte[] m, int pos) { this.m = m; this.pos = pos; }

        public bool End { get { return pos >= m.Length; } }
        public byte Peek() { return m[pos]; }
        public byte Byte() { return m[pos++]; }
        public int UShort() { int v = BitConverter.ToUInt16(m, pos); pos += 2; return v; }
        public int Int() { int v = BitConverter.ToInt32(m, pos); pos += 4; return v; }
        public byte[] Bytes(int n) { byte[] b = new byte[n]; Buffer.BlockCopy(m, pos, b, 0, n); pos += n; return b; }
        public string Unicode(int chars) { string s = Encoding.Unicode.GetString(m, pos, chars * 2); pos += chars * 2; return s; }

        public Parameter Parameter()
        {
            Parameter p = new Parameter();
            p.Name = Unicode(Byte());
            p.Output = (Byte() & 0x01) != 0;
            byte type = Byte();
            switch (type)
            {
                case 0x26: // INTN
                    {
                        int size = Byte();
                        p.Type = size == 8 ? typeof(long) : size == 2 ? typeof(short) : size == 1 ? typeof(byte) : typeof(int);
                        int len = Byte();
                        if (len > 0)
                        {
                            byte[] b = new byte[8];
                            Buffer.BlockCopy(m, pos, b, 0, len);
                            if ((b[len - 1] & 0x80) != 0 && len < 8) for (int i = len; i < 8; i++) b[i] = 0xFF;
                            pos += len;
                            long v = BitConverter.ToInt64(b, 0);
                            p.Value = len == 1 ? (object)(byte)m[pos - 1] : Convert.ChangeType(v, p.Type);
                        }
                        break;
                    }
                case 0x68: // BITN
                    Byte(); p.Type = typeof(bool);
                    if (Byte() > 0) p.Value = Byte() != 0;
                    break;
                case 0x6D: // FLTN
                    {
                        Byte(); p.Type = typeof(double);
                        int len = Byte();
                        if (len == 8) { p.Value = BitConverter.ToDouble(m, pos); pos += 8; }
                        else if (len == 4) { p.Value = (double)BitConverter.ToSingle(m, pos); pos += 4; }
                        break;
                    }
                case 0x6A:
                case 0x6C: // DECIMALN, NUMERICN
                    {
                        Byte(); Byte(); int scale = Byte();
                        p.Type = typeof(decimal);
                        int len = Byte();
                        if (len > 0)
                        {
                            bool positive = Byte() == 1;
                            byte[] b = new byte[16];
                            Buffer.BlockCopy(m, pos, b, 0, len - 1);
                            pos += len - 1;
                            p.Value = new decimal(BitConverter.ToInt32(b, 0), BitConverter.ToInt32(b, 4), BitConverter.ToInt32(b, 8), !positive, (byte)scale);
                        }
                        break;
                    }
                case 0x6F: // DATETIMN
                    {
                        Byte(); p.Type = typeof(DateTime);
                        int len = Byte();
                        if (len == 8)
                        {
                            int days = Int(); uint ticks = (uint)Int();
                            p.Value = new DateTime(1900, 1, 1).AddDays(days).AddMilliseconds(Math.Round(ticks / 0.3));
                        }
                        else if (len == 4)
                        {
                            int days = UShort(), minutes = UShort();
                            p.Value = new DateTime(1900, 1, 1).AddDays(days).AddMinutes(minutes);
                        }
                        break;
                    }
                case 0x24: // GUID
                    Byte(); p.Type = typeof(Guid);
                    if (Byte() == 16) p.Value = new Guid(Bytes(16));
                    break;
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: // NVARCHAR, NCHAR, VARCHAR, CHAR
                    {
                        int max = UShort(); Bytes(5);
                        p.Type = typeof(string);
                        byte[] data = max == 0xFFFF ? Plp() : VarLen();
                        // VARCHAR and CHAR data is decoded as code page 1252 whatever the five
                        // skipped collation bytes say. SQL Server decodes with the code page of
                        // the collation.
                        if (data != null) p.Value = (type == 0xE7 || type == 0xEF ? Encoding.Unicode : Encoding.GetEncoding(1252)).GetString(data);
                        break;
                    }
                case 0xA5: case 0xAD: // VARBINARY, BINARY
                    {
                        int max = UShort();
                        p.Type = typeof(byte[]);
                        p.Value = max == 0xFFFF ? Plp() : VarLen();
                        break;
                    }
                case 0x63: case 0x23: // NTEXT, TEXT
                    {
                        Int(); Bytes(5);
                        p.Type = typeof(string);
                        int len = Int();
                        if (len != -1) p.Value = (type == 0x63 ? Encoding.Unicode : Encoding.GetEncoding(1252)).GetString(Bytes(len));
                        break;
                    }
                default:
                    // Types not handled above, such as date, time, datetime2, xml or table-valued
                    // parameters, are refused with an IOException. SQL Server accepts them.
                    throw new IOException("The stand-in SQL Server does not support parameter type 0x" + type.ToString("X2") + ".");
            }
            return p;
        }

        byte[] VarLen()
        {
            int len = UShort();
            return len == 0xFFFF ? null : Bytes(len);
        }

        byte[] Plp()
        {
            long total = BitConverter.ToInt64(m, pos); pos += 8;
            if (total == -1) return null;
            MemoryStream ms = new MemoryStream();
            int chunk;
            while ((chunk = Int()) != 0) ms.Write(Bytes(chunk), 0, chunk);
            return ms.ToArray();
        }
    }
}
