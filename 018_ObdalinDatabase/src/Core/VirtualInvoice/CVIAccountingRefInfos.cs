/*
 * Holds one accounting reference record as a COM-visible object: reference, name, VAT number,
 * three bank accounts, extra keys with their lib text, country, a numeric type and rule keys. Each
 * property reads and writes its own backing field directly, with no checks or conversion, so
 * properties never affect one another. The Guid attribute fixes the COM class id that clients bind
 * to, so changing it changes the identity they see.
 */
using System.Runtime.InteropServices;

namespace Obdalin.Database.Core.VirtualInvoice
{
    [Guid("6FBCAEEF-B0B6-4100-8FFA-F08105818A37")]
    [ComVisible(true)]
    public class CVIAccountingRefInfos : ICVIAccountingRefInfos
    {
        /// <summary>
        /// String fields start as empty strings, not null, so a caller reading a property that was
        /// never set gets "".
        /// </summary>
        private string m_reference = "";

        private string m_name = "";

        private string m_vatNum = "";

        private string m_bankAccount1 = "";

        private string m_bankAccount2 = "";

        private string m_bankAccount3 = "";

        private string m_extraKeys = "";

        private string m_extraKeysLib = "";

        private string m_country = "";

        /// <summary>
        /// Starts at 0 until set; this class gives its values no meaning.
        /// </summary>
        private long m_Type;

        private string m_RuleKeys = "";

        public string Reference
        {
            get => m_reference;
            // Setters store the value as given, null included, so the empty default holds only
            // until the first assignment.
            set => m_reference = value;
        }

        public string Name
        {
            get => m_name;
            set => m_name = value;
        }

        public string VATNumber
        {
            get => m_vatNum;
            set => m_vatNum = value;
        }

        public string BankAccount1
        {
            get => m_bankAccount1;
            set => m_bankAccount1 = value;
        }

        public string BankAccount2
        {
            get => m_bankAccount2;
            set => m_bankAccount2 = value;
        }

        public string BankAccount3
        {
            get => m_bankAccount3;
            set => m_bankAccount3 = value;
        }

        public string ExtraKeys
        {
            get => m_extraKeys;
            set => m_extraKeys = value;
        }

        public string ExtraKeysLib
        {
            get => m_extraKeysLib;
            set => m_extraKeysLib = value;
        }

        public string Country
        {
            get => m_country;
            set => m_country = value;
        }

        public long Type
        {
            get => m_Type;
            set => m_Type = value;
        }

        public string RuleKeys
        {
            get => m_RuleKeys;
            set => m_RuleKeys = value;
        }
    }
}
