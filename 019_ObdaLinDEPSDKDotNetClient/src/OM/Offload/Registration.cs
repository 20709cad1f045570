/*
 * Registration of an offload service for a license, whose free-form informations JSON is read or
 * written as any type through the paired Informations<T> methods.
 */
using Newtonsoft.Json.Linq;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM.Offload
{
    /// <summary>
    /// A offload registration model
    /// </summary>
    public class Registration
    {
        public string license_id;
        public string service_identifier;
        public string service_name;
        public string module_code;
        public JObject informations;
        public bool is_enabled;
        public int communication_type;

        /// <summary>
        /// Deserializes the stored JSON into T; with nothing stored it returns default(T), null for
        /// reference types.
        /// </summary>
        public T Informations<T>()
        {
            if (this.informations != null)
            {
                return JTools.Deserialize<T>(this.informations);
            }

            return default(T);
        }

        /// <summary>
        /// Passing null clears the stored JSON; any other object is converted with
        /// JObject.FromObject and replaces earlier content wholesale.
        /// </summary>
        public void Informations<T>(T obj)
        {
            if (obj == null)
            {
                this.informations = null;
                return;
            }

            this.informations = JObject.FromObject(obj);
        }

        public Registration() : base()
        { }
    }
}
