using Newtonsoft.Json;
using System;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM
{
    /// <summary>
    /// A setting model
    /// </summary>
    public class Setting
    {
        public string id;
        public string license_id;
        public string folder_id;
        public string journal_id;
        public string user_id;
        public string name;
        public string code;
        /// <summary>
        /// Holds the value as a JSON string; use Get and Set to convert it.
        /// </summary>
        public string value;
        public DateTime creationtime;



        /// <summary>
        /// Transform the setting value in object
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T Get<T>()
        {
            // A null or empty value gives default(T), for example null or 0.
            if(!string.IsNullOrEmpty(this.value))
            {
                return JTools.Deserialize<T>(this.value);
            }

            return default(T);
        }

        /// <summary>
        /// Save the object in the setting value
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        public void Set<T>(T obj)
        {
            // Replaces the stored value with obj written as JSON.
            this.value = JTools.Serialize(obj);
        }

        public Setting() : base()
        { }
    }
}
