/*
 * Sellable module type: reference, code, product type, the accounting types it applies to,
 * per-language names and purchase and renting prices.
 */
using System.Collections.Generic;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM.VersionManager
{
    /// <summary>
    /// A module type model
    /// </summary>
    public class ModuleType
    {
        #region Properties
        public string id;
        public string reference;
        public string name;
        public string code;
        public bool is_quantity;
        public Product.ProductType product_type;
        public List<LicenseInfo.AccountingType> accounting_types;
        public Dictionary<string, string> names;
        public double price_purchase;
        public double price_renting;
        #endregion

        #region Methods
        /// <summary>
        /// Looks up language in names and falls back to name when the map is null, lacks the key or
        /// holds an empty string; with names {"fr": ""}, GetName("fr") returns name.
        /// </summary>
        public string GetName(string language)
        {
            string result = "";
            if (this.names != null && this.names.ContainsKey(language) == true)
            {
                result = this.names[language];
            }
            if (string.IsNullOrEmpty(result)) result = this.name;

            return result;
        }

        #endregion

        public ModuleType() : base()
        { }
    }
}
