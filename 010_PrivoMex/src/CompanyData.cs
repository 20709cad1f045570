/*
 * Describes one company, with its address, contact details, accountant flag and user list, for COM
 * clients. UsersCount and UsersItem let a client walk the users by index without touching the list
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PrivoMex
{
    [ComVisible(true)]
    [Guid("366EC93D-968D-417C-9AA2-02266167B567")]
    public class CompanyData : ICompanyData
    {
        public int id { get; set; }
        public string name { get; set; }
        public string street { get; set; }
        public string nr_ext { get; set; }
        public string postal_code { get; set; }
        public string city { get; set; }
        public string country { get; set; }
        public string phone { get; set; }
        public string fax { get; set; }
        public string email { get; set; }
        public bool is_accountant { get; set; }
        public List<UserData> users { get; set; }

        public CompanyData()
        {
        }
        /// <summary>
        /// Copies the matching properties first, then replaces users with a fresh list that wraps
        /// each source user in a UserData. The loop needs compagny.users to be non-null.
        /// </summary>
        internal CompanyData(CompanyCOM compagny)
        {
            Tools.CopyProperties(compagny, this);
            users = new List<UserData>();
            foreach (var u in compagny.users)
            {
                users.Add(new UserData(u));
            }
        }
        /// <summary>
        /// Returns 0 when users was never set, which happens after the parameterless constructor.
        /// </summary>
        public int UsersCount()
        {
            if (users != null) return users.Count;
            return 0;
        }
        /// <summary>
        /// Returns null when there is no user list, the stored user when Range is in range, and a
        /// new blank UserData when Range is past the end.
        /// </summary>
        public UserData UsersItem(int Range)
        {
            if (users != null)
            {
                UserData ret = new UserData();
                if (Range < users.Count) ret = users[Range];
                return ret;
            }
            return null;
        }
    }
}
