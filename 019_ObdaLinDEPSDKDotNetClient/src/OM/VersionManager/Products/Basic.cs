/*
 * Properties of the basic product: a serial number and a string map of modules keyed by code, with
 * helpers that read one module value or set and remove it. ModuleType lists the known module keys
 * as strings.
 */
using System.Collections.Generic;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM.VersionManager.Products
{
    /// <summary>
    /// A basic product model
    /// </summary>
    public class Basic
    {
        /// <summary>
        /// Static string fields rather than constants, so their values can be reassigned at
        /// runtime.
        /// </summary>
        public static class ModuleType
        {
            public static string Standard = "standard";
            public static string Butchers = "butchers";
            public static string Bakers = "bakers";
            public static string CafeOwners = "cafe_owners";
            public static string HairDressers = "hairdressers";
            public static string Pharmacists = "pharmacists";
            public static string IcecreamParlour = "icecream_parlour";
            public static string ChipStall = "chip_stall";
            public static string SmallCafe = "small_cafe";
            public static string BakerAndShop = "baker_and_shop";
        }
        /// <summary>
        /// The serial number
        /// </summary>
        public string serial_number;
        /// <summary>
        /// The basic has modules too
        /// </summary>
        public Dictionary<string, string> modules;

        #region Methods

        /// <summary>
        /// Returns an empty string, not null, for a null map or an absent key.
        /// </summary>
        public string GetModule(string key)
        {
            if (this.modules != null && this.modules.ContainsKey(key))
            {
                return this.modules[key];
            }
            return string.Empty;
        }
        /// <summary>
        /// Keeps the map free of empty values: a null or empty value removes the key if present and
        /// is ignored otherwise, while a non-empty one adds or overwrites. SetModule("bakers", "1")
        /// then SetModule("bakers", "") leaves the map empty. The map is created on the first call
        /// even when nothing ends up added.
        /// </summary>
        public void SetModule(string key, string value)
        {
            if (this.modules == null)
            {
                this.modules = new Dictionary<string, string>();
            }
            if (this.modules.ContainsKey(key))
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.modules.Remove(key);
                }
                else
                {
                    this.modules[key] = value;
                }
            }
            else
            {
                if (string.IsNullOrEmpty(value) == false)
                {
                    this.modules.Add(key, value);
                }
            }
        }
        #endregion
    }
}
