/*
 * One search hit: the stored DataInfo plus the document's other stored fields as strings, keyed by
 * field name.
 */
using System.Collections.Generic;

namespace api_index.OM
{
    public class DataResult: DataInfo
    {
        public Dictionary<string, string> data;
        public DataResult() : base()
        {

        }

        public DataResult(DataInfo info) : base()
        {
            this.id = info.id;
            this.update_time = info.update_time;
        }
    }
}
