/*
 * Identifies a record by id and update time; Index.Insert compares update_time to skip unchanged
 * records, and the two-argument constructor defaults it to the current local time.
 */
using System;

namespace api_index.OM
{
    public class DataInfo
    {
        public string id;
        public DateTime update_time;
        public DataInfo()
        {

        }

        public DataInfo(string id,DateTime? update_time = null)
        {
            this.id = id;
            if (update_time == null)
                update_time = DateTime.Now;
            this.update_time = update_time.Value;
        }

    }
}
