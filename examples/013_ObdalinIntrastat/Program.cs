/*
 * Checks three counterparty VAT numbers against a VIES REST address, then builds a fresh company
 * folder of ADS tables and generates its Intrastat arrivals for March 2022. MakeCompany writes the
 * tables through its own connection and closes it before the library opens the folder. The
 * SharedProperties object is handed to WbDatabase, ObdalinData and IntrastatData, and each is
 * stored back on it, so it carries the connection and settings to the later classes. Teardown runs
 * in reverse order: the Intrastat table, then the folder's tables, then the database.
 */
using System;
using System.Data;
using System.IO;
using Obdalin.Database;
using Obdalin.Intrastat.Classes;
using Obdalin.Intrastat.Enumerators;

// The declaration form's part (its UI is not in the repository).
// Start the VIES stand-in first: mono stubs/Vies/bin/Debug/net48/ViesStandIn.exe --port 8731 --valid BE0123456749 --busy BE0123456749=2
internal static class Program
{
    private static void Main(string[] args)
    {
        // VAT numbers of the counterparties.
        var vat = new VatCheck { ViesUrl = args.Length > 0 ? args[0] : "http://127.0.0.1:8731/taxation_customs/vies/rest-api/ms/" };
        foreach (string number in new[] { "BE 0123.456.749", "LU12345678", "QV999999999999" })
            Console.WriteLine(number + ": " + (vat.IsCounterPartyUnknownForIntrastat(number) ? "unknown counterparty" : vat.VatIsValid(number) ? "valid" : "invalid"));

        // The March 2022 arrivals of a small company folder (book year 1 = 2022).
        string dir = Path.Combine(Path.GetTempPath(), "intrastat-example");
        // Removing the last run's folder makes every table start empty.
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
        // CreateDirectory also creates the company folder itself, along with its INTRASTAT
        // subfolder.
        Directory.CreateDirectory(Path.Combine(dir, "INTRASTAT"));
        MakeCompany(dir);

        // Both fiscal bounds are the same value, so a single period is covered; CompagnyCode "EX"
        // matches the EX_ prefix used by MakeCompany.
        var properties = new SharedProperties { CompagnyPath = dir, CompagnyCode = "EX", Legislation = "BE", CivilPeriodTo = "032022",
            FiscalPeriodFrom = "0103", FiscalPeriodTo = "0103", regimeSelected = ComboItemEnum.RegimeEnum.ARRIVAL, fret = 2 };
        properties.database = new WbDatabase(properties);
        // On failure, the ADS code is printed and Main returns before anything else is opened.
        if (!properties.database.InitConnection()) { Console.WriteLine("connection failed: " + properties.database.LastAdsCode); return; }
        properties.obdalinData = new ObdalinData(properties);
        var intrastat = new IntrastatData(properties);
        // The table is generated first and then loaded; the rows printed below come from the
        // loaded dataTable.
        Console.WriteLine("generated: " + intrastat.CreateIntrastatTableFromObdalin() + ", loaded: " + intrastat.LoadIntrastat() + " -> " + intrastat.GetIntrastatPathFile());
        foreach (DataRow row in intrastat.dataTable.Rows)
            Console.WriteLine($"  {row["JNL"]} {row["NUMBER"]} {row["COUNTRY"]} transact {row["TRANSACT"]} freight {row["EXPEDIT"]} terms {row["DLVTERM"]} region {row["REGIO"]} amount {row["AMOUNT"]}");
        intrastat.CloseIntrastatTable();
        properties.database.wbDatabaseFolder.CloseAllTables();
        properties.database.CloseDatabase();
    }

    /// <summary>The accounting tables the declaration reads: parameters, relations, VAT codes, journals, entries.</summary>
    private static void MakeCompany(string dir)
    {
        var ads = new BrideVio { TypeOfConnection = "ADS" };
        // conn, h and idx are filled by reference; Table and Row share h, so each Row appends to
        // the table created last.
        int conn = 0, h = 0, idx = 0;
        ads.Connect26(dir, 1, ref conn);
        void Table(string name, string fields, string tag, string expr)
        {
            ads.CreateTable(conn, Path.Combine(dir, "EX_" + name + ".DBF"), name, 4, 1, 0, 2, 0, fields, ref h);
            // A null tag creates no index, as for DBK_01.
            if (tag != null) ads.CreateIndex(h, "", tag, expr, "", "", 0, ref idx);
        }
        void Row(params string[] values)
        {
            ads.AppendRecord(h);
            // The values are read as name/value pairs; for example,
            // ("ID","BOOKYEARCOUNT","VALUE","1") sets ID and then VALUE.
            for (int i = 0; i < values.Length; i += 2)
                if (values[i] == "ISTAT") ads.SetLogical(h, "ISTAT", 1);
                else if (values[i] == "VATBASE") ads.SetDouble(h, "VATBASE", double.Parse(values[i + 1]));
                else ads.SetString(h, values[i], values[i + 1], values[i + 1].Length);
        }
        Table("PARAM", "ID,C,30;VALUE,C,100;VALUEEXT,C,100", "ID", "ID");
        Row("ID", "BOOKYEARCOUNT", "VALUE", "1");
        // The start and end dates of book year 1 are stored together in one value.
        Row("ID", "BOOKYEAR1.PERDATE", "VALUE", "0101202231122022");
        Table("CSF", "TYPE,C,1;NUMBER,C,10;COUNTRY,C,2", "NUMBER", "TYPE+NUMBER");
        // Only FRSUP gets a relation row; LUCUS, used by the sale entry below, has none.
        Row("TYPE", "2", "NUMBER", "FRSUP", "COUNTRY", "FR");
        Table("CODEVAT", "CODE,C,4;ISTAT,L,1", "CODE", "CODE");
        Row("CODE", "ICG", "ISTAT", "T");
        Table("DBK_01", "DBKID,C,4;DBKCODE,C,6;DBKTYPE,C,1", null, null);
        Row("DBKID", "0001", "DBKCODE", "ACH", "DBKTYPE", "0");
        Row("DBKID", "0002", "DBKCODE", "VEN", "DBKTYPE", "2");
        // Both entries use VAT code ICG, which the CODEVAT row marks with ISTAT; they differ in
        // journal, relation and base amount.
        Table("ACT", "DBKID,C,4;BOOKYEAR,C,1;PERIOD,C,2;DBKCODE,C,6;DOCNUMBER,C,8;ACCOUNTRP,C,10;COMMENT,C,40;VATCODE,C,4;VATBASE,N,15,2", "JNL", "DBKID+BOOKYEAR+PERIOD+DOCNUMBER");
        Row("DBKID", "0001", "BOOKYEAR", "1", "PERIOD", "03", "DBKCODE", "ACH", "DOCNUMBER", "101", "ACCOUNTRP", "FRSUP", "COMMENT", "Steel", "VATCODE", "ICG", "VATBASE", "1000");
        Row("DBKID", "0002", "BOOKYEAR", "1", "PERIOD", "03", "DBKCODE", "VEN", "DOCNUMBER", "301", "ACCOUNTRP", "LUCUS", "COMMENT", "Machines", "VATCODE", "ICG", "VATBASE", "2500");
        ads.CloseAllTables();
        // The tables are closed and the connection dropped here, before Main opens the folder
        // through WbDatabase.
        ads.Disconnect(conn);
    }
}
