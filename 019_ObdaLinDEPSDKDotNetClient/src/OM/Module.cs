/*
 * Module attached to a license or folder: type id, code, name, lifecycle times where activation,
 * expiration and disable are nullable, counter and enabled flags, JSON settings, and user and
 * child counts. children_count_allowed is nullable, so it can be left unset.
 */
using Newtonsoft.Json.Linq;
using System;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM
{
    /// <summary>
    /// A module model
    /// </summary>
    public class Module
    {
        public string id;
        public string license_id;
        public string folder_id;
        public string type_id;
        public string code;
        public string name;
        public DateTime creationtime;
        public DateTime? activationtime;
        public DateTime? expirationtime;
        public DateTime? disabletime;
        public bool is_counter;
        public bool is_enabled;
        public JObject settings;
        public int users_count;
        public int children_count;
        public int? children_count_allowed;

        public Module() : base()
        { }
    }
}
