/*
 * Extends an index with an in-memory list of key/record pairs and a settable key expression
 * string. AddKeyRecord wraps a key string and record number in an SQLKeyRecord and appends it.
 * GetKeyRecord reads the pairs back by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obdalin.Database.Class.SQL {
    public class SQLCustomIndex : SQLIndex {
        

        public SQLCustomIndex(SQLTable table,string fieldName) : base(table, fieldName)
        {
        }
        
        /// <summary>
        /// New pairs are always inserted at the current count, so positions follow the order of
        /// AddKeyRecord calls.
        /// </summary>
        List<SQLKeyRecord> _key=new List<SQLKeyRecord>();

        private string _keyExpr="";

        public string KeyExpr
        {
            get { return _keyExpr; }
            set { _keyExpr = value; }
        }

        public void AddKeyRecord(string keyvalue,int recordnum)
        {
            SQLKeyRecord k = new SQLKeyRecord(keyvalue, recordnum);

            _key.Insert(_key.Count() , k);
        }

        /// <summary>
        /// Get the key record at the position pass in paramerter
        /// </summary>
        /// <param name="index">position of the key</param>
        /// <returns></returns>
        public SQLKeyRecord  GetKeyRecord(int index)
        {
            // A position at or past the count yields null instead of throwing; with three keys
            // stored, index 3 returns null.
            if (index < _key.Count())
            {
                return _key[index];
            }
            return null;
        }

        public void AddCurrentKeyRecord()
        {
        }
    }
}
