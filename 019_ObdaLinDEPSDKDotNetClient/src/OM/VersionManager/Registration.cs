/*
 * Machine registration for a license: user, machine code, computer and account names, version and
 * comment, enabled and registered flags, and who registered it, with which code and when. The
 * nested Request class carries what a client sends to ask for one, naming the license by serial
 * instead of id.
 */
using System;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM.VersionManager
{
    /// <summary>
    /// A registration model
    /// </summary>
    public class Registration
    {
        public string id;
        public DateTime creationtime;
        public string license_id;
        public string user_id;
        public string machine_code;
        public string computer_name;
        public string computer_username;
        public string comment;
        public string version;
        public bool is_enabled;
        public bool is_registered;
        public string registrator_id;
        public string registration_code;
        public DateTime? registration_date;

        public class Request
        {
            public string comment;
            public string serial;
            public string machine_code;
            public string computer_name;
            public string computer_username;
            public string version;
        }
    }
}
