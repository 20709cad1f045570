/*
 * Purchased module line for a license: type id, date, quantity and price, with its ModuleType
 * object embedded.
 */
using System;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM.VersionManager
{
    /// <summary>
    /// A module model
    /// </summary>
    public class Module
    {
        public string id;
        public string license_id;
        public string module_type_id;
        public DateTime date;
        public int quantity;
        public double price;
        public ModuleType module_type;

        public Module() : base()
        { }
    }
}
