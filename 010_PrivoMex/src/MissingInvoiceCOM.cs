/*
 * A COM-visible copy of a missing-invoice record from the SDK's Task object model. The Guid and
 * the AutoDual class interface fix how COM clients bind to it. Because AutoDual exposes members in
 * declaration order, reordering or inserting members changes the interface clients see. The
 * internal constructor fills the fields through Tools.CopyOmToCom. The parameterless public
 * constructor lets COM create an empty instance.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using COMTask = ObdaLin.Connect.SDK.Client.OM.Task;

namespace PrivoMex
{
    [ComVisible(true)]
    [Guid("077B7D87-BE5A-4F1E-99A4-BA6052884A7E")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class MissingInvoiceCOM
    {
        public int id { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }
        /// <summary>
        /// Gives the id as a string through the same Tools.NullableToString helper that the
        /// nullable fields use, so callers get one consistent text form.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public String idToString() { return Tools.NullableToString(id); }
        public String name { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }
        public String date { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }
        public string currency { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }

        public String created_at { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }

        public String updated_at { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }

        public String journal { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }

        public String comment { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }

        /// <summary>
        /// The nullable fields carry no PreserveSig attribute. Each has a matching ToString method
        /// below that returns its value as text through Tools.NullableToString.
        /// </summary>
        public int? document_id { get; set; }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public String Document_idToString() { return Tools.NullableToString(document_id); }

        public double? amount { get; set; }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public String AmountToString() { return Tools.NullableToString(amount); }

        public MissingInvoiceCOM() { }

        internal MissingInvoiceCOM(COMTask.MissingInvoice invoice)
        {
            // Only fields that CopyOmToCom carries over are filled; anything it does not copy
            // keeps its default value.
            Tools.CopyOmToCom<MissingInvoiceCOM>(this, invoice);
        }
    }
}
