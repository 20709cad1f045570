/*
 * Holds one SQL request with its parameters and cursor options for a SQLClass connection.
 * Assigning sqlRequest keeps the raw text in adsRequest, moves a {static} marker into
 * isStaticCursor, and normalises each UNION part by dropping a trailing semicolon. Parameters are
 * collected with AddParam and checked by GetCommand.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows.Forms;
using Obdalin;
using Obdalin.Database;
using System.Linq;
using System.Text;

namespace Obdalin.Database.Class.SQL
{
    public class SQLStatement : IHandle
    {
        private string mySQLRequest;
        /// <summary>
        /// Set by the sqlRequest setter when the text contains the {static} marker.
        /// </summary>
        public bool isStaticCursor=false;
        public int handle { get; set; }
        private List<SQLParam> _params = null;

        public bool readOnly = false;
        public AdsTableTypeOptions typeTable = AdsTableTypeOptions.ADS_ADT ;
        public AdsTableLockTypeOptions lockType = AdsTableLockTypeOptions.ADS_PROPRIETARY_LOCKING ;
        public AdsTableCheckRightsOptions checkRights = AdsTableCheckRightsOptions.ADS_CHECKRIGHTS ;
        public int charType = 0; // Select AdsGetCharType()
        
        public SQLClass connection { get; private set; }

        public SQLStatement(SQLClass sqlConnection)
        {
            _params = new List<SQLParam>();
            connection = sqlConnection;
            
        }

        /// <summary>
        /// The raw text as assigned, with marker and semicolons still in it.
        /// </summary>
        public string adsRequest { get; private set;}
        public string sqlRequest
        {
            get
            {
                return mySQLRequest;
            }
			// Removes only the first {static} marker, matched ignoring case: "SELECT * FROM t
			// {static};" sets isStaticCursor and leaves "SELECT * FROM t " plus a line break,
			// because GetConvertSqlRequest drops the semicolon.
			set
			{
                adsRequest = value;
                string sqlStaticString = "{static}";
                int startIndex= value.IndexOf(sqlStaticString, StringComparison.InvariantCultureIgnoreCase);
                if(startIndex>-1){
                    isStaticCursor = true;
                    value = value.Substring(0, startIndex) + value.Substring(startIndex + sqlStaticString.Length);
                    mySQLRequest = GetConvertSqlRequest(value);
                }
                else
                {
                    isStaticCursor = false;
                    mySQLRequest = GetConvertSqlRequest(value);
                }
			}
        }

        /// <summary>
        /// Splits the request on UNION and removes a trailing semicolon from each part.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        private string GetConvertSqlRequest(string request)
        {
            // Each part separated by " UNION ", as found by SQLTools.SplitIngnoreCase, loses one
            // trailing semicolon and is followed by a line break; the parts are then joined again
            // with " UNION ".
            string sql = request;
            StringBuilder newQuery = new StringBuilder();
            foreach(string rq in SQLTools.SplitIngnoreCase(sql, " UNION "))
            {
                if (newQuery.Length > 0)
                    newQuery.Append(" UNION ");
                newQuery.AppendLine(CheckTableName(rq));
            }
            return newQuery.ToString(); 
        }
        
        /// <summary>
        /// Drops one trailing ';' only; the query must not be empty, since Last() needs an element.
        /// </summary>
        private string CheckTableName(string query)
        {
            if (query.Last() == ';')
                query = query.Remove(query.Length - 1);

            return query;
        }
        /// <summary>
        /// Returns a new array, so adding or removing entries in it leaves the parameter list
        /// unchanged.
        /// </summary>
        public SQLParam[] Params()
        {
            return _params.ToArray();
        }
        /// <summary>
        /// Checks each parameter's type and throws for a type that has no case; the text returned
        /// is sqlRequest itself.
        /// </summary>
        public string GetCommand()
        {
            string sqlRq = sqlRequest;
            foreach(SQLParam param  in _params){
                switch (param.type)
                {
                    case ParamType.STRING:
                        break;
                    case ParamType.DOUBLE:
                    case ParamType.LONG:
                    case ParamType.SHORT:
                        break;
                    case ParamType.LOGICAL:
                        string bValue = param.value;
                        if(bValue.ToUpper() == "FALSE")
                             bValue = "0";
                        else if(bValue.ToUpper() == "TRUE")
                            bValue = "1";
                        break;
                    default:
                        throw new Exception("Statement type is not defined");
                }
            }
            return sqlRq;

        }
        /// <summary>
        /// Parameters are kept in the order they were added until ClearParam empties the list.
        /// </summary>
        public void AddParam(ParamType type, string element, string value)
        {
            SQLParam param = new SQLParam();
            param.type = type;
            param.element = element;
            param.value = value;
            _params.Add(param);
        }
        public void ClearParam()
        {
            _params.Clear();
        }
        
    }
}
