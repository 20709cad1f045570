/*
 * Folder entry under a product, with a folder name, an installation code and free-form JSON
 * properties handled by a read/write pair like Product's.
 */
using Newtonsoft.Json.Linq;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM.VersionManager
{
    /// <summary>
    /// A product folder model
    /// </summary>
    public class ProductFolder
    {
        public string id;
        public string product_id;
        public string folder_name;
        public string installation_code;
        public JObject properties;

        #region Methods
        /// <summary>
        /// Returns default(T) when nothing is stored, otherwise the JSON deserialized as T.
        /// </summary>
        public T Properties<T>()
        {
            if (this.properties != null)
            {
                return JTools.Deserialize<T>(this.properties);
            }

            return default(T);
        }

        /// <summary>
        /// Null clears properties; any other value replaces them after JTools.ToJObject conversion.
        /// </summary>
        public void Properties<T>(T value)
        {
            if (value == null)
            {
                this.properties = null;
                return;
            }

            this.properties = JTools.ToJObject(value);
        }

        #endregion

        public ProductFolder() : base()
        { }
    }
}
