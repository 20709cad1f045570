/*
 * Plain pair of a key string and a record number; the parameterless constructor leaves the key
 * null and the record 0.
 */
namespace Obdalin.Database.Class.SQL{
    public class SQLKeyRecord
    {
        string _key;
        int _record;
        

        public SQLKeyRecord()
        {
            
        }


        public SQLKeyRecord(string key, int record)
        {
             _key = key;
             _record = record;
        }


        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }
        public int Record
        {
            get { return _record; }
            set { _record = value; }
        }
    }
}
