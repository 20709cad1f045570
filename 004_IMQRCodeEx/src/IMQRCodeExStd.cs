/*
 * Loads an image file into a bitmap for the QR finder base class. A PDF, or any path ending in
 * .VI$.TMP, has its first page rasterized first. A COM-visible wrapper then exposes loading, code
 * checks and barcode creation and printing. The wrapper keeps one finder and reuses it across Load
 * calls, while creation, printing and length checks each use a fresh unloaded finder. Load must
 * come before IsCode or ContainsCode, which return false until then. Failures come back as null,
 * false or -1 rather than as exceptions.
 */
using System;
using System.Drawing;
using System.IO;
using ceTe.BelleTor.Rasterizer;
using System.Runtime.InteropServices;

namespace IMQRCodeEx
{
    /// <summary>
    /// Load and Dispose are declared with new, so they run only through a QRFinderEx reference, not
    /// through an IMQRCode.QRFinder one.
    /// </summary>
    public class QRFinderEx : IMQRCode.QRFinder
    {
        public QRFinderEx(string path, string extention = "")
        {
            // An empty path builds a finder with no bitmap, which the wrapper's print and
            // length-check methods rely on.
            if (!string.IsNullOrEmpty(path))
            {
                Load(path, extention);
            }
        }
        public new void Load(string path, string extention = "")
        {
            // The previous bitmap is released before a new one replaces it, so repeated loads do
            // not hold earlier images.
            if (_bmp != null)
            {
                _bmp.Dispose();
                _bmp = null;
            }
            _strFileName = path;
            // Only a derived extension is uppercased; a caller-supplied "pdf" fails the
            // case-sensitive compare below and goes to the image branch.
            if (string.IsNullOrEmpty(extention))
            {
                extention = Tools.FSTools.GetExtention(path).ToUpperInvariant();
            }

            // For example, "scan.VI$.TMP" has the derived extension "TMP" yet still takes the PDF
            // branch because of its suffix.
            if (extention.CompareTo("PDF") == 0 || path.ToUpperInvariant().EndsWith(".VI$.TMP"))// we need to convert PDF format to a image format because our code uses image files and not PDF.
            {
                try
                {
                    // This may be null when the PDF has no pages or conversion fails, leaving no
                    // bitmap loaded.
                    _bmp = Tools.PdfTools.GetBitmapFromPDF(path);
                }
                catch (System.SystemException)
                {

                }
                catch
                {

                }
            }
            else
            {
                try
                {
                    // If this throws, no bitmap stays loaded, as on the PDF branch when a
                    // conversion fails.
                    _bmp = (Bitmap)Bitmap.FromFile(path);
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// The bitmap is released but _bmp still refers to it until the next Load replaces it.
        /// </summary>
        public new void Dispose()
        {
            if (_bmp != null)
            {
                _bmp.Dispose();
            }
        }
    }
}

namespace IMQRCodeEx.Tools
{
    public class PdfTools
    {
        // because the BelleTor project was available only in System.Drawing format (and HBitmap), and because our project uses System.Drawing.Bitmap,
        //we did need to make extra conversion action
        public static Bitmap GetBitmapFromPDF(string pdf)
        {
            try
            {
                ceTe.BelleTor.Rasterizer.PdfRasterizer pdfr = new ceTe.BelleTor.Rasterizer.PdfRasterizer(pdf);
                if (pdfr.Pages.Count > 0)//our PDF can only contain 1 page (at least for Tags)
                {
                    byte[] contentStream = pdfr.Pages[0].Draw(ceTe.BelleTor.Rasterizer.ImageFormat.Jpeg, (ceTe.BelleTor.Rasterizer.ImageSize.Dpi96));

                    Bitmap imBitmap = BytesToBitmap(contentStream);

                    // The rasterizer is disposed only after the bytes are decoded into a bitmap.
                    pdfr.Dispose();
                    return imBitmap;
                }
            }
            catch (System.ArgumentException)
            {
            }
            catch (System.SystemException)
            {
            }
            return null;
        }
        public static Bitmap BytesToBitmap(byte[] byteArray)// because the BelleTor project was available only in System.Drawing format (and HBitmap), and because our project uses System.Drawing.Bitmap, we did need to make extra conversion action
        {
            Bitmap img = null;

            try
            {
                // The stream is left open because an Image created by FromStream needs its stream
                // for the image's lifetime.
                MemoryStream ms = new MemoryStream(byteArray);
                img = (Bitmap)Bitmap.FromStream(ms);
            }
            catch
            {
            }

            return img;
        }
    }
}

namespace IMQRCodeEx
{
    /// <summary>
    /// Holds at most one loaded finder for COM callers; Unload drops it, while Dispose keeps it for
    /// reuse.
    /// </summary>
    [Guid("91cc4d74-41ba-4714-af56-5d10816eb323")]
    [ComVisible(true)]
    public class QRFinderExWrapper : IQRFinderExWrapper
    {
        QRFinderEx _QRFinderEx;
        /// <summary>
        /// Cleared and then set by PrintBarCode, so it describes only the most recent print call.
        /// </summary>
        public string PrintErrorMsg { get { return _strPrintErrorMsg; } set { _strPrintErrorMsg = value; } }
        string _strPrintErrorMsg = "";
        public QRFinderExWrapper()
        {
        }
        /// <summary>
        /// The loaded bitmap is released before the reference is dropped.
        /// </summary>
        public void Unload()
        {
            // Setting the field to null makes the next Load construct a new finder.
            if (_QRFinderEx != null)
            {
                _QRFinderEx.Dispose();
                _QRFinderEx = null;
            }
        }
        /// <summary>
        /// The first call constructs and loads; later calls reload the same finder, which releases
        /// its previous bitmap.
        /// </summary>
        public void Load(string path, string extention = "")
        {
            if (_QRFinderEx == null)
            {
                _QRFinderEx = new QRFinderEx(path, extention);
            }
            else
            {
                _QRFinderEx.Load(path, extention);
            }
        }
        public bool IsCode(string str)
        {
            if (_QRFinderEx == null)
            {
                return false;
            }
            return _QRFinderEx.IsCode(str);
        }
        /// <summary>
        /// indexIncrement passes by reference to the finder, so any update it makes reaches the COM
        /// caller.
        /// </summary>
        public bool ContainsCode(string str, int barcodetype, bool bCheckWithFindNoCase, ref uint indexIncrement)
        {
            if (_QRFinderEx == null)
            {
                return false;
            }
            return _QRFinderEx.ContainsCode(str, barcodetype, bCheckWithFindNoCase, ref indexIncrement);
        }
        /// <summary>
        /// Unlike Unload, the finder is kept, so a later Load reloads into that same instance.
        /// </summary>
        public void Dispose()
        {
            if (_QRFinderEx != null)
            {
                _QRFinderEx.Dispose();
            }
        }

        public bool createBarCode(string strFile, string strTextToEncode, int imageHeight, int imageWidth, int BarCodeType, bool bPrintWithText, int _QRCodeErrorCorrection = 4, string strTextToAdd = "")
        {
            try
            {
                // This is a static base call, so it works even when nothing has been loaded; an
                // exception becomes false.
                return IMQRCode.QRFinder.createBarCode(strFile, strTextToEncode, imageHeight, imageWidth, BarCodeType, bPrintWithText, _QRCodeErrorCorrection, strTextToAdd);
            }
            catch
            {
            }

            return false;
        }
        public bool PrintBarCode(double PageWidth, double PageHeight, double PageMarginTop, double PageMarginBottom, double PageMarginLeft, double PageMarginRight, int nbImagePerColumn, int nbImagePerRow, string strTextToEncode, ref int nIncrement, int BarCodeType, bool bPrintWithText, int nbPageToPrint, int QRCodeErrorCorrection = 4, string strTextToAdd = "")
        {
            try
            {
                PrintErrorMsg = "";
                // A temporary finder with no image is enough for printing and is disposed once its
                // message is copied out.
                QRFinderEx qrF = new QRFinderEx("", "");

                bool bret = qrF.PrintBarCode(PageWidth, PageHeight, PageMarginTop, PageMarginBottom, PageMarginLeft, PageMarginRight, nbImagePerColumn, nbImagePerRow, strTextToEncode, ref nIncrement, BarCodeType, bPrintWithText, nbPageToPrint, QRCodeErrorCorrection, strTextToAdd);
                // If PrintBarCode throws, this copy is skipped and PrintErrorMsg stays as the
                // empty string set above.
                PrintErrorMsg = qrF.PrintErrorMsg;
                qrF.Dispose();

                return bret;
            }
            catch
            {
            }

            return false;
        }
        public int CheckTextLengthInBarCode(double PageWidth, double PageHeight, double PageMarginTop, double PageMarginBottom, double PageMarginLeft, double PageMarginRight, int nbImagePerColumn, int nbImagePerRow, string strTextToEncode, ref int nIncrement, int BarCodeType, bool bPrintWithText, int QRCodeErrorCorrection = 4, string strTextToAdd = "")
        {
            try
            {
                QRFinderEx qrF = new QRFinderEx("", "");

                int nret = qrF.CheckTextLengthInBarCode(PageWidth, PageHeight, PageMarginTop, PageMarginBottom, PageMarginLeft, PageMarginRight, nbImagePerColumn, nbImagePerRow, strTextToEncode, ref nIncrement, BarCodeType, bPrintWithText, QRCodeErrorCorrection, strTextToAdd);
                qrF.Dispose();

                return nret;
            }
            catch
            {
            }

            // -1 is returned only when the call throws.
            return -1;
        }
    }
}

namespace IMQRCodeEx.Tools
{
    public class FSTools
    {
        /// <summary>
        /// Returns the text after the last dot. For example, "scan.pdf" gives "pdf" and "name."
        /// gives "". A dot in a folder name counts too, so "C:\dir.v2\file" gives "v2\file". A path
        /// with no dot is returned whole.
        /// </summary>
        public static string GetExtention(string path)
        {
            int iDot = path.LastIndexOf(".");
            if (iDot > -1)
            {
                return path.Substring(iDot + 1, path.Length - (iDot + 1));
            }
            return path;
        }
    }
}

namespace IMQRCodeEx
{
    /// <summary>
    /// The COM contract the wrapper implements, with the same default parameter values.
    /// </summary>
    [Guid("8df6cd5f-ea13-499d-987a-d6d9f45edab7")]
    [ComVisible(true)]
    public interface IQRFinderExWrapper
    {
        void Load(string path, string extention = "");
        bool IsCode(string str);
        void Dispose();
        void Unload();
        bool createBarCode(string strFile, string strTextToEncode, int imageHeight, int imageWidth, int BarCodeType, bool bPrintWithText, int _QRCodeErrorCorrection = 4, string strTextToAdd = "");
        bool ContainsCode(string str, int barcodetype, bool bCheckWithFindNoCase, ref uint indexIncrement);
        bool PrintBarCode(double PageWidth, double PageHeight, double PageMarginTop, double PageMarginBottom, double PageMarginLeft, double PageMarginRight, int nbImagePerColumn, int nbImagePerRow, string strTextToEncode, ref int nIncrement, int BarCodeType, bool bPrintWithText, int nbPageToPrint, int QRCodeErrorCorrection = 4, string strTextToAdd = "");
        int CheckTextLengthInBarCode(double PageWidth, double PageHeight, double PageMarginTop, double PageMarginBottom, double PageMarginLeft, double PageMarginRight, int nbImagePerColumn, int nbImagePerRow, string strTextToEncode, ref int nIncrement, int BarCodeType, bool bPrintWithText, int QRCodeErrorCorrection = 4, string strTextToAdd = "");
        string PrintErrorMsg { get; set; }
    }
}
