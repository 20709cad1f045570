/*
 * Data object for a journal owned by a folder, whose type holds one of the integer constants in
 * the nested Type class.
 */
using System;

namespace PrineRex.OM
{
    public class Journal
    {
        /// <summary>
        /// These are plain int constants rather than an enum, so type stores the raw number;
        /// Dispute jumps to 100 while the others run from 0 to 6.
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

        /// <summary>
        /// mandatory hexa type id of journal
        /// </summary>
        public string id;

        /// <summary>
        /// mandatory: hexa id of folder that owns the journal
        /// </summary>
        public string folder_id;

        public string name;

        public string nice_name;

        public int type;

        public int default_processing_mode;

        /// <summary>
        /// There is no parameterless constructor; id and default_processing_mode stay at their
        /// defaults, and nice_name defaults to an empty string.
        /// </summary>
        public Journal(string folder_id, string name, int type, string nice_name = "")
        {
            this.folder_id = folder_id;
            this.name = name;
            this.nice_name = nice_name;
            this.type = type;
        }
    }
}
