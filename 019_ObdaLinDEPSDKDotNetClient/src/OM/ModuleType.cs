/*
 * Module type definition: code, name, numeric type, level and entity, a JSON definition, a
 * default-enabled flag, and parent links through is_parent and parent_code.
 */
using Newtonsoft.Json.Linq;
using System;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM
{
    /// <summary>
    /// A module type model
    /// </summary>
    public class ModuleType
    {
        public string id;
        public string code;
        public string name;
        public DateTime creationtime;
        public int type;
        public int level;
        public int entity;
        public JObject definition;
        public bool is_parent;
        public bool is_default_enabled;
        public string parent_code;

        public ModuleType() : base()
        { }
    }
}
