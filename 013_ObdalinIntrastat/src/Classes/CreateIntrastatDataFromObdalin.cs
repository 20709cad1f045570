/*
 * Builds the Intrastat output table from the accounting data for the selected fiscal period. The
 * constructor splits the period bounds. Generate opens the source tables and indexes, recreates
 * the output table, and walks the journals whose type fits the chosen regime and flow count. For
 * each such journal, CheckACT scopes the accounting lines to that journal and period. For each
 * line whose VAT code has the ISTAT flag, AddDoc writes records taken from the document header and
 * detail tables when they match, and otherwise writes one record from the accounting line.
 * dbkType, docFound and lastDocNumber carry state from one step to the next.
 */
using System;
using System.Collections.Generic;
using Obdalin.Intrastat.Enumerators;
using Obdalin.Database;
using System.Data;

namespace Obdalin.Intrastat.Classes
{
    internal class CreateIntrastatDataFromObdalin
    {
        IntrastatData intrastatData;
        ObdalinData wbData;
        WbDatabase db;
        SharedProperties properties;
        /// <summary>
        /// True only when both the DOCHEAD and DOCDET tables exist in the company's INTRASTAT
        /// folder; AddDoc tries a document lookup only in that case.
        /// </summary>
        bool haveDoc;

        #region TABLE HANDLER
        /// <summary>
        /// Filled by OpenTablesAndIndexes; CloseTables closes each handle that is greater than
        /// zero, so a handle left at 0 is skipped.
        /// </summary>
        int hdlAct;
        int hdlCsf;
        int hdlCodeVat;
        int hdlDbk;
        int hdlDochead;
        int hdlDocdet;
        #endregion

        #region INDEX
        /// <summary>
        /// The YEARDBKNUM handles are set to -1 when the table has no string BOOKYEAR field.
        /// </summary>
        int idxDocheadDbkNum;
        int idxDocdetDbkNum;
        int idxDocheadYearDbkNum;
        int idxDocdetYearDbkNum;
        int idxCsfNumber;
        int idxCodeVatCode;
        int idxActJnl;
        #endregion

        /// <summary>
        /// Becomes true once detail lines of the current document have been inserted, so later
        /// accounting lines of that document add nothing. CheckACT clears it when the document
        /// number changes.
        /// </summary>
        bool docFound;
        /// <summary>
        /// True only when both document tables have the YEARDBKNUM index; AddDoc seeks in those
        /// tables only in that case.
        /// </summary>
        bool docHaveBookyear;
        string bookyearKey;

        /// <summary>
        /// Read through intrastatData on each use, so it gives the handle of the table that
        /// Generate creates.
        /// </summary>
        private int hdlData { get { return intrastatData.hdlFile; } }

        public string fiscalBookyearFrom { get; private set; }
        public string fiscalBookyearTo { get; private set; }
        public string fiscalYearFrom { get; private set; }
        public string fiscalYearTo { get; private set; }
        public string fiscalMonthFrom { get; private set; }
        public string fiscalMonthTo { get; private set; }
        string fiscalPeriodFrom;
        string fiscalPeriodTo;
        /// <summary>
        /// The book-year character followed by the month, the form that comes after the journal id
        /// in the scope keys of the act JNL index.
        /// </summary>
        string fiscalPeriodFromACT;
        string fiscalPeriodToACT;
        /// <summary>
        /// Document number of the previous accounting line whose VAT code was found; null before
        /// the first such line.
        /// </summary>
        string lastDocNumber;
        /// <summary>
        /// Type of the journal that Generate is scanning; read by CheckDbkTypeToAdd and
        /// InsertDataFromAccounting.
        /// </summary>
        string dbkType;

        /// <summary>
        /// Clears the target DataTable and splits both period bounds. A four-character period holds
        /// a two-digit year and then the month: "0503" gives year "05", month "03" and book-year
        /// character "5" (index 5-1=4 of the lookup string), and year 10 gives "A". A year of 00 or
        /// above 35 makes Substring throw, and non-digits make int.Parse throw. Any other length
        /// starts with the book-year character: "A03" gives "A", year " A" and month "03".
        /// </summary>
        internal CreateIntrastatDataFromObdalin(IntrastatData intrastatDataToFill)
        {
            intrastatData = intrastatDataToFill;
            properties = intrastatData.properties;
            wbData = properties.obdalinData;
            db = properties.database;
            intrastatData.dataTable.Rows.Clear();
            intrastatData.dataTable.Columns.Clear();

            fiscalPeriodFrom = properties.FiscalPeriodFrom;
            if (fiscalPeriodFrom.Length == 4)
            {
                fiscalBookyearFrom = "123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ".Substring(int.Parse(fiscalPeriodFrom.Substring(0, 2)) - 1, 1);
                fiscalYearFrom = fiscalPeriodFrom.Substring(0, 2);
                fiscalMonthFrom = fiscalPeriodFrom.Substring(2);
            }
            else
            {
                fiscalBookyearFrom = fiscalPeriodFrom.Substring(0, 1);
                // The leading space pads the year to two characters, the same width as in the
                // four-character form, because AddDoc uses it as the key prefix for the document
                // tables.
                fiscalYearFrom = " " + fiscalPeriodFrom.Substring(0, 1);
                fiscalMonthFrom = fiscalPeriodFrom.Substring(1);
            }
            fiscalPeriodFromACT = fiscalBookyearFrom + fiscalMonthFrom;

            fiscalPeriodTo = properties.FiscalPeriodTo;
            if (fiscalPeriodTo.Length == 4)
            {
                fiscalBookyearTo = "123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ".Substring(int.Parse(fiscalPeriodTo.Substring(0, 2)) - 1, 1);
                fiscalYearTo = fiscalPeriodTo.Substring(0, 2);
                fiscalMonthTo = fiscalPeriodTo.Substring(2);
            }
            else
            {
                fiscalBookyearTo = fiscalPeriodTo.Substring(0, 1);
                fiscalYearTo = " " + fiscalPeriodTo.Substring(0, 1);
                fiscalMonthTo = fiscalPeriodTo.Substring(1);
            }
            fiscalPeriodToACT = fiscalBookyearTo + fiscalMonthTo;

            bookyearKey = fiscalBookyearFrom;
        }

        /// <summary>
        /// Returns false only when the base tables can't be opened. Otherwise it drops any existing
        /// output table, creates a new one and scans the dbk records from the handle's current
        /// position up to EOF. It closes the tables before returning true.
        /// </summary>
        internal bool Generate()
        {
            bool dbkOk = false;
            string fileToCreate = intrastatData.GetIntrastatPathFile(true);

            intrastatData.dataTable.Rows.Clear();
            intrastatData.dataTable.Columns.Clear();

            if (!OpenTablesAndIndexes()) return false;

            if (db.TableExists(fileToCreate))
            {
                // The output table is closed before DropTable removes it.
                if (intrastatData.hdlFile > 0) db.CloseTable(intrastatData.hdlFile);
                db.DropTable(fileToCreate);
            }
            intrastatData.CreateIntrastatTable(fileToCreate, true);

            while (!db.IsTableEOF(hdlDbk))
            {
                string libdbk = string.Empty;
                dbkType = db.GetStringValue(hdlDbk, "dbkType", 500);

                // With one flow, arrival takes journal types 0 and 1 and expedition takes 2 and 3.
                // Otherwise arrival takes 0 and 3 and expedition takes 2 and 1. Any other regime
                // takes none.
                if (properties.flowCount == 1)
                    dbkOk = ((properties.regimeSelected == ComboItemEnum.RegimeEnum.ARRIVAL && (dbkType == "0" || dbkType == "1")) ||
                            (properties.regimeSelected == ComboItemEnum.RegimeEnum.EXPEDITION && (dbkType == "2" || dbkType == "3")));
                else
                    dbkOk = ((properties.regimeSelected == ComboItemEnum.RegimeEnum.ARRIVAL && (dbkType == "0" || dbkType == "3")) ||
                            (properties.regimeSelected == ComboItemEnum.RegimeEnum.EXPEDITION && (dbkType == "2" || dbkType == "1")));

                if (dbkOk)
                {
                    // CheckACT reads dbkid from the current dbk record and uses the dbkType that
                    // was just set.
                    CheckACT();
                }
                db.Skip(hdlDbk, 1);
            }
            
            CloseTables();

            return true;
        }

        /// <summary>
        /// Returns the handle of the index tag with this name if the table already has it.
        /// Otherwise it creates the tag in idxFile with indexExpr. idxResult is passed by ref so
        /// that CreateIndex can replace the -1.
        /// </summary>
        internal int OpenOrCreateIndex(int tableHdl, string idxFile, string indexName, string indexExpr)
        {
            int idxResult = db.GetIndexHandle(tableHdl, indexName);
            if (idxResult == -1)
            {
                db.wbDatabaseFolder.CreateIndex(tableHdl, idxFile, indexName, indexExpr, string.Empty, string.Empty, 0, ref idxResult);
            }
            return idxResult;
        }

        bool OpenTablesAndIndexes()
        {
            // The && chain stops at the first table that fails to open, so the handles after it
            // keep their earlier value.
            if (!(wbData.OpenTable("act", out hdlAct) && wbData.OpenTable("csf", out hdlCsf) && wbData.OpenTable("codevat", out hdlCodeVat)) ||
                !wbData.OpenDbkTable(wbData.GetBookYearFromArgs(), "dbk", out hdlDbk))
            {
                return false;
            }

            // These index tags are only looked up by name and are never created here.
            idxCsfNumber = db.GetIndexHandle(hdlCsf, "NUMBER");
            idxCodeVatCode = db.GetIndexHandle(hdlCodeVat, "CODE");
            idxActJnl = db.GetIndexHandle(hdlAct, "JNL");

            // The document tables and their index file live in the INTRASTAT subfolder and are
            // named after the company code.
            string docHeadTable = System.IO.Path.Combine(properties.CompagnyPath, "INTRASTAT", properties.CompagnyCode + "_DOCHEAD.dbf");
            string docDetTable = System.IO.Path.Combine(properties.CompagnyPath, "INTRASTAT", properties.CompagnyCode + "_DOCDET.dbf");
            string docHeadIdxFile = System.IO.Path.Combine(properties.CompagnyPath, "INTRASTAT", properties.CompagnyCode + "_DOCHEAD.cdx");
            string docDetIdxFile = System.IO.Path.Combine(properties.CompagnyPath, "INTRASTAT", properties.CompagnyCode + "_DOCDET.cdx");
            haveDoc = db.TableExists(docHeadTable) && db.TableExists(docDetTable);
            if (haveDoc)
            {

                // create index on docdetailheader
                if (wbData.OpenTable(docHeadTable, "dochead", out hdlDochead))
                {
                    idxDocheadDbkNum = OpenOrCreateIndex(hdlDochead, docHeadIdxFile, "DBKNUM", "dbkcode+docnumber");
                    idxDocheadYearDbkNum = -1;
                    // The year-keyed tag is built only when BOOKYEAR is a string field, since its
                    // expression joins bookyear with the other string keys.
                    if (db.GetFieldType(hdlDochead, "BOOKYEAR") == AdsFieldType.STRING)
                    {
                        idxDocheadYearDbkNum = OpenOrCreateIndex(hdlDochead, docHeadIdxFile, "YEARDBKNUM", "bookyear+dbkcode+docnumber");
                    }
                }

                // create index on docdetaillines
                if (wbData.OpenTable(docDetTable, "docdet", out hdlDocdet))
                {
                    idxDocdetDbkNum = OpenOrCreateIndex(hdlDocdet, docDetIdxFile, "DBKNUM", "dbkcode+docnumber");
                    idxDocdetYearDbkNum = -1;
                    if (db.GetFieldType(hdlDocdet, "BOOKYEAR") == AdsFieldType.STRING)
                    {
                        idxDocdetYearDbkNum = OpenOrCreateIndex(hdlDocdet, docDetIdxFile, "YEARDBKNUM", "bookyear+dbkcode+docnumber");
                    }
                }

                // Without both year-keyed indexes, filter stays false in AddDoc and every line
                // falls back to accounting data.
                docHaveBookyear = (idxDocheadYearDbkNum > -1 && idxDocdetYearDbkNum > -1);
            }

            return true;
        }
        #region FUNCTIONS FOR GENERATE FILE

        void CloseTables()
        {
            if (hdlAct > 0) db.CloseTable(hdlAct);
            if (hdlCsf > 0) db.CloseTable(hdlCsf);
            if (hdlCodeVat > 0) db.CloseTable(hdlCodeVat);
            if (hdlDbk > 0) db.CloseTable(hdlDbk);
            if (hdlDochead > 0) db.CloseTable(hdlDochead);
            if (hdlDocdet > 0) db.CloseTable(hdlDocdet);
        }

        /// <summary>
        /// Scopes the JNL index to the journal id followed by the period range. For example,
        /// periods "0503" to "0512" give scope keys dbkid+"503" to dbkid+"512". It then walks every
        /// act line inside that scope.
        /// </summary>
        void CheckACT()
        {
            string scopeFrom = db.GetStringValue(hdlDbk, "dbkid", 500) + fiscalPeriodFromACT;
            string scopeTo = db.GetStringValue(hdlDbk, "dbkid", 500) + fiscalPeriodToACT;
            if (db.SetScope(idxActJnl, scopeFrom, scopeTo))
            {
                db.GotoTop(idxActJnl);
                while (!db.IsTableEOF(hdlAct))
                {
                    // Lines with an empty VAT code are skipped entirely.
                    string vatcode = db.GetStringValue(hdlAct, "vatcode", 500).Trim();

                    if (!string.IsNullOrEmpty(vatcode))
                    {
                        bool vatFound = db.Seek(idxCodeVatCode, vatcode);
                        string docnumber = db.GetStringValue(hdlAct, "docnumber", 500);
                        // The document counts as changed only when the line's VAT code was found;
                        // docFound is then cleared so that the new document can be added.
                        if (lastDocNumber != docnumber && vatFound)
                        {
                            docFound = false;
                            lastDocNumber = docnumber;
                        }

                        // Once AddDoc has inserted detail lines, later lines of the same document
                        // are skipped. When lines are inserted from accounting, docFound stays
                        // false, so each ISTAT line adds its own record.
                        if (db.GetBoolValue(hdlCodeVat, "ISTAT") && !docFound)
                        {
                            AddDoc();
                        }
                    }

                    db.Skip(idxActJnl, 1);
                }
            }

        }

        string GetDbkCodeDocNumber(int hdlTable)
        {
            return db.GetStringValue(hdlTable, "dbkcode", 500) + db.GetStringValue(hdlTable, "docnumber", 500);
        }

        /// <summary>
        /// Right-aligns the trimmed document number in eight characters after the journal code:
        /// code "VEN" and number "123" give "VEN" followed by five spaces and "123". A number
        /// longer than eight characters makes the count negative, and the string constructor
        /// throws.
        /// </summary>
        string GetDbkCodeDocNumberForDocTables(int hdlTable)
        {
            string docNumber = db.GetStringValue(hdlTable, "docnumber", 500).Trim();
            return db.GetStringValue(hdlTable, "dbkcode", 500) + new string(' ', 8 - docNumber.Length) + docNumber;
        }

        /// <summary>
        /// Inserts one record for each detail line of the matching document that has a non-empty
        /// statid. If no document matches, or none of its lines has a statid, it inserts one record
        /// from the accounting line instead.
        /// </summary>
        void AddDoc()
        {
            bool filter = false;

            if (haveDoc)
            {
                string seekTextEnder = GetDbkCodeDocNumber(hdlAct);
                string seekTextDoc = GetDbkCodeDocNumberForDocTables(hdlAct);

                db.GotoTop(hdlDochead);
                db.GotoTop(hdlDocdet);

                if (docHaveBookyear)
                {
                    // The key is the year, then the padded journal and document number, matching
                    // the expression bookyear+dbkcode+docnumber. The year used is fiscalYearFrom.
                    filter = db.Seek(idxDocheadYearDbkNum, fiscalYearFrom + seekTextDoc);
                    if (filter)
                    {
                        // Limits the detail lines to this exact key, so the loop below walks only
                        // this document's lines.
                        db.SetScope(idxDocdetYearDbkNum, fiscalYearFrom + seekTextDoc, fiscalYearFrom + seekTextDoc);
                        db.GotoTop(idxDocdetYearDbkNum);
                    }
                }

                if (filter)
                {
                    // filter becomes true again only when a line is inserted, so a document
                    // without statid lines falls back to accounting.
                    filter = false;
                    while (!db.IsTableEOF(hdlDocdet))
                    {
                        if (!string.IsNullOrEmpty(db.GetStringValue(hdlDocdet, "statid", 500)))
                        {
                            filter = true;
                            docFound = true;
                            // The dochead record stays where the Seek above put it, so every
                            // detail record is paired with that header.
                            InsertDataFromDoc();
                        }
                        db.Skip(idxDocdetYearDbkNum, 1);
                    }
                }
            }

            if (!filter)
            {
                InsertDataFromAccounting();
            }
        }

        /// <summary>
        /// Same rule without weight and quantity; the zeroed values it passes in are discarded.
        /// </summary>
        void CheckDbkTypeToAdd(ref string transac, ref string statid)
        {
            double weight = 0;
            double qty = 0;
            CheckDbkTypeToAdd(ref transac, ref statid, ref weight, ref qty);
        }

        /// <summary>
        /// Changes the values only for journal types 1 and 3. With one flow it sets the fixed
        /// statid and zero weight and quantity. Otherwise the transaction becomes "21" when
        /// IsLegislationLux is true or IsIntrastatAfterOrEquals2022 holds for CivilPeriodTo, and
        /// "2" in any other case.
        /// </summary>
        void CheckDbkTypeToAdd(ref string transac, ref string statid, ref double weight, ref double qty)
        {
            if (dbkType == "1" || dbkType == "3")
            {
                if (properties.flowCount == 1)
                {
                    statid = "99600000";
                    weight = 0;
                    qty = 0;
                }
                else
                {
                    if (properties.IsLegislationLux())
                        transac = "21";
                    else if (properties.IsIntrastatAfterOrEquals2022(properties.CivilPeriodTo))
                        transac = "21";
                    else
                        transac = "2";
                }
            }                
        }

        void InsertDataFromAccounting()
        {
            // The relation key in CSF is "2" plus ACCOUNTRP for journal types 0 and 1, and "1"
            // plus ACCOUNTRP otherwise. For example, type 0 and account "C100" seek "2C100".
            string accountRP = (dbkType == "0" || dbkType == "1" ? "2" : "1");
            accountRP += db.GetStringValue(hdlAct, "ACCOUNTRP", 500);

            // Get country (we look for this info in file CSF (Obdalin File : Relatins)
            bool csfFound = db.Seek(idxCsfNumber, accountRP);

            var data = new List<(string, object)>();

            // A blank record is appended first; InsertDataFromList then writes into it.
            db.AppendRecord(hdlData);
            data.Add(("JNL", db.GetStringValue(hdlAct, "DBKCODE", 500)));
            data.Add(("NUMBER", db.GetStringValue(hdlAct, "DOCNUMBER", 500)));
            string country = db.GetStringValue(hdlCsf, "COUNTRY", 500).Trim();
            // A country that isn't in dtCountry is written as empty.
            if (properties.dtCountry.Rows.Find(country) == null) // invalid country, so return nothing
                country = string.Empty;
            data.Add(("COUNTRY", country)); // take country from CSF if it exists
            data.Add(("CUSTID", db.GetStringValue(hdlAct, "ACCOUNTRP", 500)));
            // The user's defaults: transport and region index Rows, while delivery term indexes
            // DefaultView, whose order follows any sort set on that view.
            data.Add(("EXPEDIT", properties.dtFret.Rows[properties.fret]["id"].ToString()));
            data.Add(("LIB", db.GetStringValue(hdlAct, "COMMENT", 500)));
            data.Add(("DLVTERM", properties.dtDeliveryTerm.DefaultView[properties.dlvTerm]["id"].ToString()));
            if (properties.Legislation.Equals("BE", StringComparison.InvariantCultureIgnoreCase))
                data.Add(("REGIO", properties.dtRegion.Rows[properties.region]["id"].ToString()));

            // The amount written is the VAT base of the accounting line.
            data.Add(("AMOUNT", db.GetDoubleValue(hdlAct, "VATBASE")));
            string transaction = properties.dtTransactionType.Rows[properties.transactionType]["id"].ToString();
            string statid = string.Empty;
            CheckDbkTypeToAdd(ref transaction, ref statid);
            data.Add(("TRANSACT", transaction));
            // STATID is written only when CheckDbkTypeToAdd has set it.
            if (!string.IsNullOrEmpty(statid))
                data.Add(("STATID", statid));

            InsertDataFromList(data);
        }

        /// <summary>
        /// Builds one record from the current header and detail pair, with customer and comment
        /// from the current act line. Expedition, delivery term, region and transaction take the
        /// user's defaults when the header field is blank.
        /// </summary>
        void InsertDataFromDoc()
        {
            var data = new List<(string, object)>();

            db.AppendRecord(hdlData);
            data.Add(("JNL", db.GetStringValue(hdlDocdet, "DBKCODE", 500)));
            // Here the number is trimmed; the accounting path writes it untrimmed.
            data.Add(("NUMBER", db.GetStringValue(hdlDochead, "DOCNUMBER", 500).Trim()));
            object str;
            string country = db.GetStringValue(hdlDochead, "COUNTRY", 500).Trim();
            if (properties.dtCountry.Rows.Find(country) == null) // invalid country, so return nothing
                country = string.Empty;
            data.Add(("COUNTRY", country));
            data.Add(("CUSTID", db.GetStringValue(hdlAct, "ACCOUNTRP", 500)));
            data.Add(("LIB", db.GetStringValue(hdlAct, "COMMENT", 500)));
            str = db.GetStringValue(hdlDochead, "EXPEDIT", 500);
            if (string.IsNullOrWhiteSpace((string)str))
                str = properties.dtFret.DefaultView[properties.fret]["id"].ToString();
            data.Add(("EXPEDIT", str));
            str = db.GetStringValue(hdlDochead, "DLVTERM", 500);
            if (string.IsNullOrWhiteSpace((string)str))
                str = properties.dtDeliveryTerm.DefaultView[properties.dlvTerm]["id"].ToString();
            data.Add(("DLVTERM", str));
            if (properties.Legislation.Equals("BE", StringComparison.InvariantCultureIgnoreCase))
            {
                str = db.GetStringValue(hdlDochead, "REGIO", 500);
                if (string.IsNullOrWhiteSpace((string)str))
                    str = properties.dtRegion.DefaultView[properties.region]["id"].ToString();
                data.Add(("REGIO", str));
            }

            // ORIGIN and VATNUMBER are written only when the source table has them as string
            // fields.
            if (db.GetFieldType(hdlDocdet, "ORIGIN") == AdsFieldType.STRING)
                data.Add(("ORIGIN", db.GetStringValue(hdlDocdet, "ORIGIN", 500)));

            if (db.GetFieldType(hdlDochead, "VATNUMBER") == AdsFieldType.STRING)
                data.Add(("VATNUMBER", db.GetStringValue(hdlDochead, "VATNUMBER", 500)));

            // Data from doc's tables
            string transaction = db.GetStringValue(hdlDochead, "TRANSACT", 500);
            string statid = db.GetStringValue(hdlDocdet, "STATID", 500);
            double weight = db.GetDoubleValue(hdlDocdet, "WEIGHT");
            double qty = db.GetDoubleValue(hdlDocdet, "QTY");
            double amount = db.GetDoubleValue(hdlDocdet, "AMOUNT");
            string unit = string.Empty;

            if (string.IsNullOrWhiteSpace(transaction))
                transaction = properties.dtTransactionType.DefaultView[properties.transactionType]["id"].ToString();

            if (!string.IsNullOrWhiteSpace(statid))
            {
                // The unit comes from the Intrastat code table when statid is a known code;
                // otherwise it stays empty.
                DataRow drTIC = properties.dtIntrastatCodes.Rows.Find(statid);
                if (drTIC != null)
                {
                    unit = drTIC["unit"].ToString();
                }
            }

            // Runs after the unit lookup, so the fixed statid set for one flow doesn't change the
            // unit.
            CheckDbkTypeToAdd(ref transaction, ref statid, ref weight, ref qty);

            data.Add(("TRANSACT", transaction));
            data.Add(("STATID", statid));
            data.Add(("WEIGHT", weight));
            data.Add(("QTY", qty));
            data.Add(("AMOUNT", amount));
            data.Add(("UNIT", unit));

            InsertDataFromList(data);
        }

        /// <summary>
        /// Writes each field and value pair into the current output record, picking the setter by
        /// runtime type. Any value that is neither double nor bool is cast to string, and a null
        /// value throws at GetType.
        /// </summary>
        void InsertDataFromList(List<(string, object)> data)
        {
            foreach (var field in data)
            {
                if (field.Item2.GetType() == typeof(double))
                    db.SetDoubleValue(hdlData, field.Item1, (double)field.Item2);
                else if (field.Item2.GetType() == typeof(bool))
                    db.SetBoolValue(hdlData, field.Item1, (bool)field.Item2);
                else
                    db.SetStringValue(hdlData, field.Item1, (string)field.Item2);
            }
        }

        #endregion
    }
}
