/*
 * Exposes an invoice to COM clients and converts it to and from the SDK invoice object model. Most
 * scalar values live in the inherited property store: getters read it with GetProperty and setters
 * record the change with PropertyModified, both keyed by the accessor's own runtime name. The VAT
 * number and bank account lists are plain arrays. The full-invoice constructor fills them from the
 * SDK invoice, and GetOmObj turns them back into SDK lists next to the copied scalars. The Add
 * methods grow those arrays one element at a time, and SetProperty lets callers set a value by its
 * name.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using ObdaLin.Connect.SDK.Client.OM;

namespace PrivoMex
{
    /// <summary>
    /// AutoDual generates a class interface covering the public members, so COM clients can bind
    /// early or late; the fixed Guid keeps the class identity the same from build to build.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("E4A1DAC1-08A2-4329-90ED-7170E4CF572E")]
    public class InvoiceCOM : DataPropertiesManagement
    {
        #region amount

        /// <summary>
        /// The store key comes from the accessor's runtime method name with its four-character
        /// prefix removed: in this getter the name is "get_amount", and Substring(4) gives
        /// "amount", the same key AmountToString passes. Renaming the property renames its key, so
        /// string literals elsewhere must follow.
        /// </summary>
        public int amount
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get { return GetProperty<int>(MethodBase.GetCurrentMethod().Name.Substring(4)); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }
        /// <summary>
        /// Formats the stored value by a literal key rather than through the getter, so this string
        /// has to match the property name exactly or it looks up a different entry.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public string AmountToString()
        {
            return PropertyValueToString("amount");
        }
        /// <summary>
        /// Plain auto-property outside the inherited store: assigning it calls no PropertyModified.
        /// Null means no value, and Paid_amountToString hands the nullable straight to
        /// Tools.NullableToString.
        /// </summary>
        public int? paid_amount { get; set; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public string Paid_amountToString()
        {
            return Tools.NullableToString(paid_amount);
        }
        /// <summary>
        /// Same pattern as paid_amount: untracked and nullable, formatted by the shared nullable
        /// helper.
        /// </summary>
        public int? balance_amount { get; set; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public string Balance_amountToString()
        {
            return Tools.NullableToString(balance_amount);
        }
        /// <summary>
        /// Tracked like amount, with "get_fiscal_year" and "set_fiscal_year" both reducing to the
        /// key "fiscal_year".
        /// </summary>
        public string fiscal_year
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get { return GetProperty<string>(MethodBase.GetCurrentMethod().Name.Substring(4)); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }

        public int payment_status
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get { return GetProperty<int>(MethodBase.GetCurrentMethod().Name.Substring(4)); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }
        /// <summary>
        /// The literal "payment_status" matches the key that the property's accessors derive from
        /// their names.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public string payment_statusToString()
        {
            return PropertyValueToString("payment_status");
        }
        /// <summary>
        /// Field-backed rather than kept in the inherited store, so replacing the array is not
        /// recorded as a modification; GetOmObj reads the array directly.
        /// </summary>
        VatNumberCOM[] _vat_numbers;
        public VatNumberCOM[] vat_numbers
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get { return _vat_numbers; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set { _vat_numbers = value; }
        }
        /// <summary>
        /// Builds a new ArrayCOM around whatever array vat_numbers holds at the moment of the call,
        /// giving COM clients an indexable view of it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public ArrayCOM Vat_numbersArray()
        {
            return new ArrayCOM(vat_numbers);
        }

        /// <summary>
        /// Kept the same way as _vat_numbers: a plain array outside the tracked store, read
        /// directly by GetOmObj.
        /// </summary>
        DocumentBankAccountCOM[] _bank_accounts;
        public DocumentBankAccountCOM[] bank_accounts
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get { return _bank_accounts; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set { _bank_accounts = value; }
        }
        /// <summary>
        /// Like Vat_numbersArray, a fresh wrapper is built on every call around the current
        /// bank_accounts array.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public ArrayCOM Bank_accountsArray()
        {
            return new ArrayCOM(bank_accounts);
        }
        #endregion

        #region type

        /// <summary>
        /// Tracked int whose key is "type"; TypeToString formats the same entry by literal key.
        /// </summary>
        public int type
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get { return GetProperty<int>(MethodBase.GetCurrentMethod().Name.Substring(4)); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public string TypeToString()
        {
            return PropertyValueToString("type");
        }
        public string currency
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get { return GetProperty<string>(MethodBase.GetCurrentMethod().Name.Substring(4)); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }
        public string date
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get { return GetProperty<string>(MethodBase.GetCurrentMethod().Name.Substring(4)); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }

        public string due_date
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get { return GetProperty<string>(MethodBase.GetCurrentMethod().Name.Substring(4)); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }

        public string payment_reference
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get { return GetProperty<string>(MethodBase.GetCurrentMethod().Name.Substring(4)); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }

        public string reference
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get { return GetProperty<string>(MethodBase.GetCurrentMethod().Name.Substring(4)); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }

        public string third_name
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get { return GetProperty<string>(MethodBase.GetCurrentMethod().Name.Substring(4)); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }

        /// <summary>
        /// Tracked int keyed "payment_reference_format", matching the literal in
        /// Payment_reference_formatToString.
        /// </summary>
        public int payment_reference_format
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get { return GetProperty<int>(MethodBase.GetCurrentMethod().Name.Substring(4)); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public string Payment_reference_formatToString()
        {
            return PropertyValueToString("payment_reference_format");
        }
        /// <summary>
        /// COM activation needs a public parameterless constructor; values start at whatever the
        /// inherited store returns for unset keys.
        /// </summary>
        public InvoiceCOM() { }
        /// <summary>
        /// A null invoice returns at once and leaves every value at its default. Only CopyOmToCom
        /// runs here, so vat_numbers and bank_accounts stay null for a lightweight invoice.
        /// </summary>
        internal InvoiceCOM(ObdaLin.Connect.SDK.Client.OM.DocumentLightweight.Invoice invoice)
        {
            if (invoice == null) return;
            Tools.CopyOmToCom(this, invoice);
        }
        /// <summary>
        /// After the scalar copy, each SDK VAT number and bank account is wrapped, in source order,
        /// into a new COM object. Each list is collected first and then assigned as a whole array
        /// through the property setter.
        /// </summary>
        internal InvoiceCOM(ObdaLin.Connect.SDK.Client.OM.Document.Invoice invoice)
        {
            if (invoice == null) return;
            Tools.CopyOmToCom(this, invoice);

            List<VatNumberCOM> vatCOM = new List<VatNumberCOM>();
            foreach (ObdaLin.Connect.SDK.Client.OM.Document.Invoice.VatNumber vatOM in invoice.vat_numbers)
                vatCOM.Add(new VatNumberCOM(vatOM));
            vat_numbers = vatCOM.ToArray();

            List<DocumentBankAccountCOM> bank_accounts_com = new List<DocumentBankAccountCOM>();
            foreach (ObdaLin.Connect.SDK.Client.OM.Document.Invoice.BankAccount bank_account_om in invoice.bank_accounts)
                bank_accounts_com.Add(new DocumentBankAccountCOM(bank_account_om));
            bank_accounts = bank_accounts_com.ToArray();
        }
        /// <summary>
        /// Drops the two array references when the garbage collector finalizes the object.
        /// </summary>
        ~InvoiceCOM()
        {
            _vat_numbers = null;
            _bank_accounts = null;
        }

        /// <summary>
        /// Builds a fresh SDK invoice. CopyComToOm copies the scalar values first, then each list
        /// is rebuilt from its array. A null array skips its block and leaves that list as the SDK
        /// constructor and CopyComToOm left it, while an empty array yields an empty list. For
        /// example, two VAT numbers become a two-element list in the same order, each element a new
        /// SDK VatNumber filled by CopyComToOm.
        /// </summary>
        internal ObdaLin.Connect.SDK.Client.OM.Document.Invoice GetOmObj()
        {
            ObdaLin.Connect.SDK.Client.OM.Document.Invoice ret = new ObdaLin.Connect.SDK.Client.OM.Document.Invoice();
            Tools.CopyComToOm(ret, this);
            if (this.vat_numbers != null)
            {
                ret.vat_numbers = new List<ObdaLin.Connect.SDK.Client.OM.Document.Invoice.VatNumber>();
                foreach (VatNumberCOM tmp in this.vat_numbers)
                {
                    ObdaLin.Connect.SDK.Client.OM.Document.Invoice.VatNumber new_arg_tmp = new ObdaLin.Connect.SDK.Client.OM.Document.Invoice.VatNumber();
                    Tools.CopyComToOm(new_arg_tmp, tmp);
                    ret.vat_numbers.Add(new_arg_tmp);
                }
            }
            if (this.bank_accounts != null)
            {
                ret.bank_accounts = new List<ObdaLin.Connect.SDK.Client.OM.Document.Invoice.BankAccount>();
                foreach (DocumentBankAccountCOM tmp in this.bank_accounts)
                {
                    ObdaLin.Connect.SDK.Client.OM.Document.Invoice.BankAccount new_arg_tmp = new ObdaLin.Connect.SDK.Client.OM.Document.Invoice.BankAccount();
                    Tools.CopyComToOm(new_arg_tmp, tmp);
                    ret.bank_accounts.Add(new_arg_tmp);
                }
            }
            return ret;
        }
        /// <summary>
        /// Builds a bank account holding only the given iban and bic values and appends it through
        /// AddBankAccount, so both entry points share one append path.
        /// </summary>
        public void AddIbanBic(string iban, string bic)
        {
            AddBankAccount(new DocumentBankAccountCOM { iban = iban, bic = bic });
        }

        /// <summary>
        /// The array is replaced by the result of AddToArray rather than extended in place, because
        /// .NET arrays have a fixed length; assignment goes through the property setter.
        /// </summary>
        public void AddBankAccount(DocumentBankAccountCOM value)
        {
            this.bank_accounts = AddToArray(this.bank_accounts, value);
        }
        /// <summary>
        /// Wraps a bare VAT number string as a VatNumberCOM with only id set, then appends it
        /// through AddVatNumber.
        /// </summary>
        public void AddVat(string vatNo)
        {
            AddVatNumber(new VatNumberCOM { id = vatNo });
        }
        public void AddVatNumber(VatNumberCOM value)
        {
            this.vat_numbers = AddToArray(this.vat_numbers, value);
        }

        /// <summary>
        /// Lets late-bound COM clients set a value by property name through the inherited
        /// SetPropertyData instead of calling the typed setter.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public void SetProperty(string propertyName, object value)
        {
            SetPropertyData(propertyName, value);
        }

        /// <summary>
        /// Tracked int keyed "payment_with"; payment_withToString formats the same entry by literal
        /// key.
        /// </summary>
        public int payment_with
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get { return GetProperty<int>(MethodBase.GetCurrentMethod().Name.Substring(4)); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public string payment_withToString()
        {
            return PropertyValueToString("payment_with");
        }
        #endregion

    }
}
