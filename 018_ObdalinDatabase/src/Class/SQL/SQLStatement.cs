/*
 * Holds one SQL request and its typed parameters, and builds the final command text by putting
 * each parameter's literal where its placeholder stands. Setting sqlRequest keeps the raw text in
 * adsRequest, moves a "{static}" marker into isStaticCursor, and drops a trailing semicolon from
 * each UNION part. AddParam appends parameters in call order. GetCommand first turns every
 * placeholder into a numbered marker, then swaps all markers for the formatted values, so text
 * inside an inserted value is never read as another placeholder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Obdalin.Database.Class.SQL
{
    [ComVisible(false)]
    public class SQLStatement : IHandle
    {
        private string mySQLRequest;
        public int handle { get; set; }
        public string adsRequest { get; private set; }
        public string sqlRequest
        {
            get { return mySQLRequest; }
            set
            {
                // adsRequest keeps the text exactly as given, with any "{static}" marker still in
                // it.
                adsRequest = value;

                string pattern = "{static}";
                // Only the first occurrence is removed, and the match ignores case. For example,
                // "SELECT * FROM t {Static}" sets isStaticCursor and leaves "SELECT * FROM t ".
                int pos = value.IndexOf(pattern, StringComparison.InvariantCultureIgnoreCase);

                if (pos > -1)
                {
                    isStaticCursor = true;
                    value = value.Substring(0, pos) + value.Substring((pos + pattern.Length));
                    mySQLRequest = GetConvertSqlRequest(value);
                }
                else
                {
                    isStaticCursor = false;
                    mySQLRequest = GetConvertSqlRequest(value);
                }
            }
        }
        public bool isStaticCursor;
        private List<SQLParam> _params;
        public bool readOnly;
        public SQLClass connection { get; private set; }
        public AdsTableTypeOptions typeTable;
        public AdsTableLockTypeOptions lockType;
        public AdsTableCheckRightsOptions checkRights;
        public int charType;

        /// <summary>
        /// Defaults are an ADT table, proprietary locking, rights checking and character type 0.
        /// The parameter list starts empty.
        /// </summary>
        public SQLStatement(SQLClass sqlConnection)
        {
            _params = new List<SQLParam>();
            connection = sqlConnection;
            readOnly = false;
            typeTable = AdsTableTypeOptions.ADS_ADT;
            lockType = AdsTableLockTypeOptions.ADS_PROPRIETARY_LOCKING;
            checkRights = AdsTableCheckRightsOptions.ADS_CHECKRIGHTS;
            charType = 0;
        }

        /// <summary>
        /// Splits the request with SQLTools.SplitIngnoreCase on " UNION " and cleans each part.
        /// Parts are joined again with " UNION ". AppendLine adds a line break after every part, so
        /// the result always ends with a newline.
        /// </summary>
        private string GetConvertSqlRequest(string request)
        {
            System.Text.StringBuilder myString = new System.Text.StringBuilder();
            foreach (string aRequest in SQLTools.SplitIngnoreCase(request, " UNION "))
            {
                if (myString.Length > 0)
                    myString.Append(" UNION ");

                myString.AppendLine(CheckTableName(aRequest));
            }

            return myString.ToString();
        }

        private string CheckTableName(string query)
        {
            // Only a single ';' that is the very last character is removed, so "x; " keeps it.
            // Last() throws on an empty part.
            if (query.Last() == ';')
                query = query.Remove(query.Length - 1);
            return query;
        }

        public SQLParam[] Params()
        {
            // Returns a new array, so changing it does not change the stored parameters.
            return _params.ToArray();
        }

        public string GetCommand()
        {
            string cmd = sqlRequest;
            List<string> values = new List<string>();

            // Parameters bind in the order they were added. If two share an element, the first one
            // takes every occurrence. An element that is a prefix of another, such as ":p1" before
            // ":p10", also matches inside the longer one.
            foreach (SQLParam param in _params)
            {
                switch (param.type)
                {
                    case ParamType.STRING:
                        // Single quotes are doubled and the value is wrapped in quotes, so O'Brien
                        // becomes 'O''Brien'. A null value becomes ''.
                        cmd = BindParam(cmd, param.element, "'" + param.value?.Replace("'", "''") + "'", values);
                        break;
                    case ParamType.DOUBLE:
                    case ParamType.LONG:
                    case ParamType.SHORT:
                        // An empty or null value is allowed and binds as empty text.
                        if (!string.IsNullOrEmpty(param.value) && !IsNumericLiteral(param.value))
                            throw new Exception("Statement parameter value is not numeric");
                        cmd = BindParam(cmd, param.element, param.value, values);
                        break;
                    case ParamType.LOGICAL:
                        string value = param.value;
                        // "true" or "false" in any case becomes 1 or 0. Any other value must parse
                        // as a number, so "2" passes unchanged.
                        if (value.ToUpper() == "FALSE")
                            value = "0";
                        else if (value.ToUpper() == "TRUE")
                            value = "1";

                        if (!string.IsNullOrEmpty(value) && !IsNumericLiteral(value))
                            throw new Exception("Statement parameter value is not logical");
                        cmd = BindParam(cmd, param.element, value, values);
                        break;
                    default:
                        throw new Exception("Statement type is not defined");
                }
            }

            // Each marker "\0n\0" is replaced with values[n], the value stored at position n.
            return Regex.Replace(cmd, "\0([0-9]+)\0", m => values[int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)]);
        }

        private static string BindParam(string cmd, string element, string value, List<string> values)
        {
            values.Add(value ?? string.Empty);
            // The index is the position just added, so the third bound parameter becomes "\02\0".
            return cmd.Replace(element, "\0" + (values.Count - 1).ToString(CultureInfo.InvariantCulture) + "\0");
        }

        private static bool IsNumericLiteral(string value)
        {
            // Uses the invariant culture, so "1.5" and "-1e3" pass but "1,5" fails. NaN and
            // infinity parse but are rejected.
            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double number)
                && !double.IsNaN(number) && !double.IsInfinity(number);
        }

        public void AddParam(ParamType type, string element, string value)
        {
            SQLParam myParam = new SQLParam();
            myParam.type = type;
            myParam.element = element;
            myParam.value = value;

            _params.Add(myParam);
        }

        public void ClearParam()
        {
            _params.Clear();
        }
    }
}
