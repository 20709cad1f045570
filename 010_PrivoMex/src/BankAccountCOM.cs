/*
 * Exposes a bank account to COM clients as read/write properties. The internal constructor fills
 * them from an SDK BankAccount through Tools.CopyOmToCom, and the parameterless one leaves them at
 * their defaults. The nullable integer fields have companion methods that return a string built by
 * Tools.NullableToString. This lets a client read them without handling Nullable<int> itself.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ObdaLin.Connect.SDK.Client;
using ObdaLin.Connect.SDK.Client.OM;
using ArrayCOM = PrivoMex.ArrayCOM;

namespace PrivoMex
{
    /// <summary>
    /// Objet de circonstance pour COM BankAccount <br/>
    /// <br/>
    /// Il est nécessaire pour la communication avec COM ...
    /// </summary>
    [Guid("43DB1F71-600B-43D7-8AA9-998F2DF5E93A")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class BankAccountCOM
    {
        private int? _id;
        public int? id
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return _id; }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { _id = value; }
        }

        /// <summary>
        /// Reads through the id property, so the result reflects any value set after construction.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public string idToString()
        {
            return Tools.NullableToString(id);
        }

        private string _name;
        public string name
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return _name; }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { _name = value; }
        }

        private string _iban;
        public string iban
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return _iban; }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { _iban = value; }
        }

        private string _bic;
        public string bic
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return _bic; }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { _bic = value; }
        }

        /// <summary>
        /// Montant total des paiements sur le compte [online, nullable]
        /// </summary>
        public int? total_payment { get; set; }
        /// <summary>
        /// total_payment is an auto-property, while the other members have explicit backing fields.
        /// This companion reads it the same way idToString reads id.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public string Total_paymentToString()
        {
            return Tools.NullableToString(total_payment);
        }

        private bool _is_visible;
        public bool is_visible
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return _is_visible; }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { _is_visible = value; }
        }

        /// <summary>
        /// COM activation creates instances with no arguments, so this public parameterless
        /// constructor is needed.
        /// </summary>
        public BankAccountCOM()
        {

        }
        internal BankAccountCOM(BankAccount bank)
        {
            // The generic argument names this class as the target type. Which members are copied,
            // and how their names are matched, is decided inside Tools.CopyOmToCom.
            Tools.CopyOmToCom<BankAccountCOM>(this, bank);
        }
    }
}
