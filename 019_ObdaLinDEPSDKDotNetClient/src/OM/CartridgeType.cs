/*
 * Catalog entry describing a kind of cartridge: code, name, validity period, capacity, version,
 * type number, price and availability flags, with no behavior of its own.
 */
using System;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM
{
    /// <summary>
    /// A cartridge type model
    /// </summary>
    public class CartridgeType
    {
        #region Properties

        public string id;
        public string code;
        public string name;
        public int validity_period;
        public int version;
        public int capacity;
        public int type;
        public int price;
        public bool is_optimum;
        public bool is_unique;
        public bool is_default_enabled;

        public DateTime creationtime;
        #endregion

        public CartridgeType() : base()
        { }
    }
}
