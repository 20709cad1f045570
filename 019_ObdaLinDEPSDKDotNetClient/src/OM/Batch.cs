/*
 * Batch record: ids tying it to a folder, journal, user, application and lock, plus type names, a
 * callback, two integer counters and state flags. Free-form metadata stays as raw JSON, and a
 * nested Info class describes processing counts. The parameterized constructor fills only the
 * fields a client supplies when creating a batch; everything else stays at its default.
 */
using System;
using Newtonsoft.Json.Linq;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM
{
    /// <summary>
    /// A batch model
    /// </summary>
    public class Batch
    {
        #region Properties

        public string id;
        public string folder_id;
        public string journal_id;
        public string user_id;
        public string application_id;
        public string lock_id;
        public string custom_type;
        public string output_type;
        public string callback;
        public string name;
        public int action;
        public int performed;
        public bool is_ready;
        public bool is_lock;
        public bool is_result;
        public bool is_download;
        public DateTime creationtime;
        public DateTime? readytime;

        /// <summary>
        /// Kept as a JObject so arbitrary keys survive without a fixed schema.
        /// </summary>
        public JObject metadata;

        /// <summary>
        /// Type for reading processing counts, reached as Batch.Info.Processing.Count; Batch itself
        /// holds no field of this type.
        /// </summary>
        public class Info
        {
            public Processing processing;

            public class Processing
            {
                public Count count;

                public class Count
                {
                    public int documents;
                    public int documents_multi;
                    public int pages_total;
                    public int invoiced_units;
                }
            }

        }//End Info

        #endregion

        public Batch() : base()
        { }

        public Batch(string folder_id, string journal_id, string name, string custom_type, int action, string callback) : base()
        {
            this.name = name;
            this.folder_id = folder_id;
            this.journal_id = journal_id;

            this.name = name;
            this.custom_type = custom_type;
            this.action = action;
            this.callback = callback;
        }
    }
}
