/*
 * Folder record tied to a license and contact, also carrying the license's serial and name, short
 * and long names, a VAT number, a nullable last send time, a default processing mode and a user
 * count.
 */
using System;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM
{
    /// <summary>
    /// Folder model
    /// </summary>
    public class Folder
    {
        #region Properties

        public string id;
        public string contact_id;
        public string license_id;
        public string license_serial;
        public string license_name;
        public string name;
        public string long_name;
        public string vatnumber;
        public DateTime creationtime;
        public DateTime? last_send_time;
        public int default_processing_mode;
        public int users_count;

        #endregion

        public Folder() : base()
        { }

        /// <summary>
        /// Fills only what a new folder needs, license, name and VAT number; ids and counts stay at
        /// their defaults.
        /// </summary>
        public Folder(string license_id, string name, string vatnumber) : base()
        {
            this.license_id = license_id;
            this.name = name;
            this.vatnumber = vatnumber;
        }
    }
}
