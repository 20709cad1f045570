using System.Runtime.InteropServices;
using ObdaLin.Connect.SDK.Client.OM;

namespace PrivoMex
{
    /// <summary>
    /// DocumentBankAccountCOM for couple with C#
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("B28DE10B-2696-4FA3-9BCC-6B9F4D78AE6E")]
    public class DocumentBankAccountCOM
    {
        /// <summary>
        /// This is nullable, unlike the ids of the other wrappers, so idToString can give the null
        /// text when no id has been assigned.
        /// </summary>
        public int? id { get; set; }

        public string idToString()
        {
            return Tools.NullableToString(this.id);
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        private string name_ = default;
        public string name
        {
            get { return this.name_; }
            set { this.name_ = value; }
        }
        /// <summary>
        /// Gets or sets the IBAN.
        /// </summary>
        /// <value>
        /// The IBAN.
        /// </value>
        private string iban_ = default;
        public string iban
        {
            get { return this.iban_; }
            set { this.iban_ = value; }
        }
        /// <summary>
        /// Gets or sets the bic.
        /// </summary>
        /// <value>
        /// The bic.
        /// </value>
        private string bic_ = default;
        public string bic
        {
            get { return this.bic_; }
            set { this.bic_ = value; }
        }

        /// <summary>
        /// This constructor is for COM, which needs a parameterless public one; every member starts
        /// as null.
        /// </summary>
        public DocumentBankAccountCOM() { }

        /// <summary>
        /// The wrapper is filled from the invoice's bank account type, so it is separate from the
        /// company-level BankAccountCOM.
        /// </summary>
        internal DocumentBankAccountCOM(ObdaLin.Connect.SDK.Client.OM.Document.Invoice.BankAccount bank)
        {
            Tools.CopyOmToCom(this, bank);
        }
    }
}
