/*
 * Data object for a batch record. It holds ids linking the batch to a folder, journal, user and
 * application, plus processing flags and a creation time. A nested Info.Processing.Count type
 * holds document, page and billable-unit counts. The parameterless constructor leaves every field
 * at its default, and the six-argument one fills only the fields a caller supplies when creating a
 * batch.
 */
using System;

namespace PrineRex.OM
{
    public class Batch
    {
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

        /// <summary>
        /// Leaves all fields at their defaults, which lets Newtonsoft.Json build the object before
        /// filling it.
        /// </summary>
        public Batch()
        {

        }

        /// <summary>
        /// Sets only name, folder, journal, custom type, action and callback; id, user_id, lock_id,
        /// output_type and all flags stay null or false.
        /// </summary>
        public Batch(string folder_id, string journal_id, string name, string custom_type, int action, string callback)
        {
            this.name = name;
            this.folder_id = folder_id;
            this.journal_id = journal_id;
            this.name = name;
            this.custom_type = custom_type;
            this.action = action;
            this.callback = callback;
        }

        /// <summary>
        /// The nested fields processing and count give the path down to the counters below.
        /// </summary>
        public class Info
        {
            public Processing processing;

            public class Processing
            {
                public Count count;

                public class Count
                {
                    /// <summary>
                    /// Nombre de documents
                    /// </summary>
                    public int documents;
                    /// <summary>
                    /// Nombre de documents multipage
                    /// </summary>
                    public int documents_multi;

                    /// <summary>
                    /// Nombre de pages
                    /// </summary>
                    public int pages_total;

                    /// <summary>
                    /// Nombre de lignes facturables total
                    /// </summary>
                    public int invoiced_units;
                }
            }
        }
    }
}
