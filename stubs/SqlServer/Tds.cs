// A stand-in for SQL Server, because SQL Server can't be had here: the TDS 7.4 side (pre-login without
// encryption, LOGIN7, SQL batches, RPC calls, transaction-manager requests, bulk load, attention) over TCP on 127.0.0.1.
// The SQL itself goes to Engine (SQLite).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStandIn
{
    /// <summary>The listener. Start() serves each client on its own thread until Dispose().</summary>
    public sealed class SqlServer : IDisposable
    {
        readonly TcpListener listener;
        public readonly Catalog Catalog;
        public bool Log;

        public SqlServer(int port, string dataFolder, string saPassword)
        {
            Catalog = new Catalog(dataFolder, saPassword);
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public void Start()
        {
            listener.Start();
            var t = new Thread(() =>
            {
                while (true)
                {
                    TcpClient c;
                    try { c = listener.AcceptTcpClient(); } catch { return; }
                    var s = new Session(this, c);
                    new Thread(s.Run) { IsBackground = true }.Start();
                }
            }) { IsBackground = true };
            t.Start();
        }

        public void Dispose() => listener.Stop();
    }

    /// <summary>Builds the token stream of one reply.</summary>
    sealed class TokenWriter
    {
        public readonly MemoryStream Buf = new MemoryStream();
        public void B(byte b) => Buf.WriteByte(b);
        public void U16(int v) { B((byte)v); B((byte)(v >> 8)); }
        public void I32(int v) { U16(v & 0xFFFF); U16((v >> 16) & 0xFFFF); }
        public void I64(long v) { I32((int)v); I32((int)(v >> 32)); }
        public void Bytes(byte[] b) => Buf.Write(b, 0, b.Length);
        public void BVarChar(string s) { s = s ?? ""; B((byte)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
        public void USVarChar(string s) { s = s ?? ""; U16(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

        public void EnvChange(byte type, string newValue, string oldValue)
        {
            B(0xE3);
            U16(1 + 1 + newValue.Length * 2 + 1 + oldValue.Length * 2);
            B(type); BVarChar(newValue); BVarChar(oldValue);
        }

        public void EnvChangeBytes(byte type, byte[] newValue, byte[] oldValue)
        {
            B(0xE3);
            U16(1 + 1 + newValue.Length + 1 + oldValue.Length);
            B(type); B((byte)newValue.Length); Bytes(newValue); B((byte)oldValue.Length); Bytes(oldValue);
        }

        public void Message(bool error, int number, byte cls, string text, string server)
        {
            B(error ? (byte)0xAA : (byte)0xAB);
            U16(4 + 1 + 1 + 2 + text.Length * 2 + 1 + server.Length * 2 + 1 + 4);
            // Every error and info message here carries state 1, line number 1 and an empty
            // procedure name. SQL Server reports the actual state, the procedure that raised the
            // message and the line within the batch or procedure.
            I32(number); B(1); B(cls); USVarChar(text); BVarChar(server); BVarChar(""); I32(1);
        }

        public void Done(byte token, int status, int curCmd, long count)
        {
            B(token); U16(status); U16(curCmd); I64(count);
        }
    }

    sealed class Session
    {
        const byte DONE = 0xFD, DONEPROC = 0xFE, DONEINPROC = 0xFF;
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS
        readonly SqlServer server;
        readonly TcpClient client;
        readonly NetworkStream stream;
        int packetSize = 4096;
        Engine engine;
        int spid;

        public Session(SqlServer server, TcpClient client)
        {
            this.server = server; this.client = client; stream = client.GetStream();
        }

        public void Run()
        {
            try
            {
                while (true)
                {
                    byte type;
                    byte[] msg = ReadMessage(out type, out byte status);
                    if (msg == null) break;
                    var w = new TokenWriter();
                    // A pooled connection handed out again: back to the login's database, no transaction, no temp tables.
                    if ((status & 0x18) != 0 && engine != null)
                    {
                        string old = engine.Database;
                        engine.Reset((status & 0x10) != 0);
                        if (!old.Equals(engine.Database, StringComparison.OrdinalIgnoreCase)) w.EnvChange(1, engine.Database, old);
                    }
                    switch (type)
                    {
                        case 0x12: PreLogin(w); Send(w, 0x04); break;
                        case 0x10: if (!Login(msg, w)) { Send(w, 0x04); return; } break;
                        case 0x01: Batch(msg, w); break;
                        case 0x03: Rpc(msg, w); break;
                        case 0x0E: TransactionManager(msg, w); break;
                        case 0x07: BulkLoad(msg, w); break;
                        // Attention is acknowledged with a DONE carrying the attention bit, but
                        // this session reads the next message only after the previous request has
                        // finished, so nothing is interrupted. SQL Server cancels the running
                        // request and then acknowledges.
                        case 0x06: w.Done(DONE, 0x0020, 0, 0); break;
                        default: w.Message(true, 50000, 16, "Unsupported request " + type, "STANDIN"); w.Done(DONE, 2, 0, 0); break;
                    }
                    if (type != 0x12 && w.Buf.Length > 0) Send(w, 0x04);
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            catch (Exception e) { Console.Error.WriteLine("session: " + e); }
            finally
            {
                engine?.Dispose();
                if (spid != 0) try { server.Catalog.EndSession(spid); } catch (Exception) { }
                client.Close();
            }
        }

        byte[] ReadMessage(out byte type, out byte status)
        {
            type = 0; status = 0;
            bool first = true;
            var ms = new MemoryStream();
            var h = new byte[8];
            while (true)
            {
                if (!ReadExactly(h, 8)) return null;
                type = h[0];
                if (first) { status = h[1]; first = false; }
                int len = (h[2] << 8) | h[3];
                var body = new byte[len - 8];
                if (!ReadExactly(body, body.Length)) return null;
                ms.Write(body, 0, body.Length);
                if ((h[1] & 0x01) != 0) return ms.ToArray();
            }
        }

        bool ReadExactly(byte[] b, int n)
        {
            int off = 0;
            while (off < n)
            {
                int r = stream.Read(b, off, n - off);
                if (r <= 0) return false;
                off += r;
            }
            return true;
        }

        void Send(TokenWriter w, byte type)
        {
            byte[] data = w.Buf.ToArray();
            int max = packetSize - 8, off = 0;
            byte id = 1;
            do
            {
                int n = Math.Min(max, data.Length - off);
                var p = new byte[n + 8];
                p[0] = type; p[1] = (byte)(off + n >= data.Length ? 1 : 0);
                // Bytes 4 and 5 of the packet header, the SPID, stay zero in this stub, whereas
                // SQL Server puts the session's process id there.
                p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8); p[6] = id++;
                Buffer.BlockCopy(data, off, p, 8, n);
                stream.Write(p, 0, p.Length);
                off += n;
            } while (off < data.Length);
            w.Buf.SetLength(0);
        }

        void PreLogin(TokenWriter w)
        {
            // VERSION (16.0.1000), ENCRYPTION = ENCRYPT_NOT_SUP, INSTOPT, THREADID, MARS off, terminator.
            var opts = new List<(byte token, byte[] data)>
            {
                (0, new byte[] { 16, 0, 0x03, 0xE8, 0, 0 }),
                (1, new byte[] { 2 }),
                (2, new byte[] { 0 }),
                (3, new byte[] { 0, 0, 0, 0 }),
                (4, new byte[] { 0 }),
            };
            int off = opts.Count * 5 + 1;
            foreach (var o in opts)
            {
                w.B(o.token); w.B((byte)(off >> 8)); w.B((byte)off); w.B((byte)(o.data.Length >> 8)); w.B((byte)o.data.Length);
                off += o.data.Length;
            }
            w.B(0xFF);
            foreach (var o in opts) w.Bytes(o.data);
        }

        static string LoginString(byte[] m, int at)
        {
            int ib = BitConverter.ToUInt16(m, at), cch = BitConverter.ToUInt16(m, at + 2);
            return Encoding.Unicode.GetString(m, ib, cch * 2);
        }

        bool Login(byte[] m, TokenWriter w)
        {
            int requested = BitConverter.ToInt32(m, 8);
            if (requested >= 512 && requested <= 32767) packetSize = requested;
            string user = LoginString(m, 40);
            int ibPwd = BitConverter.ToUInt16(m, 44), cchPwd = BitConverter.ToUInt16(m, 46);
            var pwd = new byte[cchPwd * 2];
            for (int i = 0; i < pwd.Length; i++)
            {
                int b = m[ibPwd + i] ^ 0xA5;
                pwd[i] = (byte)(((b & 0x0F) << 4) | (b >> 4));
            }
            string password = Encoding.Unicode.GetString(pwd);
            string database = LoginString(m, 68);
            // Integrated (SSPI) authentication is refused outright with error 18456, while SQL
            // Server can accept Windows logins. Here only SQL logins that the catalog checks get
            // in.
            bool sspi = (m[25] & 0x80) != 0;
            if (sspi || !server.Catalog.CheckLogin(user, password))
            {
                w.Message(true, 18456, 14, $"Login failed for user '{user}'.", "STANDIN");
                w.Done(DONE, 2, 0, 0);
                return false;
            }
            if (database.Length == 0) database = server.Catalog.DefaultDatabase(user);
            if (!server.Catalog.DatabaseExists(database))
            {
                w.Message(true, 4060, 11, $"Cannot open database \"{database}\" requested by the login. The login failed.", "STANDIN");
                w.Done(DONE, 2, 0, 0);
                return false;
            }
            spid = server.Catalog.NewSession(user, LoginString(m, 36), LoginString(m, 48), BitConverter.ToInt32(m, 16));
            engine = new Engine(server.Catalog, user, database, spid) { Log = server.Log };
            w.EnvChange(1, engine.Database, "master");
            w.EnvChangeBytes(7, Collation, new byte[0]);
            w.EnvChange(2, "us_english", "");
            w.EnvChange(4, packetSize.ToString(), "4096");
            // LOGINACK: SQL Server interface, TDS 7.4, program name and version 16.0.1000 (2022).
            string prog = "Microsoft SQL Server";
            w.B(0xAD); w.U16(1 + 4 + 1 + prog.Length * 2 + 4);
            w.B(1); w.B(0x74); w.B(0x00); w.B(0x00); w.B(0x04);
            w.BVarChar(prog); w.B(16); w.B(0); w.B(0x03); w.B(0xE8);
            w.Done(DONE, 0, 0, 0);
            Send(w, 0x04);
            return true;
        }

        static int SkipAllHeaders(byte[] m) => BitConverter.ToInt32(m, 0);

        void Batch(byte[] m, TokenWriter w)
        {
            int at = SkipAllHeaders(m);
            string sql = Encoding.Unicode.GetString(m, at, m.Length - at);
            Execute(sql, new List<Param>(), w, false);
        }

        void Rpc(byte[] m, TokenWriter w)
        {
            var r = new TdsReader(m, SkipAllHeaders(m));
            int nameLen = r.U16();
            string proc;
            if (nameLen == 0xFFFF) proc = ProcName(r.U16());
            else proc = r.Chars(nameLen);
            r.U16(); // option flags
            var ps = new List<Param>();
            while (!r.End && r.Peek() != 0x80 && r.Peek() != 0xFF)
            {
                string name = r.Chars(r.Byte());
                byte status = r.Byte();
                ps.Add(new Param { Name = name, Value = r.TypedValue(), Output = (status & 1) != 0 });
            }
            if (proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) && ps.Count > 0)
            {
                string sql = Convert.ToString(ps[0].Value);
                // The second sp_executesql argument, the parameter declaration string, is dropped
                // without being parsed, so parameter types come only from the values sent. SQL
                // Server checks the values against that declaration.
                Execute(sql, ps.GetRange(Math.Min(2, ps.Count), ps.Count - Math.Min(2, ps.Count)), w, true);
            }
            else
            {
                // A stored procedure called by name: EXEC with the parameters in order.
                var sb = new StringBuilder("EXEC " + proc);
                for (int i = 0; i < ps.Count; i++) sb.Append(i == 0 ? " " : ", ").Append(ps[i].Name.Length > 0 ? ps[i].Name + "=" + ps[i].Name : "@p" + i);
                for (int i = 0; i < ps.Count; i++) if (ps[i].Name.Length == 0) ps[i].Name = "@p" + i;
                Execute(sb.ToString(), ps, w, true);
            }
        }

        static string ProcName(int id)
        {
            switch (id)
            {
                case 10: return "sp_executesql";
                case 11: return "sp_prepare";
                case 12: return "sp_execute";
                case 13: return "sp_prepexec";
                default: return "sp_" + id;
            }
        }

        void Execute(string sql, List<Param> ps, TokenWriter w, bool rpc)
        {
            byte done = rpc ? DONEINPROC : DONE;
            bool failed = false;
            try
            {
                foreach (var res in engine.Run(sql, ps))
                {
                    if (res.EnvDatabase != null) { w.EnvChange(1, res.EnvDatabase, res.OldDatabase); continue; }
                    if (res.TranBegin != 0) { w.EnvChangeBytes(8, BitConverter.GetBytes(res.TranBegin), new byte[0]); continue; }
                    if (res.TranEnd != 0) { w.EnvChangeBytes(res.Committed ? (byte)9 : (byte)10, new byte[0], BitConverter.GetBytes(res.TranEnd)); continue; }
                    int count = engine.NoCount ? 0x0001 : 0x0011; // SET NOCOUNT ON: no row counts
                    if (res.Columns != null) { ResultWriter.Write(w, res); w.Done(done, count, 0xC1, res.Rows.Count); }
                    else if (res.RowCount >= 0) w.Done(done, count, 0xC3, res.RowCount);
                    if (w.Buf.Length > 64 * 1024) Send(w, 0x04);
                }
            }
            catch (SqlError e)
            {
                failed = true;
                w.Message(true, e.Number, e.Class, e.Message, "STANDIN");
                if (server.Log) Console.Error.WriteLine("error " + e.Number + ": " + e.Message + "\n  in: " + sql);
            }
            if (rpc)
            {
                // The return status is fixed at -6 when an error was caught and 0 otherwise, where
                // SQL Server reports the code the procedure actually returned.
                w.B(0x79); w.I32(failed ? -6 : 0);
                w.Done(DONEPROC, failed ? 2 : 0, 0xE0, 0);
            }
            else w.Done(DONE, failed ? 2 : 0, 0, 0);
        }

        /// <summary>SqlBulkCopy's rows (after its INSERT BULK statement): COLMETADATA, ROW tokens, DONE.</summary>
        void BulkLoad(byte[] m, TokenWriter w)
        {
            var r = new TdsReader(m, 0);
            var cols = new List<(string name, TdsReader.TypeInfo type)>();
            var rows = new List<object[]>();
            try
            {
                while (!r.End)
                {
                    byte token = r.Byte();
                    if (token == 0x81)
                    {
                        int n = r.U16();
                        for (int i = 0; i < n; i++)
                        {
                            r.I32(); r.U16();
                            var ti = r.ReadTypeInfo();
                            if (ti.Type == 0x22 || ti.Type == 0x23 || ti.Type == 0x63) r.Chars(r.U16());
                            cols.Add((r.Chars(r.Byte()), ti));
                        }
                    }
                    else if (token == 0xD1)
                    {
                        var row = new object[cols.Count];
                        for (int i = 0; i < cols.Count; i++) row[i] = r.ReadValue(cols[i].type);
                        rows.Add(row);
                    }
                    else break; // DONE
                }
                long n2 = engine.BulkInsert(cols.ConvertAll(c => c.name), rows);
                w.Done(DONE, 0x0010, 0xC3, n2);
            }
            catch (SqlError e)
            {
                w.Message(true, e.Number, e.Class, e.Message, "STANDIN");
                w.Done(DONE, 2, 0, 0);
            }
        }

        void TransactionManager(byte[] m, TokenWriter w)
        {
            var r = new TdsReader(m, SkipAllHeaders(m));
            int request = r.U16();
            if (server.Log) Console.Error.WriteLine("transaction request " + request + " (session " + engine.Spid + ", @@TRANCOUNT " + engine.TranCount + ")");
            try
            {
                switch (request)
                {
                    case 5: w.EnvChangeBytes(8, BitConverter.GetBytes(engine.Begin()), new byte[0]); break;
                    case 7: { long id = engine.End(true); if (id != 0) w.EnvChangeBytes(9, new byte[0], BitConverter.GetBytes(id)); break; }
                    case 8:
                        {
                            string name = r.End ? "" : r.Chars(r.Byte() / 2); // the length is in bytes here
                            if (name.Length > 0 && engine.IsSavepoint(name)) engine.RollbackTo(name);
                            else w.EnvChangeBytes(10, new byte[0], BitConverter.GetBytes(engine.End(false)));
                            break;
                        }
                    case 9: engine.Save(r.Chars(r.Byte() / 2)); break;
                    // Only begin (5), commit (7), rollback (8) and save (9) requests are handled.
                    // The other transaction-manager requests SQL Server accepts, such as getting
                    // the DTC address or propagating and promoting distributed transactions, fail
                    // here with error 50000.
                    default: throw new SqlError(50000, "Transaction request " + request + " is not supported.");
                }
                w.Done(DONE, 0, 0, 0);
            }
            catch (SqlError e)
            {
                if (server.Log) Console.Error.WriteLine("error " + e.Number + ": " + e.Message);
                w.Message(true, e.Number, e.Class, e.Message, "STANDIN");
                w.Done(DONE, 2, 0, 0);
            }
        }
    }

    public sealed class Param
    {
        public string Name;
        public object Value;
        public bool Output;
    }

    /// <summary>Reads TYPE_INFO and values of RPC parameters.</summary>
    sealed class TdsReader
    {
        readonly byte[] m; int p;
        public TdsReader(byte[] m, int p) { this.m = m; this.p = p; }
        public bool End => p >= m.Length;
        public byte Peek() => m[p];
        public byte Byte() => m[p++];
        public int U16() { int v = BitConverter.ToUInt16(m, p); p += 2; return v; }
        public int I32() { int v = BitConverter.ToInt32(m, p); p += 4; return v; }
        public long I64() { long v = BitConverter.ToInt64(m, p); p += 8; return v; }
        public byte[] Take(int n) { var b = new byte[n]; Buffer.BlockCopy(m, p, b, 0, n); p += n; return b; }
        public string Chars(int n) { string s = Encoding.Unicode.GetString(m, p, n * 2); p += n * 2; return s; }

        static readonly Encoding Ansi = Encoding.GetEncoding(1252);

        /// <summary>A column's or parameter's TYPE_INFO.</summary>
        public sealed class TypeInfo { public byte Type; public int Len, Scale; public bool Plp; }

        public TypeInfo ReadTypeInfo()
        {
            var ti = new TypeInfo { Type = Byte() };
            switch (ti.Type)
            {
                case 0x1F: case 0x30: case 0x32: case 0x34: case 0x38: case 0x7F: case 0x3B: case 0x3E: case 0x3C: case 0x7A: case 0x3D: case 0x3A:
                    break;
                case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:
                    ti.Len = Byte(); break;
                case 0x6A: case 0x6C:
                    ti.Len = Byte(); Byte(); ti.Scale = Byte(); break;
                case 0x28: break;
                case 0x29: case 0x2A: case 0x2B: ti.Scale = Byte(); break;
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:
                    ti.Len = U16();
                    ti.Plp = ti.Len == 0xFFFF;
                    if (ti.Type != 0xA5 && ti.Type != 0xAD) Take(5);
                    break;
                case 0x22: case 0x23: case 0x63:
                    ti.Len = I32();
                    if (ti.Type != 0x22) Take(5);
                    break;
                case 0xF1:
                    if (Byte() != 0) { Chars(Byte()); Chars(Byte()); Chars(U16()); }
                    ti.Plp = true;
                    break;
                // Type codes outside these cases, such as sql_variant and CLR UDT values, raise
                // 8016 here, while SQL Server accepts them.
                default: throw new SqlError(8016, "The incoming tabular data stream is incorrect: type 0x" + ti.Type.ToString("X2") + " is not supported.");
            }
            return ti;
        }

        public object TypedValue() => ReadValue(ReadTypeInfo());

        public object ReadValue(TypeInfo ti)
        {
            byte t = ti.Type;
            switch (t)
            {
                case 0x1F: return DBNull.Value;
                case 0x30: return (int)Byte();
                case 0x32: return Byte() != 0;
                case 0x34: return (int)(short)U16();
                case 0x38: return I32();
                case 0x7F: return I64();
                case 0x3B: return (double)BitConverter.ToSingle(Take(4), 0);
                case 0x3E: return BitConverter.ToDouble(Take(8), 0);
                case 0x3C: { long hi = I32(); long lo = (uint)I32(); return ((hi << 32) | lo) / 10000m; }
                case 0x7A: return I32() / 10000m;
                case 0x3D: return DateTime1900(I32(), I32());
                case 0x3A: { int d = U16(), mi = U16(); return new DateTime(1900, 1, 1).AddDays(d).AddMinutes(mi); }
                case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:
                    {
                        int len = Byte();
                        if (len == 0) return DBNull.Value;
                        switch (t)
                        {
                            case 0x26: return len == 1 ? Byte() : len == 2 ? (short)U16() : len == 4 ? I32() : (object)I64();
                            case 0x68: return Byte() != 0;
                            case 0x6D: return len == 4 ? BitConverter.ToSingle(Take(4), 0) : BitConverter.ToDouble(Take(8), 0);
                            case 0x6E: if (len == 4) return I32() / 10000m; { long hi = I32(); long lo = (uint)I32(); return ((hi << 32) | lo) / 10000m; }
                            case 0x6F: if (len == 4) { int d = U16(), mi = U16(); return new DateTime(1900, 1, 1).AddDays(d).AddMinutes(mi); } return DateTime1900(I32(), I32());
                            default: return new Guid(Take(16));
                        }
                    }
                case 0x6A: case 0x6C:
                    {
                        int len = Byte();
                        if (len == 0) return DBNull.Value;
                        bool pos = Byte() == 1;
                        var mag = Take(len - 1);
                        var big = new System.Numerics.BigInteger(Concat(mag, new byte[] { 0 }));
                        decimal d = (decimal)big;
                        for (int i = 0; i < ti.Scale; i++) d /= 10;
                        return pos ? d : -d;
                    }
                case 0x28: { int len = Byte(); if (len == 0) return DBNull.Value; return new DateTime(1, 1, 1).AddDays(U24()); }
                case 0x29: case 0x2A: case 0x2B:
                    {
                        int scale = ti.Scale; int len = Byte();
                        if (len == 0) return DBNull.Value;
                        int tlen = scale <= 2 ? 3 : scale <= 4 ? 4 : 5;
                        long units = 0;
                        for (int i = 0; i < tlen; i++) units |= (long)Byte() << (8 * i);
                        for (int i = scale; i < 7; i++) units *= 10;
                        if (t == 0x29) return new DateTime(units);
                        var dt = new DateTime(1, 1, 1).AddDays(U24()).AddTicks(units);
                        if (t == 0x2B) { int off = (short)U16(); dt = dt.AddMinutes(off); }
                        return dt;
                    }
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:
                    {
                        bool text = t != 0xA5 && t != 0xAD;
                        byte[] data;
                        if (ti.Plp) data = Plp();
                        else { int len = U16(); data = len == 0xFFFF ? null : Take(len); }
                        if (data == null) return DBNull.Value;
                        if (!text) return data;
                        return t == 0xE7 || t == 0xEF ? Encoding.Unicode.GetString(data) : Ansi.GetString(data);
                    }
                case 0x22: case 0x23: case 0x63:
                    {
                        int len = I32();
                        if (len == -1) return DBNull.Value;
                        var data = Take(len);
                        return t == 0x22 ? data : t == 0x63 ? Encoding.Unicode.GetString(data) : (object)Ansi.GetString(data);
                    }
                case 0xF1:
                    {
                        var data = Plp();
                        return data == null ? (object)DBNull.Value : Encoding.Unicode.GetString(data);
                    }
            }
            throw new SqlError(8016, "The incoming tabular data stream is incorrect: type 0x" + t.ToString("X2") + " is not supported.");
        }

        int U24() { int v = m[p] | (m[p + 1] << 8) | (m[p + 2] << 16); p += 3; return v; }

        byte[] Plp()
        {
            long total = I64();
            if (total == -1) return null;
            var ms = new MemoryStream();
            while (true)
            {
                int n = I32();
                if (n == 0) break;
                ms.Write(m, p, n); p += n;
            }
            return ms.ToArray();
        }

        static byte[] Concat(byte[] a, byte[] b) { var r = new byte[a.Length + b.Length]; a.CopyTo(r, 0); b.CopyTo(r, a.Length); return r; }

        static DateTime DateTime1900(int days, int ticks300) =>
            new DateTime(1900, 1, 1).AddDays(days).AddTicks((long)Math.Round(ticks300 * (10000000.0 / 300)));
    }

    /// <summary>An error the client sees as a SqlException with this number.</summary>
    public sealed class SqlError : Exception
    {
        public readonly int Number; public readonly byte Class;
        public SqlError(int number, string message, byte cls = 16) : base(message) { Number = number; Class = cls; }
    }
}
