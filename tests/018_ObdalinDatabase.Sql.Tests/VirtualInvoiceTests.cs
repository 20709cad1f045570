/*
 * Builds CSF and BPAYBENEF tables in a company database, creates the two virtual-invoice tables
 * through BrideVio, and lets CVILinkAccounting fill them from CSF. Direct SqlConnection reads then
 * check which third parties were kept and how their VAT and account numbers were normalised. After
 * that, UpdateReference inserts a new supplier, updates a known one and skips a customer with
 * nothing to match on. BrideVio must be connected before the link is initialised, and it is
 * disconnected before the final read.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Obdalin.Database;
using Obdalin.Database.Core.VirtualInvoice;
using Xunit;

namespace ObdalinDatabase.Sql.Tests
{
    /// <summary>The virtual-invoice link fills its supplier and customer tables from CSF and keeps one reference up to date.</summary>
    public class VirtualInvoiceTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture fx;
        public VirtualInvoiceTests(ServerFixture fx) { this.fx = fx; }

        /// <summary>
        /// Maps each row to all of its column values, keyed by the first column. Each value is
        /// converted to a string and trimmed, since char and varchar padding would break the
        /// comparisons. A later row with the same key replaces the earlier one, so the keys
        /// asserted below must be unique.
        /// </summary>
        static Dictionary<string, string[]> Rows(SqlConnection c, string sql)
        {
            var rows = new Dictionary<string, string[]>();
            using (var r = new SqlCommand(sql, c).ExecuteReader())
                while (r.Read())
                {
                    var v = new string[r.FieldCount];
                    for (int i = 0; i < v.Length; i++) v[i] = Convert.ToString(r.GetValue(i)).Trim();
                    rows[v[0]] = v;
                }
            return rows;
        }

        [Fact]
        public void CreateTableAndUpdateReference_KeepTheThirdPartiesWithTheirFormattedNumbers()
        {
            // The database is <company>_<serial>: the link's queries name it so.
            string folder = fx.MakeFolder("VI_4711");
            using (var c = new SqlConnection(fx.ConnectionString("VI_4711")))
            {
                c.Open();
                new SqlCommand("CREATE TABLE CSF (NUMBER varchar(10), TYPE char(1), NAME1 varchar(40), COUNTRY varchar(3), VATNUMBER varchar(20), BNKACCNT varchar(20), IBANAUTO varchar(34), WB_DELETED bit, WB_RECNO numeric(8))", c).ExecuteNonQuery();
                new SqlCommand("CREATE TABLE BPAYBENEF (TYPE char(1), NUMBER varchar(10), NUMCPT1 varchar(34), NUMCPT2 varchar(34), NUMCPT3 varchar(34), WB_DELETED bit, WB_RECNO numeric(8))", c).ExecuteNonQuery();
                var ins = new SqlCommand("INSERT INTO CSF VALUES (@n, @t, @name, @c, @vat, @bnk, @iban, @del, @r)", c);
                // Columns follow the parameter order below, with index 7 as WB_DELETED; WB_RECNO
                // is added separately. Rows whose TYPE is "2" are expected in the supplier table
                // and rows whose TYPE is "1" in the customer table.
                object[][] csf =
                {
                    new object[] { "S1", "2", "One", "BE", "0123.456.789", "", "BE68 5390 0754 7034", false },
                    new object[] { "S2", "2", "Two", "LU", "1234.5678", "", "", false },
                    new object[] { "S3", "2", "Three", "", "", "539-0075470-34", "", false },
                    new object[] { "S4", "2", "Gone", "BE", "0123.456.789", "", "", true },
                    new object[] { "S5", "2", "Five", "DE", "", "12345", "", false },
                    new object[] { "C1", "1", "Cust", "BE", "BE 0987.654.321", "", "", false },
                    new object[] { "C2", "1", "NoVat", "FR", "", "", "", false },
                    new object[] { "C3", "1", "Greek", "GR", "094019245", "", "", false },
                    new object[] { "C4", "1", "Lux", "LU", "LU 1502.3456", "", "", false },
                };
                int recno = 1;
                foreach (var r in csf)
                {
                    // The one INSERT command is reused for every row, so the previous row's
                    // parameters must be cleared before new ones are added.
                    ins.Parameters.Clear();
                    foreach (var (p, i) in new[] { ("@n", 0), ("@t", 1), ("@name", 2), ("@c", 3), ("@vat", 4), ("@bnk", 5), ("@iban", 6), ("@del", 7) }) ins.Parameters.AddWithValue(p, r[i]);
                    // Record numbers run 1 to 9 in array order.
                    ins.Parameters.AddWithValue("@r", recno++);
                    ins.ExecuteNonQuery();
                }
                // S2 has no account in CSF. This beneficiary row gives it one, which is expected
                // to land in SBNKNUM2.
                new SqlCommand("INSERT INTO BPAYBENEF VALUES ('2', 'S2', 'LU28 0019 4006 4475 0000', '', '', 0, 1)", c).ExecuteNonQuery();
            }
            var db = new BrideVio { TypeOfConnection = "SQL" };
            int hConn = 0, h = 0;
            // A return of 0 means success for each BrideVio call here, and hConn receives the
            // connection handle.
            Assert.Equal(0, db.Connect60(folder, 7, null, null, 0, ref hConn));
            // Each field is written as name,type,length,decimals, separated by semicolons. Both
            // tables share these fields and append their own.
            const string common = "SGLNUMBER,C,10,0;SNAME,C,40,0;SCOUNTRY,C,3,0;SVATNUM,C,20,0;DATESTAMP,D,8,0;TIMESTAMP,C,16,0;SKEY1,C,40,0";
            Assert.Equal(0, db.CreateTable(hConn, "WVI_SUPPLIERS", "WVI_SUPPLIERS", 2, 1, 0, 0, 512, common + ";SBNKNUM1,C,34,0;SBNKNUM2,C,34,0;SBNKNUM3,C,34,0", ref h));
            Assert.Equal(0, db.CloseTable(h));
            Assert.Equal(0, db.CreateTable(hConn, "WVI_CUSTOMERS", "WVI_CUSTOMERS", 2, 1, 0, 0, 512, common + ";SKEY1LIB,C,40,0", ref h));
            Assert.Equal(0, db.CloseTable(h));

            var link = new CVILinkAccounting();
            Assert.True(link.Initialize(db));
            // The second argument selects which third parties fill the table: true for suppliers,
            // false for customers.
            Assert.True(link.CreateTable("WVI_SUPPLIERS", true));
            Assert.True(link.CreateTable("WVI_CUSTOMERS", false));
            using (var c = new SqlConnection(fx.ConnectionString("VI_4711")))
            {
                c.Open();
                // Later index lookups follow this column order: 2 is SVATNUM, 3 and 4 are SBNKNUM1
                // and SBNKNUM2, and 6 is DATESTAMP.
                var s = Rows(c, "SELECT SGLNUMBER, SNAME, SVATNUM, SBNKNUM1, SBNKNUM2, SCOUNTRY, DATESTAMP FROM WVI_SUPPLIERS");
                // S4 is deleted, S5 has neither VAT number nor a usable account.
                Assert.Equal(new[] { "S1", "S2", "S3" }, new SortedSet<string>(s.Keys));
                // The VAT number "0123.456.789" loses its dots and is prefixed with the country
                // code BE.
                Assert.Equal("BE0123456789", s["S1"][2]);
                Assert.Equal("BE539007547034", s["S1"][3]);     // the Belgian IBAN, as its old account number
                Assert.Equal("LU12345678", s["S2"][2]);
                Assert.Equal("", s["S2"][3]);
                Assert.Equal("LU280019400644750000", s["S2"][4]);
                Assert.Equal("", s["S3"][2]);
                Assert.Equal("BE539007547034", s["S3"][3]);
                // The datestamp is expected to be the day the link filled the table.
                Assert.Equal(DateTime.Today, Convert.ToDateTime(s["S1"][6]));
                var k = Rows(c, "SELECT SGLNUMBER, SVATNUM FROM WVI_CUSTOMERS");
                // C2 has no VAT number, so it is left out.
                Assert.Equal(new[] { "C1", "C3", "C4" }, new SortedSet<string>(k.Keys));
                Assert.Equal("BE0987654321", k["C1"][1]);
                // Greece's country code GR becomes the VAT prefix EL.
                Assert.Equal("EL094019245", k["C3"][1]);
                Assert.Equal("LU15023456", k["C4"][1]);   // already after its country code: not prefixed again
            }

            // A new supplier is added; a known one is updated and keeps the account the call leaves blank.
            Assert.True(link.UpdateReference(new CVIAccountingRefInfos { Reference = "S9", Name = "Nine", Country = "BE", BankAccount1 = "BE68 5390 0754 7034" }, VIConstants.ThirdInfo.NONE));
            Assert.True(link.UpdateReference(new CVIAccountingRefInfos { Reference = "S1", Name = "One renamed", Country = "BE", VATNumber = "0123456789" }, VIConstants.ThirdInfo.NONE));
            // A new customer with nothing to match on is not written.
            Assert.True(link.UpdateReference(new CVIAccountingRefInfos { Reference = "C9", Name = "Nobody", Type = 1 }, VIConstants.ThirdInfo.NONE));
            // The connection is closed before reading, so the link's writes are checked from a
            // separate connection.
            Assert.Equal(0, db.Disconnect(hConn));
            using (var c = new SqlConnection(fx.ConnectionString("VI_4711")))
            {
                c.Open();
                var s = Rows(c, "SELECT SGLNUMBER, SNAME, SVATNUM, SBNKNUM1 FROM WVI_SUPPLIERS");
                // The three original suppliers plus the new S9.
                Assert.Equal(4, s.Count);
                // S9 is matched on its bank account alone, with its VAT number left empty.
                Assert.Equal(new[] { "S9", "Nine", "", "BE539007547034" }, s["S9"]);
                Assert.Equal(new[] { "S1", "One renamed", "BE0123456789", "BE539007547034" }, s["S1"]);
                // The count is still three because C9 was not inserted.
                Assert.Equal(3, (int)new SqlCommand("SELECT COUNT(*) FROM WVI_CUSTOMERS", c).ExecuteScalar());
            }
        }
    }
}
