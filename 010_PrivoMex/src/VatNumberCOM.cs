/*
 * COM-visible VAT number record with id, iban and bic, offering three constructors: one copies
 * from an SDK Invoice VatNumber, one creates an empty record, and one sets only the id.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using OMVatNumber = ObdaLin.Connect.SDK.Client.OM.Document.Invoice.VatNumber;

namespace PrivoMex
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [Guid("8A701003-2DC4-47D2-9D23-E030CF6369AA")]

    public class VatNumberCOM
    {
        public string id { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }
        public string iban { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }
        public string bic { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }

        /// <summary>
        /// Unlike the copying constructors of the other wrappers, this one is public;
        /// Tools.CopyOmToCom fills the fields.
        /// </summary>
        public VatNumberCOM(OMVatNumber vat)
        {
            Tools.CopyOmToCom(this, vat);
        }

        public VatNumberCOM() { }
        /// <summary>
        /// Sets only id, so iban and bic remain null.
        /// </summary>
        public VatNumberCOM(string id)
        {
            this.id = id;
        }
    }
}
