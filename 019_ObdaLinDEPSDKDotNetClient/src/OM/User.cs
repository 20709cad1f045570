/*
 * User account record: ids linking to contact, license and dealer, login name, email, a numeric
 * level, status and notification flags, and a password field. Two flags are nullable so they can
 * stay unset.
 */
using System;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM
{
    /// <summary>
    /// A user model
    /// </summary>
    public class User
    {
        #region Properties
        public string id;
        public string contact_id;
        public string license_id;
        public string dealer_id;
        public string username;
        public string email;
        public int level;
        public DateTime creationtime;

        public bool is_enabled;
        public bool is_managed;
        public bool is_manager;
        public bool is_access;
        public bool do_notify;

        public string password;
        public bool? is_notified;
        public bool? is_folder_manager;
        #endregion

        public User() : base()
        { }


    }
}
