/*
 * Loads one company's parameter table into a key/value cache and opens that company's DBF tables
 * by building file names from its path and code. The constructor fills the cache right away, so
 * GetParam normally answers from memory and only queries the parameter table, through the handle
 * kept in paramHdl, for keys that were not loaded. Book-year lookups build on GetParam: the date
 * ranges come from BOOKYEARn.PERDATE parameters, and the resulting year number becomes the
 * two-digit suffix of a DBK table name.
 */
using System;
using Obdalin.Database;
using System.IO;
using System.Collections.Generic;

namespace Obdalin.Intrastat.Classes
{
    internal class ObdalinData
    {
        public const string K_ACH = "0";
        public const string K_NCA = "1";
        public const string K_VEN = "2";
        public const string K_NCV = "3";


        private WbDatabase db;
        private SharedProperties properties;
        /// <summary>
        /// Handle of the open parameter table, set by LoadDicoParam and reused by GetParam for keys
        /// missing from the cache.
        /// </summary>
        internal int paramHdl;
        /// <summary>
        /// Cache of parameters parsed from the packed parameter records plus the six trimmed
        /// company fields.
        /// </summary>
        private Dictionary<string, string> dicoParam = new Dictionary<string, string>();

        internal ObdalinData(SharedProperties properties)
        {
            this.properties = properties;
            db = properties.database;
            LoadDicoParam();
        }

        internal string GetParam(string key)
        {
            if (dicoParam.ContainsKey(key))
                return dicoParam[key];
            // Keys not in the cache are looked up on the ID index of the parameter table on every
            // call and are not added to the cache.
            return this.ParamGetValueFromDB(paramHdl, "ID", key);
        }

        private string ParamGetValueFromDB(int paramHdl, string idxName, string paramName)
        {
            if (db.Seek(paramHdl, idxName, paramName, Database.AdsSeekDataTypeOptions.ADS_STRINGKEY, AdsSeekTypeOptions.ADS_SOFTSEEK))
            {
                // A parameter value is its VALUE field followed by its VALUEEXT field, each read
                // up to 1000 characters, so long values can span both fields.
                return db.GetStringValue(paramHdl, "VALUE", 1000) + db.GetStringValue(paramHdl, "VALUEEXT", 1000);

            }
            return string.Empty;
        }

        internal void LoadDicoParam()
        {
            // Reloading starts from an empty cache so that Add below does not meet keys from an
            // earlier load; if the table fails to open, the cache stays empty.
            dicoParam.Clear();
            if (!db.OpenTable(System.IO.Path.Combine(properties.CompagnyPath, properties.CompagnyCode + "_PARAM.DBF"), "PARAM", out paramHdl))
                return;
            try
            {
                // VATPARAM holds comma-separated key=value pairs, for example "A=1,B=2" gives A→1
                // and B→2; empty items are dropped.
                string[] keys = this.ParamGetValueFromDB(paramHdl, "ID", "VATPARAM").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var inKeyValue in keys)
                {
                    string[] keyValue = inKeyValue.Split('=');
                    // Items without exactly one '=' are skipped; a key repeated across these
                    // records makes Add throw.
                    if (keyValue.Length == 2)
                        dicoParam.Add(keyValue[0], keyValue[1]);
                }
                // The two admin records are joined with a comma and parsed as one list, so a pair
                // cannot straddle the two records.
                keys = (this.ParamGetValueFromDB(paramHdl, "ID", "ADMINPARAM1") + "," + this.ParamGetValueFromDB(paramHdl, "ID", "ADMINPARAM2")).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var inKeyValue in keys)
                {
                    string[] keyValue = inKeyValue.Split('=');
                    if (keyValue.Length == 2)
                        dicoParam.Add(keyValue[0], keyValue[1]);
                }

                string[] keysTrim = new string[] { "SOCNAME", "SOCADR1", "SOCADR2", "SOCZIP", "SOCCITY", "SOCVATNO" };
                foreach (var key in keysTrim)
                {
                    // These company fields are stored with trailing spaces removed, while values
                    // fetched later through GetParam keep them.
                    dicoParam.Add(key, this.ParamGetValueFromDB(paramHdl, "ID", key).TrimEnd());
                }

            }
            finally
            {

            }

        }


        internal bool OpenTable(string table, out int hdl)
        {
            // For example, table "DBK" gives the file CompagnyCode_DBK.DBF in CompagnyPath, opened
            // under the alias "DBK".
            string tablePath = Path.Combine(properties.CompagnyPath, properties.CompagnyCode + "_" + table + ".DBF");
            return db.OpenTable(tablePath, table, out hdl);
        }

        internal bool OpenTable(string pathTableName, string alias, out int hdl)
        {
            return db.OpenTable(pathTableName, alias, out hdl);
        }

        /// <summary>
        /// Useful for Miscellaneous according to args or as input of dialog
        /// </summary>
        internal int GetBookYearFromArgs()
        {
            // CivilPeriodTo is read as MMyyyy, so "062024" becomes 1 June 2024, which is then
            // matched against the book-year ranges.
            int dyear = int.Parse(properties.CivilPeriodTo.Substring(2, 4));
            int dmonth = int.Parse(properties.CivilPeriodTo.Substring(0, 2));
            int dday = 1;
            return GetBookYear(new DateTime(dyear, dmonth, dday));
        }
        /// <summary>
        /// get book year from Date
        /// </summary>
        internal int GetBookYear(DateTime date)
        {
            int nbcnt;
            // Returns -1 when BOOKYEARCOUNT is missing, not a number or not positive, or when no
            // range contains the date.
            if (int.TryParse(GetParam("BOOKYEARCOUNT"), out nbcnt) && nbcnt > 0)

            {
                // Book years are tested from the highest number down, so if ranges overlap the
                // most recent matching number wins.
                for (int iLoop = nbcnt; iLoop > 0; iLoop--)
                {
                    // PERDATE holds the start date as ddMMyyyy in its first eight characters and
                    // the end date as ddMMyyyy in its last eight, for example "0101202431122024"
                    // spans 1 Jan 2024 to 31 Dec 2024.
                    string periode = GetParam("BOOKYEAR" + iLoop + ".PERDATE").Trim();
                    int debday = int.Parse(periode.Substring(0, 2));
                    int debmonth = int.Parse(periode.Substring(2, 2));
                    int debyear = int.Parse(periode.Substring(4, 4));


                    DateTime dateDeb = new DateTime(debyear, debmonth, debday);
                    int finday = int.Parse(periode.Substring(periode.Length - 8, 2));
                    int finmonth = int.Parse(periode.Substring(periode.Length - 6, 2));
                    int finyear = int.Parse(periode.Substring(periode.Length - 4, 4));
                    DateTime dateFin = new DateTime(finyear, finmonth, finday);
                    // Both bounds are inclusive, and the comparison includes time of day, so a
                    // date later on the end day falls outside the range.
                    if (date >= dateDeb && date <= dateFin)
                    {
                        return iLoop;
                    }
                }
            }
            return -1;
        }

        internal (string NbLet, string NbLett10) GetBookYearInfo(int bookYear)
        {
            string NbLet;
            string NbLett10;
            // Year 3 gives ("3", "03"); year 12 gives ("C", "12"), because from 10 upward the
            // short form is a letter starting at 'A'.
            if (bookYear < 10)
            {
                NbLet = bookYear.ToString();
                NbLett10 = "0" + bookYear.ToString();
            }
            else
            {
                NbLet = ((char)(65 + (bookYear - 10))).ToString();
                NbLett10 = bookYear.ToString();
            }
            return (NbLet, NbLett10);
        }

        internal bool OpenDbkTable(int bookYear, string alias, out int hdl)
        {
            (_, string NbLett10) = GetBookYearInfo(bookYear);
            // Example: book year 4 opens CompagnyCode_DBK_04.DBF under the given alias.
            string dbkPath = Path.Combine(properties.CompagnyPath, properties.CompagnyCode + "_DBK_" + NbLett10 + ".DBF");
            return db.OpenTable(dbkPath, alias, out hdl);
        }
    }
}
