/*
 * Extends SQLIndex with an in-memory list of key and record-number pairs and a free-form key
 * expression string. Pairs are appended in call order and read back by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Obdalin.Database.Class.SQL
{
    [ComVisible(false)]
    public class SQLCustomIndex : SQLIndex
    {
        /// <summary>
        /// Kept in insertion order, so a position in this list is the index that GetKeyRecord
        /// expects.
        /// </summary>
        private List<SQLKeyRecord> _key = new List<SQLKeyRecord>();
        private string _keyExpr;

        public string KeyExpr
        {
            get { return _keyExpr; }
            set { _keyExpr = value; }
        }

        public SQLCustomIndex(SQLTable table, string fieldName) : base(table, fieldName)
        {
        }

        public void AddKeyRecord(string keyvalue, int recordnum)
        {
            SQLKeyRecord nKey = new SQLKeyRecord(keyvalue, recordnum);
            _key.Insert(_key.Count(), nKey);
        }

        public void AddCurrentKeyRecord()
        {
        }

        public SQLKeyRecord GetKeyRecord(int index)
        {
            // An index at or past Count yields null, while a negative index throws
            // ArgumentOutOfRangeException from the list.
            if (index < _key.Count())
            {
                return _key[index];
            }
            return null;
        }

    }
}
