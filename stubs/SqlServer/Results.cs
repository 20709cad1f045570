// A stand-in for SQL Server, because SQL Server can't be had here: result sets written as TDS
// COLMETADATA/ROW tokens in the SQL Server column types that the declared SQLite column types name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    public enum Kind { TinyInt, SmallInt, Int, BigInt, Bit, Real, Float, Decimal, Money, DateTime, Date, NVarChar, Char, VarBinary, Guid }

    public sealed class ColType
    {
        public Kind Kind; public int Length; public byte Precision = 18, Scale;

        static readonly Regex Decl = new Regex(@"^\s*(\w+)\s*(?:\(\s*(\w+)\s*(?:,\s*(\d+)\s*)?\))?", RegexOptions.Compiled);

        /// <summary>The SQL Server type a declared column type names; null when nothing is declared.</summary>
        public static ColType FromDecl(string decl)
        {
            if (string.IsNullOrEmpty(decl)) return null;
            var m = Decl.Match(decl);
            if (!m.Success) return null;
            string n = m.Groups[1].Value.ToLowerInvariant();
            int a = 0, b = 0;
            bool max = m.Groups[2].Success && !int.TryParse(m.Groups[2].Value, out a);
            if (m.Groups[3].Success) int.TryParse(m.Groups[3].Value, out b);
            switch (n)
            {
                case "tinyint": return new ColType { Kind = Kind.TinyInt };
                case "smallint": return new ColType { Kind = Kind.SmallInt };
                case "int": case "integer": return new ColType { Kind = Kind.Int };
                case "bigint": return new ColType { Kind = Kind.BigInt };
                case "bit": return new ColType { Kind = Kind.Bit };
                case "real": return new ColType { Kind = Kind.Real };
                case "float": return new ColType { Kind = Kind.Float };
                case "decimal": case "numeric":
                    return new ColType { Kind = Kind.Decimal, Precision = (byte)(a > 0 ? a : 18), Scale = (byte)b };
                case "money": case "smallmoney": return new ColType { Kind = Kind.Money };
                // The datetime2, smalldatetime and datetimeoffset types all go out here as the
                // 8-byte datetime, so datetime2's finer fractions and the offset are lost, unlike
                // SQL Server, which sends each as its own type.
                case "datetime": case "datetime2": case "smalldatetime": case "datetimeoffset": return new ColType { Kind = Kind.DateTime };
                case "date": return new ColType { Kind = Kind.Date };
                case "char": case "nchar":
                    return new ColType { Kind = Kind.Char, Length = a > 0 ? a : 1 };
                // The time type and single-byte varchar are both sent here as nvarchar text,
                // unlike SQL Server, which has its own time type and sends varchar as single-byte
                // characters.
                case "varchar": case "nvarchar": case "sysname": case "time":
                    return new ColType { Kind = Kind.NVarChar, Length = max ? -1 : n == "sysname" ? 128 : a > 0 && a <= 4000 ? a : a > 4000 ? -1 : 30 };
                case "text": case "ntext": case "xml": return new ColType { Kind = Kind.NVarChar, Length = -1 };
                // Binary, timestamp and rowversion all become varbinary(max) here, whereas SQL
                // Server sends binary(n) as fixed-length binary and rowversion as 8-byte binary.
                case "binary": case "varbinary": case "image": case "timestamp": case "rowversion": case "blob":
                    return new ColType { Kind = Kind.VarBinary, Length = -1 };
                case "uniqueidentifier": return new ColType { Kind = Kind.Guid };
                default: return null;
            }
        }

        static readonly Regex DateText = new Regex(@"^\d{4}-\d{2}-\d{2}( \d{2}:\d{2}(:\d{2}(\.\d+)?)?)?$", RegexOptions.Compiled);

        /// <summary>The type of a computed column, from the values it holds.</summary>
        public static ColType FromValues(List<object[]> rows, int i)
        {
            bool anyInt = false, anyReal = false, anyText = false, anyBlob = false, allDates = true, big = false;
            foreach (var r in rows)
            {
                object v = r[i];
                if (v == null || v is DBNull) continue;
                if (v is long l) { anyInt = true; if (l > int.MaxValue || l < int.MinValue) big = true; }
                else if (v is double) anyReal = true;
                else if (v is byte[]) anyBlob = true;
                else { anyText = true; if (!DateText.IsMatch(v.ToString())) allDates = false; }
            }
            if (anyBlob) return new ColType { Kind = Kind.VarBinary, Length = -1 };
            // A computed column is typed here from the values in the returned rows, so text that
            // all looks like dates makes it datetime; SQL Server types such a column from its
            // expression alone.
            if (anyText) return allDates && !anyInt && !anyReal ? new ColType { Kind = Kind.DateTime } : new ColType { Kind = Kind.NVarChar, Length = -1 };
            if (anyReal) return new ColType { Kind = Kind.Float };
            if (anyInt) return new ColType { Kind = big ? Kind.BigInt : Kind.Int };
            return new ColType { Kind = Kind.Int };
        }

        public static DateTime? ParseDate(object v)
        {
            if (v is DateTime d) return d;
            if (v is string s && DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d;
            if (v is double x) return new DateTime(1900, 1, 1).AddDays(x);
            if (v is long n) return new DateTime(1900, 1, 1).AddDays(n);
            return null;
        }
    }

    static class ResultWriter
    {
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        /// <summary>A value that does not fit its declared type makes its column text.</summary>
        static void Settle(Result res)
        {
            for (int i = 0; i < res.Types.Count; i++)
            {
                var t = res.Types[i];
                foreach (var r in res.Rows)
                {
                    object v = r[i];
                    if (v == null || v is DBNull) continue;
                    bool ok = true;
                    switch (t.Kind)
                    {
                        case Kind.DateTime: case Kind.Date: ok = ColType.ParseDate(v) != null; break;
                        case Kind.TinyInt: case Kind.SmallInt: case Kind.Int: case Kind.BigInt: case Kind.Bit:
                        case Kind.Real: case Kind.Float: case Kind.Decimal: case Kind.Money:
                            ok = v is long || v is double || v is bool || double.TryParse(v.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out _); break;
                        case Kind.Guid: ok = v is Guid || Guid.TryParse(v.ToString(), out _); break;
                    }
                    if (t.Kind == Kind.Int && v is long l && (l > int.MaxValue || l < int.MinValue)) { res.Types[i] = t = new ColType { Kind = Kind.BigInt }; }
                    // A column's type here can change with the rows a query returns, becoming
                    // bigint or nvarchar(max); SQL Server's result column types follow the
                    // declarations and do not depend on the data.
                    if (!ok) { res.Types[i] = new ColType { Kind = Kind.NVarChar, Length = -1 }; break; }
                }
            }
        }

        public static void Write(TokenWriter w, Result res)
        {
            Settle(res);
            w.B(0x81); w.U16(res.Columns.Count);
            for (int i = 0; i < res.Columns.Count; i++)
            {
                var t = res.Types[i];
                w.I32(0); w.U16(0x0009);
                switch (t.Kind)
                {
                    case Kind.TinyInt: w.B(0x26); w.B(1); break;
                    case Kind.SmallInt: w.B(0x26); w.B(2); break;
                    case Kind.Int: w.B(0x26); w.B(4); break;
                    case Kind.BigInt: w.B(0x26); w.B(8); break;
                    case Kind.Bit: w.B(0x68); w.B(1); break;
                    case Kind.Real: w.B(0x6D); w.B(4); break;
                    case Kind.Float: w.B(0x6D); w.B(8); break;
                    case Kind.Decimal: w.B(0x6A); w.B(17); w.B(t.Precision); w.B(t.Scale); break;
                    case Kind.Money: w.B(0x6E); w.B(8); break;
                    case Kind.DateTime: w.B(0x6F); w.B(8); break;
                    case Kind.Date: w.B(0x28); break;
                    case Kind.Guid: w.B(0x24); w.B(16); break;
                    case Kind.VarBinary: w.B(0xA5); w.U16(0xFFFF); break;
                    case Kind.Char: w.B(0xEF); w.U16(Math.Min(t.Length, 4000) * 2); w.Bytes(Collation); break;
                    default: w.B(0xE7); w.U16(t.Length < 0 ? 0xFFFF : t.Length * 2); w.Bytes(Collation); break;
                }
                w.BVarChar(res.Columns[i]);
            }
            foreach (var r in res.Rows)
            {
                w.B(0xD1);
                for (int i = 0; i < r.Length; i++) Value(w, res.Types[i], r[i]);
            }
        }

        static void Value(TokenWriter w, ColType t, object v)
        {
            bool isNull = v == null || v is DBNull;
            switch (t.Kind)
            {
                case Kind.TinyInt: case Kind.SmallInt: case Kind.Int: case Kind.BigInt:
                    {
                        int size = t.Kind == Kind.TinyInt ? 1 : t.Kind == Kind.SmallInt ? 2 : t.Kind == Kind.Int ? 4 : 8;
                        if (isNull) { w.B(0); return; }
                        long l = ToLong(v);
                        w.B((byte)size);
                        for (int k = 0; k < size; k++) w.B((byte)(l >> (8 * k)));
                        return;
                    }
                case Kind.Bit:
                    if (isNull) { w.B(0); return; }
                    w.B(1); w.B((byte)(ToLong(v) != 0 ? 1 : 0)); return;
                case Kind.Real:
                    if (isNull) { w.B(0); return; }
                    w.B(4); w.Bytes(BitConverter.GetBytes((float)ToDouble(v))); return;
                case Kind.Float:
                    if (isNull) { w.B(0); return; }
                    w.B(8); w.Bytes(BitConverter.GetBytes(ToDouble(v))); return;
                case Kind.Decimal:
                    {
                        if (isNull) { w.B(0); return; }
                        decimal d = Math.Round(ToDecimal(v), t.Scale, MidpointRounding.AwayFromZero);
                        w.B(17); w.B((byte)(d < 0 ? 0 : 1));
                        decimal scaled = Math.Abs(d);
                        for (int k = 0; k < t.Scale; k++) scaled *= 10;
                        var big = new System.Numerics.BigInteger(decimal.Truncate(scaled));
                        var bytes = big.ToByteArray();
                        var mag = new byte[16];
                        Array.Copy(bytes, mag, Math.Min(16, bytes.Length));
                        w.Bytes(mag);
                        return;
                    }
                case Kind.Money:
                    {
                        if (isNull) { w.B(0); return; }
                        long units = (long)Math.Round(ToDecimal(v) * 10000m);
                        w.B(8); w.I32((int)(units >> 32)); w.I32((int)units);
                        return;
                    }
                case Kind.DateTime:
                    {
                        if (isNull) { w.B(0); return; }
                        DateTime d = ColType.ParseDate(v).Value;
                        var origin = new DateTime(1900, 1, 1);
                        int days = (int)Math.Floor((d - origin).TotalDays);
                        long ticks = (d - origin.AddDays(days)).Ticks;
                        int t300 = (int)Math.Round(ticks * 300.0 / TimeSpan.TicksPerSecond);
                        w.B(8); w.I32(days); w.I32(t300);
                        return;
                    }
                case Kind.Date:
                    {
                        if (isNull) { w.B(0); return; }
                        int days = (int)(ColType.ParseDate(v).Value.Date - DateTime.MinValue).TotalDays;
                        w.B(3); w.B((byte)days); w.B((byte)(days >> 8)); w.B((byte)(days >> 16));
                        return;
                    }
                case Kind.Guid:
                    if (isNull) { w.B(0); return; }
                    w.B(16); w.Bytes((v is Guid g ? g : Guid.Parse(v.ToString())).ToByteArray()); return;
                case Kind.VarBinary:
                    Plp(w, isNull ? null : v as byte[] ?? Encoding.UTF8.GetBytes(Text(v)));
                    return;
                case Kind.Char:
                    {
                        if (isNull) { w.U16(0xFFFF); return; }
                        string s = Text(v).PadRight(t.Length);
                        w.U16(s.Length * 2); w.Bytes(Encoding.Unicode.GetBytes(s));
                        return;
                    }
                default:
                    if (t.Length < 0) { Plp(w, isNull ? null : Encoding.Unicode.GetBytes(Text(v))); return; }
                    if (isNull) { w.U16(0xFFFF); return; }
                    {
                        string s = Text(v);
                        if (s.Length > t.Length) s = s.Substring(0, t.Length);
                        w.U16(s.Length * 2); w.Bytes(Encoding.Unicode.GetBytes(s));
                    }
                    return;
            }
        }

        static void Plp(TokenWriter w, byte[] data)
        {
            if (data == null) { w.I64(-1); return; }
            w.I64(data.Length);
            if (data.Length > 0) { w.I32(data.Length); w.Bytes(data); }
            w.I32(0);
        }

        public static string Text(object v)
        {
            if (v is double d) return d.ToString("R", CultureInfo.InvariantCulture);
            if (v is byte[] b) return Encoding.UTF8.GetString(b);
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        static long ToLong(object v) => v is long l ? l : v is bool b ? (b ? 1 : 0) : v is double d ? (long)d
            : (long)double.Parse(v.ToString(), CultureInfo.InvariantCulture);
        static double ToDouble(object v) => v is double d ? d : v is long l ? l : double.Parse(v.ToString(), CultureInfo.InvariantCulture);
        static decimal ToDecimal(object v) => v is double d ? (decimal)d : v is long l ? l : decimal.Parse(v.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture);
    }

    /// <summary>What one statement gave back.</summary>
    public sealed class Result
    {
        public List<string> Columns;
        public List<ColType> Types;
        public List<object[]> Rows;
        public long RowCount = -1;
        public string EnvDatabase, OldDatabase;
        public long TranBegin, TranEnd;
        public bool Committed;
    }
}
