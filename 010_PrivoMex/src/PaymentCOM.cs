/*
 * COM-visible payment details that can be filled from either of two SDK payment types, the one
 * nested in DocumentLightweight or the one in Document. Each type has its own internal
 * constructor, and both delegate to Tools.CopyOmToCom. COM callers get the nullable amount and
 * bank account id as strings from their ToString companions.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace PrivoMex
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [Guid("F000498C-AFCF-4D0B-BF3D-5156237BF78A")]
    public class PaymentCOM
    {
        public string beneficiary { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }
        public string iban { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }
        public string bic { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }
        public string reference { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }
        public string reference_format { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }
        public int? amount { get; set; }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public string AmountToString() => Tools.NullableToString(amount);
        public string pay_on_date { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }
        public int? bank_account_id { get; set; }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public string Bank_account_idToString() => Tools.NullableToString(bank_account_id);

        public PaymentCOM() { }

        internal PaymentCOM(ObdaLin.Connect.SDK.Client.OM.DocumentLightweight.Payment payment)
        {
            // A null payment leaves every property at its default: strings stay null, the nullable
            // numbers stay without a value, and nothing is passed to the copy helper.
            if (payment == null) return;
            Tools.CopyOmToCom(this, payment);
        }

        internal PaymentCOM(ObdaLin.Connect.SDK.Client.OM.Document.Payment payment)
        {
            if (payment == null) return;
            Tools.CopyOmToCom(this, payment);
        }
    }
}
