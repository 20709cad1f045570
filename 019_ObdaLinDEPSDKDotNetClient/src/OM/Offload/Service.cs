/*
 * Offload service definition under a module, with a code, communication type, enabled flag,
 * creation time and a free-form JSON data field accessed through the generic Data<T> pair.
 */
using System;
using Newtonsoft.Json.Linq;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM.Offload
{
    /// <summary>
    /// An offload service model
    /// </summary>
    public class Service
    {
        public string id;
        public string module_id;
        public string code; //Use the batch.custom_type.
        public int communication_type;
        public bool is_enabled;
        public DateTime creationtime;
        public JObject data; //extra informations that is not used by the endpoint.

        #region Methods
        /// <summary>
        /// Reads data back as T; when nothing is stored it returns default(T) without calling the
        /// deserializer.
        /// </summary>
        public T Data<T>()
        {
            if (this.data != null)
            {
                return JTools.Deserialize<T>(this.data);
            }

            return default(T);
        }

        /// <summary>
        /// Null clears data; any other object replaces it entirely through JObject.FromObject, so
        /// fields set earlier are not merged.
        /// </summary>
        public void Data<T>(T obj)
        {
            if (obj == null)
            {
                this.data = null;
                return;
            }

            this.data = JObject.FromObject(obj);
        }

        #endregion

        public Service() : base()
        { }
    }
}
