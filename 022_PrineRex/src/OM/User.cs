using System;

namespace PrineRex.OM
{
    /// <summary>
    /// User account. password is only sent on write.
    /// </summary>
    public class User
    {
        //Hexa Id of user, mandatory in route POST, PUT and DELETE

        public string id;

        /// <summary>
        /// mandatory ,Id of Contact linked to user
        /// </summary>
        public string contact_id;


        /// <summary>
        /// hexa Id of licence, readonly if not admin
        /// </summary>
        public string license_id;

        /// <summary>
        /// hexa Id of Dealer, readonly
        /// </summary>
        public string dealer_id;


        /// <summary>
        /// mandatory, string 
        /// </summary>
        public string username;

        /// <summary>
        /// optional, will be updated if contact is provided
        /// </summary>
        public string email;

        /// <summary>
        /// mandatory: level of user, see Level docs or in code Level definition
        /// </summary>
        public int level;

        /// <summary>
        /// read only
        /// </summary>
        public DateTime creationtime;

        /// <summary>
        /// optional specific tools when not use with admin
        /// </summary>
        public bool is_enabled;

        public bool is_managed;

        /// <summary>
        /// optional, update with is_managed_to
        /// </summary>
        public bool is_manager;

        public bool is_access;

        /// <summary>
        /// activation for received mail
        /// </summary>
        public bool do_notify;

        /// <summary>
        /// This is plain text in the serialized JSON.
        /// </summary>
        public string password;

        /// <summary>
        /// optional if is there and job notifed by user
        /// </summary>
        public bool? is_notified;

        /// <summary>
        /// optional hexa id of folder, mandatory if is_managed = true
        /// </summary>
        public bool? is_folder_manager;

    }
}
