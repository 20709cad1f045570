/*
 * Defines what goes into the index and what comes back out. Data is a list of typed field items
 * plus a DataInfo that names its source and its last update. DataResult is the DataInfo read back
 * from a hit, with its stored fields added as strings, and DataList gathers these results with the
 * total number of matches.
 */
using System;
using System.Collections.Generic;

namespace ObdaLin.Library.DP.Indexing.OM
{

    public class Data : List<Data.DataItem>
    {
        public class DataItem
        {
            /// <summary>
            /// Integer and Double become numeric fields, String one exact term, and Text analyzed
            /// words.
            /// </summary>
            public enum DataType
            {
                Integer,
                Double,
                String,
                Text,
            }

            public DataType type;
            /// <summary>
            /// field_name
            /// </summary>
            public string field;
            /// <summary>
            /// value
            /// </summary>
            public object value;
            /// <summary>
            /// store this field
            /// </summary>
            public bool store;
        }


        /// <summary>
        /// information
        /// </summary>
        public DataInfo infos;
    }

    /// <summary>
    /// Serialized into each document, so renaming its fields changes the stored JSON.
    /// </summary>
    public class DataInfo
    {
        /// <summary>
        /// Identifytion of the file
        /// </summary>
        public string id;
        /// <summary>
        /// save last update
        /// </summary>
        public DateTime update_time;

        public DataInfo()
        {

        }

        /// <summary>
        /// Without a time the current local time is used, so that entry will not match a stored
        /// update_time and will always replace the older version.
        /// </summary>
        public DataInfo(string id, DateTime? update_time = null)
        {
            this.id = id;
            if (update_time.HasValue == false)
                update_time = DateTime.Now;
            this.update_time = update_time.Value;
        }
    }

    public class DataList : List<DataResult>
    {
        /// <summary>
        /// Number of matches overall, which may be larger than Count.
        /// </summary>
        public int TotalHits;
    }

    public class DataResult : DataInfo
    {
        public Dictionary<string, string> data;

        public DataResult()
        {

        }

        public DataResult(DataInfo info)
        {
            this.id = info.id;
            this.update_time = info.update_time;
        }
    }
}
