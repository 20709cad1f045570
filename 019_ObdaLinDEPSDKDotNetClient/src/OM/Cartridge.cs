/*
 * Cartridge record belonging to a license: capacity and used counts, a type number, lifecycle
 * timestamps where expiration, activation, ready and usage are nullable and so can be unset, state
 * flags and an invoice number. License.Get picks a cartridge out of a license's list by comparing
 * this type field.
 */
using System;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM
{
    /// <summary>
    /// A cartridge object
    /// </summary>
    public class Cartridge
    {
        #region Properties

        public string id;
        public string license_id;
        public string type_id;
        public int capacity;
        public int used;
        public int version;
        public int type;

        public DateTime creationtime;
        public DateTime? expirationtime;
        public DateTime? activationtime;
        public DateTime? readytime;
        public DateTime? usagetime;

        public bool is_ready;
        public bool is_optimum;
        public bool is_expired;
        public bool is_local;
        public bool is_auto_renewed;

        public string invoice_number;
        public int warning;

        #endregion

        public Cartridge() : base()
        { }

    }
}
