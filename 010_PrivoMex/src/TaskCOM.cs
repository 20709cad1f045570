/*
 * Wraps an SDK task (COMTask) in a COM-visible class. The internal constructor copies members with
 * Tools.CopyOmToCom and converts each missing invoice to MissingInvoiceCOM. Nullable ints are
 * paired with methods that pass them to Tools.NullableToString, and the invoice array is also
 * offered wrapped in an ArrayCOM.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using COMTask = ObdaLin.Connect.SDK.Client.OM.Task;

namespace PrivoMex
{
    /// <summary>
    /// With AutoDual the generated class interface follows member declaration order, so adding,
    /// removing or reordering public members changes the layout that early-bound COM clients rely
    /// on. The fixed Guid keeps the class identity the same across registrations.
    /// </summary>
    [ComVisible(true)]
    [Guid("25E12861-5967-45B8-9970-31853735E14B")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class TaskCOM
    {
        public int id { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }
        /// <summary>
        /// id is a plain int and converts implicitly to int? for the shared helper.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public string idToString() { return Tools.NullableToString(id); }

        public String name { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }
        public String description { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }

        public String date { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }

        /// <summary>
        /// Unlike the string properties, these nullable properties carry no PreserveSig attributes.
        /// Each one has a companion method that returns it through Tools.NullableToString.
        /// </summary>
        public int? status { get; set; }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public String StatusToString() { return Tools.NullableToString(status); }

        public int? assigned_to { get; set; }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public String Assigned_toToString() { return Tools.NullableToString(assigned_to); }

        public int? assigner { get; set; }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public String AssignerToString() { return Tools.NullableToString(assigner); }

        public int? document_id { get; set; }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public String Document_idToString() { return Tools.NullableToString(document_id); }

        public MissingInvoiceCOM[] missing_invoices { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ArrayCOM Missing_invoicesArray()
        {
            // Each call builds a new ArrayCOM around whatever array missing_invoices holds at that
            // moment.
            return new ArrayCOM(missing_invoices);
        }

        /// <summary>
        /// COM activation needs a public parameterless constructor, and this one leaves every
        /// property at its default.
        /// </summary>
        public TaskCOM() { }
        internal TaskCOM(COMTask task)
        {
            // Members come from CopyOmToCom first. missing_invoices is then reassigned below, so
            // it always ends up non-null and is empty when the task has no missing invoices.
            Tools.CopyOmToCom<TaskCOM>(this, task);

            //copy missing_invoices
            List<MissingInvoiceCOM> missingInvoiceList = new List<MissingInvoiceCOM>();
            if (task.missing_invoices != null) { 
                foreach (var invoice in task.missing_invoices)
                {
                    missingInvoiceList.Add(new MissingInvoiceCOM(invoice));
                }
            }
            missing_invoices = missingInvoiceList.ToArray();
        }

        /// <summary>
        /// The finalizer only drops the array reference.
        /// </summary>
        ~TaskCOM()
        {
            missing_invoices = null;

        }
    }
}
