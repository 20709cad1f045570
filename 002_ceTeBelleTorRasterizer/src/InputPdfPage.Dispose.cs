/*
 * Implements the dispose pattern: public Dispose takes the explicit cleanup path and suppresses
 * finalization, while a false flag selects a separate finalizer-time cleanup.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace ceTe.BelleTor.Rasterizer
{
    public partial class InputPdfPage : IDisposable
    {
        [HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
                this.CloseFpdfPage();
            else
            {
                this.CloseFpdfPageOnFinalizer();
            }
        }

        public void Dispose()
        {
            Dispose(true);

            // Without this, a finalizer could still run on a page that is already disposed.
            GC.SuppressFinalize(this);
        }
    }
}
