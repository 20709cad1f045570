/*
 * Wraps one page of an open native document, loading the native page handle lazily on first use
 * and caching the page width and height after their first query. Both size properties go through
 * FpdfPage, so reading either one opens the page if needed. Closing nulls the handle, so a later
 * access reloads it.
 */
namespace ceTe.BelleTor.Rasterizer
{
    public partial class InputPdfPage
    {
        unsafe void* fpdfPage;
        double? height;
        double? width;
        unsafe void* fpdfDoc;
        int pageIndex;

        public unsafe double Height
        {
            get
            {
                if (height == null)
                    height = Module1.FPDF_GetPageHeight_(this.FpdfPage);
                return (double)height;
            }
        }

        public unsafe double Width
        {
            get
            {
                if (width == null)
                    width = Module1.FPDF_GetPageWidth_(this.FpdfPage);
                return (double)width;
            }
        }

        unsafe void CloseFpdfPage()
        {
            if (fpdfPage != null)
            {
                Module1.FPDF_ClosePage(fpdfPage);
                // Nulling the handle makes repeated closes do nothing and lets FpdfPage reload the
                // page on its next access.
                fpdfPage = null;
            }
        }

        unsafe void CloseFpdfPageOnFinalizer()
        {
            if (fpdfPage != null)
            {
                Module1.FPDF_ClosePage(fpdfPage);
                fpdfPage = null;
            }
        }

        unsafe internal InputPdfPage(void* doc, int pageIndex)
        {
            fpdfPage = null;
            this.fpdfDoc = doc;
            this.pageIndex = pageIndex;
        }

        unsafe internal void* FpdfPage
        {
            get
            {
                if (fpdfPage == null)
                {
                    fpdfPage = Module1.FPDF_LoadPage_(fpdfDoc, pageIndex);
                    // A null handle from the loader means the page could not be opened, and
                    // nothing is cached in that case.
                    if (fpdfPage == null)
                        throw new PdfRasterizerException("Unable to open the PDF file");
                }
                return fpdfPage;
            }
        }
    }
}
