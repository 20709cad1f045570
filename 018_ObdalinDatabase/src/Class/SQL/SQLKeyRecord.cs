/*
 * Pairs an index key string with an integer record number, as SQLCustomIndex stores and returns
 * them.
 */
using System.Runtime.InteropServices;

namespace Obdalin.Database.Class.SQL
{
    [ComVisible(false)]
    public class SQLKeyRecord
    {
        private string _key;
        private int _record;
        /// <summary>
        /// Key stays null and Record stays 0 until they are set.
        /// </summary>
        public SQLKeyRecord()
        {
        }
        public SQLKeyRecord(string key, int record)
        {
            _key = key;
            _record = record;
        }
        public string Key { get { return _key; } set { _key = value; } }
        public int Record { get { return _record; } set { _record = value; } }

    }
}
