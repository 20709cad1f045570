/*
 * Search results from Index; TotalHits counts all matches, not only those returned.
 */
using System.Collections.Generic;

namespace api_index.OM
{
    public class DataList : List<DataResult>
    {
        public int TotalHits;
        public DataList() : base()
        {
            
        }
    }
}
