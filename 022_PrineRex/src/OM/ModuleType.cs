using Newtonsoft.Json.Linq;
using System;

namespace PrineRex.OM
{
    /// <summary>
    /// Module catalogue entry.
    /// </summary>
    public class ModuleType
    {
        /// <summary>
        /// Id hexa
        /// </summary>
        public string id;

        /// <summary>
        /// Code unique alphanum
        /// </summary>
        public string code;
        /// <summary>
        /// Nom dans sa langue
        /// </summary>
        public string name;

        public DateTime creationtime;

        /// <summary>
        /// {Feature, CounterDocument, CounterPage}
        /// </summary>
        public int type;

        /// <summary>
        /// Operator (1) Controller (2) or Client (3)
        /// </summary>
        public int level;

        /// <summary>
        /// {User (2) Folder (3) Journal (4)} 
        /// </summary>
        public int entity;

        /// <summary>
        /// Object json définissant les droits, IsChild, ParamX between IM_Cartridge (1), IM_LicenseModule(2), IM_FolderModule (3), IM_UserModule(4), IM_JournalModule(5)
        /// </summary>
        public JObject definition;

        /// <summary>
        /// Object json vu par les clients, vu comme un droit
        /// </summary>
        public bool is_parent;

        /// <summary>
        /// Object json vu par les clients, vu comme un droit
        /// </summary>
        public bool is_default_enabled;

        /// <summary>
        /// Parent code dans la table des droits
        /// </summary>
        public string parent_code;
    }
}
