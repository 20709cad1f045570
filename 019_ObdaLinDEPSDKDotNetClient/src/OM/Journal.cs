/*
 * Journal record within a folder, with a name, an optional nice name defaulting to empty, an
 * integer type and a default processing mode. The nested Type class lists the known type numbers
 * as constants.
 */
using System;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM
{
    /// <summary>
    /// Journal model
    /// </summary>
    public class Journal
    {
        #region Properties

        public string id;
        public string folder_id;
        public string name;
        public string nice_name;
        public int type;
        public int default_processing_mode;

        /// <summary>
        /// Constants rather than an enum, so they drop straight into the int type field: type =
        /// Journal.Type.Sales stores 2, and Dispute jumps to 100.
        /// </summary>
        public class Type
        {
            public const int None = 0;
            public const int Purchases = 1;
            public const int Sales = 2;
            public const int PurchaseCreditNote = 3;
            public const int SalesCreditNote = 4;
            public const int MiscOperations = 5;
            public const int BankAndCash = 6;
            public const int Dispute = 100;
        }
        #endregion

        public Journal(string folder_id, string name, int type, string nice_name = "") : base()
        {
            this.folder_id = folder_id;
            this.name = name;
            this.nice_name = nice_name;
            this.type = type;
        }
    }
}
