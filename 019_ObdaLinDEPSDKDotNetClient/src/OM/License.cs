/*
 * License record with partner, dealer, contact and type ids, a serial, a name, an enabled flag and
 * the cartridges it owns, plus a lookup by cartridge type.
 */
using System;
using System.Collections.Generic;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM
{
    /// <summary>
    /// A license model
    /// </summary>
    public class License
    {
        #region Properties

        public string id;
        public string partner_id;
        public string dealer_id;
        public string contact_id;
        public string type_id;
        public string serial;
        public string name;

        public bool is_enabled;
        public DateTime creationtime;

        public List<Cartridge> cartridges;

        /// <summary>
        /// Linear scan returning the first cartridge whose type matches; a null list or no match
        /// gives null, so with types 1, 2, 2 Get(2) returns the second entry.
        /// </summary>
        public Cartridge Get(int type)
        {
            if(this.cartridges == null) return null;

            for(int i = 0; i < this.cartridges.Count; i++)
            {
                if (this.cartridges[i].type == type) return this.cartridges[i];
            }
            return null;
        }
        #endregion

        public License() : base()
        { }

    }
}
