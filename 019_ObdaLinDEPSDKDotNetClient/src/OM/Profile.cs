/*
 * Profile of the signed-in user: optional expiration, the user, license and contact records, ACLs
 * as raw JSON and application roles. Inside Profile, the nested Role and Application types shadow
 * the top-level classes of the same names.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM
{
    /// <summary>
    /// A user profile model
    /// </summary>
    public class Profile
    {
        #region Properties
        public DateTime? expiration_time;

        public User user;
        public License license;
        public Contact contact;

        public JObject acls;
        public Application application;

        public class Role
        {
            public string name;
            public JObject acls;
        }

        public class Application
        {
            public List<Role> roles;
        }
        #endregion

        public Profile() : base()
        { }
    }
}
