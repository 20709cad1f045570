/*
 * Describes one record to index: a list of DataItem entries, each with a field name, a value, a
 * DataType that decides how Index.Insert adds it, and a store flag, plus infos holding the id and
 * update time.
 */
using System.Collections.Generic;

namespace api_index.OM
{
    public class Data : List<Data.DataItem>
    {
        public api_index.OM.DataInfo infos;
        
        public Data()
            : base()
        {
            
        }
        
        public class DataItem 
        {
            public DataType type;
            public string field;
            public object value;
            public bool store;
            
            public enum DataType
            {
                Integer,                
                Double,
                String,
                Text                
            }
        }
    }
    
}
