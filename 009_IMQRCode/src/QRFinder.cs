/*
 * Makes barcode and QR code label images, and checks whether a scanned image holds a code with a
 * given text. On the output side, PrintBarCode stores page, grid and text settings in fields and
 * lets the user pick a printer. Each Print call then raises pdoc_PrintPage, which lays a grid of
 * labels over the page, builds each one with createBarCodeBitmap and advances the shared
 * _nIncrement counter. CheckTextLengthInBarCode runs the same sizing without printing to learn how
 * much text fits, and createBarCode writes one framed label to a file. On the input side,
 * ContainsCode and IsCode scale _bmp to at most 1000 pixels wide and call CheckCodeRotation, which
 * first tries a blob-based locator (QR finder squares or Code 128 edge regions) that crops,
 * deskews and cleans candidates, then falls back to ZXing on the whole image at small rotations,
 * with IsString judging every decoded text and _debugImageInformation collecting a tab-separated
 * trace of which attempt matched.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using ZXing;
using AForge.Imaging;
using AForge.Imaging.Filters;
using AForge.Math.Geometry;

namespace IMQRCode
{
    /// <summary>
    /// Instances hold one image for detection plus the settings of the last sizing or print call;
    /// the static builders need no instance at all.
    /// </summary>
    public class QRFinder
    {
        /// <summary>
        /// The image that ContainsCode and IsCode examine; null makes both return false, and while
        /// a check runs it may be swapped for a scaled copy.
        /// </summary>
        protected Bitmap _bmp;
        /// <summary>
        /// Takes effect only when both _strDebugPath and _strFileName are non-empty; otherwise the
        /// blob detectors set it back to false for the rest of this instance's life.
        /// </summary>
        public bool _bDebugMode;
        /// <summary>
        /// Used only to name the debug folder and the debug bitmaps written in debug mode.
        /// </summary>
        protected string _strFileName;
        /// <summary>
        /// When true, CheckCodeRotation tries only the positive rotation angles and skips the
        /// negative ones.
        /// </summary>
        public bool _bFastMode;
        /// <summary>
        /// Tab-separated trace: the blob count, then a tab for each failed attempt and an X at the
        /// attempt that matched; each blob detector call starts it afresh.
        /// </summary>
        public string _debugImageInformation;

        /// <summary>
        /// These defaults are overwritten, with the arguments multiplied by ten, by both
        /// CheckTextLengthInBarCode and PrintBarCode before anything reads them.
        /// </summary>
        private double _PageWidth = 210; // in mm
        private double _PageHeight = 297; // in mm
        private double _PageMarginTop = 0; // in mm
        private double _PageMarginBottom = 0; // in mm
        private double _PageMarginLeft = 0; // in mm
        private double _PageMarginRight = 0; // in mm
        /// <summary>
        /// Base text of every printed label; pdoc_PrintPage appends the counter to it.
        /// </summary>
        private String _strTextToEncode = "IndexMe";
        /// <summary>
        /// Label counter: -1 means nothing is appended, any other value is appended as six digits
        /// and advanced once per label.
        /// </summary>
        private int _nIncrement = -1;
        /// <summary>
        /// Last error text, exposed through PrintErrorMsg.
        /// </summary>
        private String _strPrintErrorMsg = "";
        private int _BarCodeType = 0; // 0 = QRCode, 1 = BarCode 128
        /// <summary>
        /// The builders send every value other than 0, 1 and 2, including the default 4, to ZXing
        /// as level H.
        /// </summary>
        private int _QRCodeErrorCorrection = 4; // 0 = 7%, 1 = 15%, 2 = 25%, 3 = 30%, 4 = High (calcul automatically the error code)
        /// <summary>
        /// When true, the builders draw the texts above and below the code on a white canvas
        /// instead of returning the bare code.
        /// </summary>
        private bool _bPrintWithText = false;
        /// <summary>
        /// Optional extra line drawn above the code; empty means no top line and no space reserved
        /// for it in createBarCode.
        /// </summary>
        private String _strTextToAdd = "";

        /// <summary>
        /// Divides the page width, so it counts the labels placed side by side in one row.
        /// </summary>
        private int _nbImagePerColumn; //nb image per column
        /// <summary>
        /// Divides the page height, so it counts the labels stacked down the page.
        /// </summary>
        private int _nbImagePerRow; // nb image per row

        /// <summary>
        /// Label size, in hundredths of an inch when set by CheckTextLengthInBarCode and in
        /// millimetres when set by pdoc_PrintPage.
        /// </summary>
        private double _nWidthLabel = 0;
        private double _nHeightLabel = 0;

        /// <summary>
        /// Incremented by Read after each decode attempt that does not end in one of its caught
        /// exceptions.
        /// </summary>
        private int index;

        /// <summary>
        /// Leaves _bmp null, so ContainsCode and IsCode return false until an image is supplied.
        /// </summary>
        public QRFinder()
        {
        }

        /// <summary>
        /// Keeps a reference to the caller's bitmap; ContainsCode and IsCode put this same
        /// reference back after a check, so the caller still owns it.
        /// </summary>
        public QRFinder(Bitmap bmp)
        {
            _bmp = bmp;    
        }

        /// <summary>
        /// Renders one code and saves it to imagePath, returning false on any exception. It differs
        /// from createBarCodeBitmap: the font is sized in points, 20 pixels of height are always
        /// kept free, and the text version gets a double frame.
        /// </summary>
        public static bool createBarCode(String imagePath, String strTextToEncode, int imageHeight, int imageWidth, int BarCodeType, bool bPrintWithText, int _QRCodeErrorCorrection = 4, String strTextToAdd = "")
        {
            try
            {
                // The first font size is 10% of the image height, taken as points; a 200-pixel
                // image gives 20.
                ZXing.BarcodeWriter barcodeRenderer = new ZXing.BarcodeWriter(); int nFontSize = imageHeight * 10 / 100;
                // From here nFontSize holds font.Height, the line spacing in pixels, so all later
                // offsets are in pixels.
                Font font = new Font("Arial", nFontSize); nFontSize = font.Height;
                // The code area keeps 50 pixels of width and 20 of height free; e.g. 300x200 gives
                // 250x180 before text rows are taken off.
                int nWidthQRCode = imageWidth - 50; int nHeightQRCode = imageHeight - 20;
                // The encoded text always costs one line height plus one pixel, and strTextToAdd
                // one more line only when present; with a 20-pixel line and both texts, 180
                // becomes 139.
                if (bPrintWithText == true)
                    nHeightQRCode = nHeightQRCode - nFontSize - 1 - (String.IsNullOrEmpty(strTextToAdd) == true ? 0 : nFontSize);
                // Margin 0 removes ZXing's quiet zone, and PureBarcode keeps ZXing from printing
                // the content under a 1D code, since any text is drawn here instead.
                ZXing.Common.EncodingOptions encodingOptions = new ZXing.Common.EncodingOptions { Width = nWidthQRCode, Height = nHeightQRCode, Margin = 0, PureBarcode = true };

                barcodeRenderer.Options = encodingOptions;
                // Type 1 selects Code 128; every other value gives a QR code.
                if (BarCodeType == 1)
                    barcodeRenderer.Format = ZXing.BarcodeFormat.CODE_128;
                else
                {
                    barcodeRenderer.Format = ZXing.BarcodeFormat.QR_CODE;
                    // Error-correction mapping: 0 gives L, 1 gives M, 2 gives Q, and 3 or any
                    // other value gives H.
                    switch (_QRCodeErrorCorrection)
                    {
                        case 0:
                            encodingOptions.Hints.Add(ZXing.EncodeHintType.ERROR_CORRECTION, ZXing.QrCode.Internal.ErrorCorrectionLevel.L); break;
                        case 1:
                            encodingOptions.Hints.Add(ZXing.EncodeHintType.ERROR_CORRECTION, ZXing.QrCode.Internal.ErrorCorrectionLevel.M); break;
                        case 2:
                            encodingOptions.Hints.Add(ZXing.EncodeHintType.ERROR_CORRECTION, ZXing.QrCode.Internal.ErrorCorrectionLevel.Q); break;
                        case 3:
                        default:
                            encodingOptions.Hints.Add(ZXing.EncodeHintType.ERROR_CORRECTION, ZXing.QrCode.Internal.ErrorCorrectionLevel.H); break;
                    }
                }
                
                // With the BitmapRenderer, Write returns a GDI+ Bitmap; any exception from
                // encoding ends in the catch and a false result.
                barcodeRenderer.Renderer = new ZXing.Rendering.BitmapRenderer();
                barcodeRenderer.Options = encodingOptions;
                Bitmap bitmapImg = barcodeRenderer.Write(strTextToEncode);
                if (bPrintWithText == true)
                {
                    // The text layout is drawn on a canvas of the full image size, filled white
                    // first because a new Bitmap starts out transparent.
                    Bitmap bitmap = new Bitmap(imageWidth, imageHeight);
                    Graphics graphics = Graphics.FromImage(bitmap);
                    SolidBrush whiteBrush = new SolidBrush(Color.White);
                    graphics.FillRectangle(whiteBrush, 0, 0, imageWidth, imageHeight);
                    graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

                    if (String.IsNullOrEmpty(strTextToAdd) == false)
                    {
                        RectangleF rectf = new RectangleF(0, 0, imageWidth, imageHeight); // position for text (upper left)
                        SizeF sizeF = graphics.MeasureString(strTextToAdd, font);
                        // Characters are dropped from the end until the text fits the image width;
                        // a text that never fits shrinks to empty and is then not drawn.
                        while (sizeF.Width > imageWidth && String.IsNullOrEmpty(strTextToAdd) == false)
                        {
                            strTextToAdd = strTextToAdd.Substring(0, strTextToAdd.Length - 1);
                            sizeF = graphics.MeasureString(strTextToAdd, font);
                        }
                        if (String.IsNullOrEmpty(strTextToAdd) == false)
                        {
                            // The top line sits 5 pixels down and is centred by its measured
                            // width; a 180-wide text on a 300-wide image starts at X 60.
                            rectf.Y = 5;
                            rectf.X = (imageWidth - sizeF.Width) / 2;
                            graphics.DrawString(strTextToAdd, font, System.Drawing.Brushes.Black, rectf);
                        }
                    }

                    // The code is centred horizontally and starts 5 pixels down, one line height
                    // lower when a top text is still left after trimming.
                    graphics.DrawImage(bitmapImg, ((imageWidth - bitmapImg.Width) / 2), 5 + (String.IsNullOrEmpty(strTextToAdd) == true ? 0 : nFontSize));
                    
                    if (String.IsNullOrEmpty(strTextToEncode) == false)
                    {
                        // The bottom line starts one line height plus 5 pixels above the bottom
                        // edge.
                        RectangleF rectf2 = new RectangleF(1, imageHeight - nFontSize - 5, imageWidth, imageHeight); // position for text (upper left)
                        SizeF sizeF = graphics.MeasureString(strTextToEncode, font);
                        // Same trimming from the end as the top text, against the full image
                        // width.
                        while (sizeF.Width > imageWidth && String.IsNullOrEmpty(strTextToEncode) == false)
                        {
                            strTextToEncode = strTextToEncode.Substring(0, strTextToEncode.Length - 1);
                            sizeF = graphics.MeasureString(strTextToEncode, font);
                        }
                        if (String.IsNullOrEmpty(strTextToEncode) == false)
                        {
                            rectf2.X = (imageWidth - sizeF.Width) / 2;
                            graphics.DrawString(strTextToEncode, font, System.Drawing.Brushes.Black, rectf2);
                        }
                    }

                    // draw border
                    Pen border = new Pen(Color.Black, 2); 
                    // The 2-pixel frame is drawn on the edges and again one pixel inside, because
                    // half of a 2-pixel line laid on an edge falls off the canvas.
                    graphics.DrawLine(border, new Point(0, 0), new Point(0, imageHeight));
                    graphics.DrawLine(border, new Point(0, 0), new Point(imageWidth, 0));
                    graphics.DrawLine(border, new Point(imageWidth, 0), new Point(imageWidth, imageHeight));
                    graphics.DrawLine(border, new Point(0, imageHeight), new Point(imageWidth, imageHeight));

                    graphics.DrawLine(border, new Point(1, 1), new Point(1, imageHeight - 1));
                    graphics.DrawLine(border, new Point(1, 1), new Point(imageWidth - 1, 1));
                    graphics.DrawLine(border, new Point(imageWidth - 1, 1), new Point(imageWidth - 1, imageHeight - 1));
                    graphics.DrawLine(border, new Point(1, imageHeight - 1), new Point(imageWidth - 1, imageHeight - 1));

                    // The Graphics is flushed and released before saving, and both bitmaps are
                    // disposed once the file is written.
                    graphics.Flush();
                    graphics.Dispose();

                    bitmap.Save(imagePath);

                    bitmapImg.Dispose();
                    bitmap.Dispose();
                }
                else
                {
                    // Without text the raw ZXing bitmap is saved at the size ZXing produced.
                    bitmapImg.Save(imagePath);
                    bitmapImg.Dispose();
                }
                return true;
            }
            catch (InvalidCastException)
            { return false; }
            catch (Exception)
            { return false; }
            catch { return false; }
        }

        /// <summary>
        /// Returns a pixel-sized font in the first style the family supports, trying Regular, Bold,
        /// Italic and then Bold Italic, or null when none is available. A family that is not
        /// installed makes the FontFamily constructor throw instead of returning null.
        /// </summary>
        protected static Font GetFont(string fontFamilyName, float fontsize)
        {
            using (FontFamily fontFam = new FontFamily(fontFamilyName))
            {
                if (fontFam.IsStyleAvailable(FontStyle.Regular)) return GetFont(fontFamilyName, fontsize, FontStyle.Regular, GraphicsUnit.Pixel);
                else if (fontFam.IsStyleAvailable(FontStyle.Bold)) return GetFont(fontFamilyName, fontsize, FontStyle.Bold, GraphicsUnit.Pixel);
                else if (fontFam.IsStyleAvailable(FontStyle.Italic)) return GetFont(fontFamilyName, fontsize, FontStyle.Italic, GraphicsUnit.Pixel);
                else if (fontFam.IsStyleAvailable(FontStyle.Bold | FontStyle.Italic)) return GetFont(fontFamilyName, fontsize, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Pixel);
                return null;
            }
        }

        /// <summary>
        /// Provides an instance of System.Drawing.Font with the style and size desired.
        /// </summary>
        /// <param name="fontFamilyName">Font Family name. Should be on the machine.</param>
        /// <param name="fontsize">Size of font.</param>
        /// <param name="fontStyle">Style of Font family.</param>
        /// <param name="unit">GraphicsUnit for the font.</param>
        /// <returns>Instance of Font with all your desired attributes.</returns>
        protected static Font GetFont(string fontFamilyName, float fontsize, FontStyle fontStyle, GraphicsUnit unit)
        {

            return new Font(fontFamilyName, fontsize, fontStyle, unit);
        }

        /// <summary>
        /// Builds a label image in memory; pdoc_PrintPage uses it for each cell and
        /// CheckTextLengthInBarCode to learn how much text fits. The caller owns the result, which
        /// is null when an exception occurs before the text canvas exists. nbMaxCharacter is
        /// written only when a text has to be shortened, so it keeps its incoming value otherwise.
        /// </summary>
        public static Bitmap createBarCodeBitmap(String strTextToEncode, int imageHeight, int imageWidth, int BarCodeType, bool bPrintWithText, 
            ref int nbMaxCharacter, int _QRCodeErrorCorrection = 4, String strTextToAdd = "")
        {
            Bitmap outputBitmap = null;
            try
            {
                // Text is 15% of the image height for Code 128 and 10% for QR, in pixels because
                // GetFont uses GraphicsUnit.Pixel; a 200-pixel image gives 30 or 20.
                ZXing.BarcodeWriter barcodeRenderer = new ZXing.BarcodeWriter(); int nFontSize = imageHeight * (BarCodeType == 1 ? 15 : 10) / 100; // BarCode1D has less than QRCode
                Font font = null;
                if (font == null)
                    font = QRFinder.GetFont("Arial", nFontSize);
                // The second family is tried only when the first returns null, meaning it offers
                // none of the styles GetFont checks.
                if (font == null)
                    font = QRFinder.GetFont("Times New Roman", nFontSize);
                // From here nFontSize is the font's line height in pixels rather than the size
                // requested.
                nFontSize = font.Height;
                // 50 pixels of width are kept free around the code.
                int nWidthQRCode = imageWidth - 50;
                // One text row, or two when strTextToAdd is given, each a line height plus 4
                // pixels, is taken off whether or not bPrintWithText is set; with a 200-pixel
                // image, a 23-pixel line and both texts, 200 - 27 × 2 = 146.
                int nHeightQRCode = imageHeight - ((nFontSize + 4) * (1 + (String.IsNullOrEmpty(strTextToAdd) == true ? 0 : 1))); 

                // Same ZXing settings as createBarCode: no quiet zone and no human-readable line
                // from ZXing.
                ZXing.Common.EncodingOptions encodingOptions = new ZXing.Common.EncodingOptions { Width = nWidthQRCode, Height = nHeightQRCode, Margin = 0, PureBarcode = true };

                barcodeRenderer.Options = encodingOptions;

                if (BarCodeType == 1)
                    barcodeRenderer.Format = ZXing.BarcodeFormat.CODE_128;
                else
                {
                    barcodeRenderer.Format = ZXing.BarcodeFormat.QR_CODE;
                    // Same level mapping as createBarCode, so the default 4 ends up as H.
                    switch (_QRCodeErrorCorrection)
                    {
                        case 0:
                            encodingOptions.Hints.Add(ZXing.EncodeHintType.ERROR_CORRECTION, ZXing.QrCode.Internal.ErrorCorrectionLevel.L); break;
                        case 1:
                            encodingOptions.Hints.Add(ZXing.EncodeHintType.ERROR_CORRECTION, ZXing.QrCode.Internal.ErrorCorrectionLevel.M); break;
                        case 2:
                            encodingOptions.Hints.Add(ZXing.EncodeHintType.ERROR_CORRECTION, ZXing.QrCode.Internal.ErrorCorrectionLevel.Q); break;
                        case 3:
                        default:
                            encodingOptions.Hints.Add(ZXing.EncodeHintType.ERROR_CORRECTION, ZXing.QrCode.Internal.ErrorCorrectionLevel.H); break;
                    }
                }
                
                barcodeRenderer.Renderer = new ZXing.Rendering.BitmapRenderer();
                barcodeRenderer.Options = encodingOptions;
                Bitmap bitmapImg = barcodeRenderer.Write(strTextToEncode);

                // Without text the ZXing bitmap itself becomes the result, with no canvas around
                // it.
                if (bPrintWithText == true)
                {
                    // The text layout uses a white-filled canvas of the full requested size, since
                    // a new Bitmap starts out transparent.
                    outputBitmap = new Bitmap(imageWidth, imageHeight);
                    Graphics graphics = Graphics.FromImage(outputBitmap);
                    SolidBrush whiteBrush = new SolidBrush(Color.White);
                    graphics.FillRectangle(whiteBrush, 0, 0, imageWidth, imageHeight);
                    
                    // les plus performant pour les fonts
                    graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                    graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality; 

                    if (String.IsNullOrEmpty(strTextToAdd) == false)
                    {
                        RectangleF rectf = new RectangleF(0, 0, imageWidth, imageHeight); // position for text (upper left)
                        SizeF sizeF = graphics.MeasureString(strTextToAdd, font);
                        // Each removed character updates nbMaxCharacter, so after the loop it
                        // holds the longest length that fits; a 20-character text that fits at 14
                        // leaves 14.
                        while (sizeF.Width > imageWidth && String.IsNullOrEmpty(strTextToAdd) == false)
                        {
                            strTextToAdd = strTextToAdd.Substring(0, strTextToAdd.Length - 1);
                            sizeF = graphics.MeasureString(strTextToAdd, font);
                            nbMaxCharacter = strTextToAdd.Length;
                        }
                        if (String.IsNullOrEmpty(strTextToAdd) == false)
                        {
                            // The top text sits 2 pixels below the edge and is centred;
                            // TextRenderer draws at integer points, so the position is rounded.
                            rectf.Y = 2;
                            rectf.X = (imageWidth - sizeF.Width) / 2;
                            System.Windows.Forms.TextRenderer.DrawText(graphics, strTextToAdd, font, new Point(Convert.ToInt32(rectf.X), Convert.ToInt32(rectf.Y)), Color.Black);
                        } 
                    }

                    // The code starts 2 pixels down, or below the top text row (line height plus
                    // 2) when a top text remains.
                    graphics.DrawImage(bitmapImg, ((imageWidth - bitmapImg.Width) / 2), 2 + (String.IsNullOrEmpty(strTextToAdd) == true ? 0 : nFontSize + 2));
                    if (String.IsNullOrEmpty(strTextToEncode) == false)
                    {
                        // The bottom text row starts one line height plus 2 pixels above the
                        // bottom edge.
                        RectangleF rectf2 = new RectangleF(1, imageHeight - nFontSize - 2, imageWidth, imageHeight); // position for text (upper left)
                        SizeF sizeF = graphics.MeasureString(strTextToEncode, font);
                        // When both texts are shortened, the length from this later loop is the
                        // one nbMaxCharacter ends with.
                        while (sizeF.Width > imageWidth && String.IsNullOrEmpty(strTextToEncode) == false)
                        {
                            strTextToEncode = strTextToEncode.Substring(0, strTextToEncode.Length - 1);
                            sizeF = graphics.MeasureString(strTextToEncode, font);
                            nbMaxCharacter = strTextToEncode.Length;
                        }
                        if (String.IsNullOrEmpty(strTextToEncode) == false)
                        {
                            rectf2.X = (imageWidth - sizeF.Width) / 2;
                            System.Windows.Forms.TextRenderer.DrawText(graphics, strTextToEncode, font, new Point(Convert.ToInt32(rectf2.X), Convert.ToInt32(rectf2.Y)), Color.Black); 
                        } 
                    } 

                    // The ZXing bitmap is released once it has been drawn onto the canvas.
                    graphics.Flush();
                    graphics.Dispose();
                    bitmapImg.Dispose();
                }
                else
                {
                    // Here the ZXing bitmap is handed to the caller, so it must not be disposed.
                    outputBitmap = bitmapImg;
                }
                return outputBitmap;
            }
            catch (InvalidCastException)
            { return outputBitmap; }
            catch { return outputBitmap; }
        }

        /// <summary>
        /// Returns a QR bitmap of the given pixel size with no quiet zone and no text, copied into
        /// a new Bitmap object.
        /// </summary>
        public static Bitmap createQRCode(String data, int imageHeight, int imageWidth, int _errorCorrection = 3)
        {
            ZXing.BarcodeWriter barcodeWriter = new ZXing.BarcodeWriter();
            ZXing.Common.EncodingOptions encodingOptions = new ZXing.Common.EncodingOptions { Width = imageWidth, Height = imageHeight, Margin = 0 };
            barcodeWriter.Options = encodingOptions;
            barcodeWriter.Options.PureBarcode = true;
            barcodeWriter.Format = ZXing.BarcodeFormat.QR_CODE;
            return new Bitmap(barcodeWriter.Write(barcodeWriter.Encode("indexme")));
        }

        /// <summary>
        /// Prefix for the debug folders; it is joined to a file name without a separator, so it
        /// needs its own trailing separator.
        /// </summary>
        public string _strDebugPath = "";
        /// <summary>
        /// Last error message from CheckTextLengthInBarCode or PrintBarCode; a call that passes
        /// validation clears it first.
        /// </summary>
        public string PrintErrorMsg
        {
            set { _strPrintErrorMsg = value; }
            get { return _strPrintErrorMsg; }
        }

        // function to get the max length of a text towrite in the barcode
        // the calcul is based on the gmage width - margins
        public int CheckTextLengthInBarCode(double PageWidth, double PageHeight, double PageMarginTop, double PageMarginBottom, double PageMarginLeft, double PageMarginRight,
            int nbImagePerColumn, int nbImagePerRow, String strTextToEncode, ref int nIncrement, int BarCodeType,
            bool bPrintWithText, int QRCodeErrorCorrection = 4, String strTextToAdd = "")
        {
            // A zero page size or empty text returns -1 with a message; margins and label counts
            // are not checked here.
            if (PageWidth == 0 || PageHeight == 0 || String.IsNullOrEmpty(strTextToEncode) == true)
            {
                _strPrintErrorMsg = "Invalid parameters";
                return -1;
            }
            
            // Scaled by ten as in PrintBarCode, so a 29.7 page height becomes 297.
            PageWidth = PageWidth * 10;
            PageHeight = PageHeight * 10;
            PageMarginTop = PageMarginTop * 10;
            PageMarginBottom = PageMarginBottom * 10;
            PageMarginLeft = PageMarginLeft * 10;
            PageMarginRight = PageMarginRight * 10;
            _strPrintErrorMsg = "";

            // All settings land in the same fields PrintBarCode fills, so the fields match this
            // call afterwards.
            _PageWidth = PageWidth;
            _PageHeight = PageHeight;
            _PageMarginTop = PageMarginTop;
            _PageMarginBottom = PageMarginBottom;
            _PageMarginLeft = PageMarginLeft;
            _PageMarginRight = PageMarginRight;

            _strTextToEncode = strTextToEncode;
            _nIncrement = nIncrement;
            _BarCodeType = BarCodeType;
            _QRCodeErrorCorrection = QRCodeErrorCorrection;
            _bPrintWithText = bPrintWithText;
            _strTextToAdd = strTextToAdd;

            _nbImagePerColumn = nbImagePerColumn;
            _nbImagePerRow = nbImagePerRow;  

            try
            {
                // Paper size in hundredths of an inch: 297 / 0.254 = 1169.3, rounded to 1169, and
                // a width of 210 gives 827.
                PaperSize ps = new PaperSize("Custom", Convert.ToInt32(PageWidth / 0.254), Convert.ToInt32(PageHeight / 0.254));
                // With zero margins on the paper itself, the page margins act only through the
                // subtractions in the label sizes below.
                Margins margins = new Margins(0, 0, 0, 0);

                try
                {
                    int nHeight = ps.Height; int nTop = margins.Top; int nBottom = margins.Bottom;
                    int nWidth = ps.Width; int nLeft = margins.Left; int nRight = margins.Right;

                    // Label height = (paper height minus the margins, each converted to hundredths
                    // of an inch) / _nbImagePerRow, in integer division; 1169 with no margins and
                    // 8 rows gives 146. A zero count throws DivideByZeroException, which the
                    // generic catch turns into -1.
                    _nHeightLabel = (ps.Height - (_PageMarginTop == 0 ? 0 : Convert.ToInt32(_PageMarginTop / 0.254)) - (_PageMarginBottom == 0 ? 0 : Convert.ToInt32(_PageMarginBottom / 0.254))) / _nbImagePerRow;
                    // The width is worked out the same way; 827 / 3 = 275.
                    _nWidthLabel = (ps.Width - (_PageMarginLeft == 0 ? 0 : Convert.ToInt32(_PageMarginLeft / 0.254)) - (_PageMarginRight == 0 ? 0 : Convert.ToInt32(_PageMarginRight / 0.254))) / _nbImagePerColumn;
                    // create image
                    int nbMaxCharacter = 0;
                    // The trial image is 40 units shorter and 90 narrower than the label, 106 by
                    // 185 in the example, and only the nbMaxCharacter it reports is used.
                    Bitmap bitmap = QRFinder.createBarCodeBitmap(strTextToEncode, Convert.ToInt32(_nHeightLabel) - 40, Convert.ToInt32(_nWidthLabel) - 90,
                        _BarCodeType, _bPrintWithText, ref nbMaxCharacter, _QRCodeErrorCorrection, _strTextToAdd);
                    // 0 means no text had to be shortened; a positive value is the longest length
                    // that fits.
                    return nbMaxCharacter;
                }
                catch (OverflowException ex)
                {
                    // Each failure stores the exception's message and returns -1.
                    _strPrintErrorMsg = ex.Message;
                    return -1;
                }
                catch (System.ComponentModel.Win32Exception ex1)
                {
                    _strPrintErrorMsg = ex1.Message;
                    return -1;
                }
                catch (Exception ex2)
                {
                    _strPrintErrorMsg = ex2.Message;
                    return -1;
                }
                catch
                {
                    _strPrintErrorMsg = "Unknow error";
                    return -1;
                }
            }
            catch (ArgumentException)
            { return -1; }
        }

        // ******** RENDERING THE PAGE ***********
        public bool PrintBarCode(double PageWidth, double PageHeight, double PageMarginTop, double PageMarginBottom, double PageMarginLeft, double PageMarginRight,
            int nbImagePerColumn, int nbImagePerRow, String strTextToEncode, ref int nIncrement, int BarCodeType,
            bool bPrintWithText, int nbPageToPrint, int QRCodeErrorCorrection = 4, String strTextToAdd = "")
        {
            // A page count of 0 is rejected as well; a negative count passes validation and prints
            // nothing.
            if (nbPageToPrint == 0 || PageWidth == 0 || PageHeight == 0 || String.IsNullOrEmpty(strTextToEncode) == true)
            {
                _strPrintErrorMsg = "Invalid parameters";
                return false;
            }
           
            // The sizes arrive in centimetres and are kept in millimetres, so that dividing by
            // 0.254 gives hundredths of an inch for PaperSize. For example, 21 cm becomes 210,
            // which gives 827.
            PageWidth = PageWidth * 10;
            PageHeight = PageHeight * 10;
            PageMarginTop = PageMarginTop * 10;
            PageMarginBottom = PageMarginBottom * 10;
            PageMarginLeft = PageMarginLeft * 10;
            PageMarginRight = PageMarginRight * 10;
            _strPrintErrorMsg = "";

            // Stored in fields because pdoc_PrintPage receives only the event arguments and reads
            // everything else from here.
            _PageWidth = PageWidth;
            _PageHeight = PageHeight;
            _PageMarginTop = PageMarginTop;
            _PageMarginBottom = PageMarginBottom;
            _PageMarginLeft = PageMarginLeft;
            _PageMarginRight = PageMarginRight;

            _strTextToEncode = strTextToEncode;
            _nIncrement = nIncrement;
            _BarCodeType = BarCodeType;
            _QRCodeErrorCorrection = QRCodeErrorCorrection;
            _bPrintWithText = bPrintWithText;
            _strTextToAdd = strTextToAdd;

            _nbImagePerColumn = nbImagePerColumn;
            _nbImagePerRow = nbImagePerRow; 

            PrintDocument pdoc = new PrintDocument();
            // Each pdoc.Print() raises PrintPage once, and the handler never sets HasMorePages, so
            // every call prints exactly one page.
            pdoc.PrintPage += new PrintPageEventHandler(this.pdoc_PrintPage);   
                    
            PrintDialog printDialog = new PrintDialog();
            printDialog.Document = pdoc;

            try
            {
                // A cancelled dialog skips printing and still returns true, leaving nIncrement
                // unchanged.
                DialogResult result = printDialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    // The custom page size is built only once the user has confirmed a printer.
                    PaperSize ps = new PaperSize("Custom", Convert.ToInt32(PageWidth / 0.254), Convert.ToInt32(PageHeight / 0.254));
                    // The chosen printer's settings are copied onto the document before its page
                    // settings are overridden.
                    pdoc.PrinterSettings = printDialog.PrinterSettings;
                    printDialog.Document.DefaultPageSettings.PaperSize = ps;
                    printDialog.Document.DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);

                    //Sets the highest resolution available.
                    PrinterResolution highestResolution = printDialog.PrinterSettings.PrinterResolutions.OfType<PrinterResolution>().OrderByDescending(r => r.X).ThenByDescending(r => r.Y).First();
                    // Resolutions are ordered by X, then Y, largest first; First throws when the
                    // printer lists none.
                    printDialog.Document.DefaultPageSettings.PrinterResolution = highestResolution;
                    // The same resolution, paper size and zero margins are also written to the
                    // printer settings' own defaults.
                    pdoc.PrinterSettings.DefaultPageSettings.PrinterResolution = highestResolution;
                    pdoc.PrinterSettings.DefaultPageSettings.PaperSize = printDialog.Document.DefaultPageSettings.PaperSize;
                    pdoc.PrinterSettings.DefaultPageSettings.Margins = printDialog.Document.DefaultPageSettings.Margins;
                    try
                    {
                        // pdoc_PrintPage advances _nIncrement, so numbering carries on from page
                        // to page; two pages of 24 labels starting at 1 leave 49.
                        for (int i = 0; i < nbPageToPrint; i++)
                            pdoc.Print();
                        // The next unused counter value is handed back to the caller.
                        nIncrement = _nIncrement;
                        pdoc.Dispose();
                        return true;
                    }         
                    catch (OverflowException ex)
                    { _strPrintErrorMsg = ex.Message; pdoc.Dispose(); return false; }
                    catch (System.ComponentModel.Win32Exception ex1)
                    { _strPrintErrorMsg = ex1.Message; pdoc.Dispose(); return false; }
                    catch (Exception ex2)
                    { _strPrintErrorMsg = ex2.Message; pdoc.Dispose(); return false; }
                    catch  
                    { _strPrintErrorMsg = "Unknow error"; pdoc.Dispose(); return false; }
                }

                pdoc.Dispose();
                return true;
            }
            catch (ArgumentException)
            { return false; }
        }

        /// <summary>
        /// Page units are millimetres, the unit of the stored sizes once PrintBarCode has multiplied
        /// the callers' centimetres by 10.
        /// </summary>
        private void pdoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            Graphics pageToPrint = e.Graphics;
            pageToPrint.PageUnit = GraphicsUnit.Millimeter;
            pageToPrint.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            pageToPrint.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            pageToPrint.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
            pageToPrint.PageScale = 1;

            // Label size in millimetres with floating division: 297 / 8 = 37.125 and 210 / 3 = 70.
            _nHeightLabel = (_PageHeight - (_PageMarginTop == 0 ? 0 : _PageMarginTop) - (_PageMarginBottom == 0 ? 0 : _PageMarginBottom)) / _nbImagePerRow;
            _nWidthLabel = (_PageWidth - (_PageMarginLeft == 0 ? 0 : _PageMarginLeft) - (_PageMarginRight == 0 ? 0 : _PageMarginRight)) / _nbImagePerColumn;

            // Margins are rounded to whole millimetres here.
            float nLeftMargin = _PageMarginLeft == 0 ? 0 : Convert.ToInt32(_PageMarginLeft);
            float nTopMargin = _PageMarginTop == 0 ? 0 : Convert.ToInt32(_PageMarginTop);

            // Paper hundredths of an inch per centimetre of page, rounded: 827 / 21 = 39.4 gives
            // 39, and 1169 / 29.7 gives 39 as well.
            int nFactorWidth = Convert.ToInt32(Math.Round(e.PageSettings.PaperSize.Width / (_PageWidth / 10)));
            int nFactorHeight = Convert.ToInt32(Math.Round(e.PageSettings.PaperSize.Height / (_PageHeight / 10)));

            // Hard margins arrive in hundredths of an inch and are turned into roughly millimetres
            // by × 10 / factor; 25 gives 250 / 39 = 6.41.
            float nHardMarginX = e.PageSettings.HardMarginX;
            if (nHardMarginX != 0)
                nHardMarginX = nHardMarginX * 10 / nFactorWidth;
            float nHardMarginY = e.PageSettings.HardMarginY;
            if (nHardMarginY != 0)
                nHardMarginY = nHardMarginY * 10 / nFactorHeight;

            // Usable label size: the width loses one hard margin and the height loses two.
            int nWidth = Convert.ToInt32(_nWidthLabel - nHardMarginX);
            double nHeight = _nHeightLabel - (nHardMarginY * 2);
            
            // The outer loop walks rows down the page and the inner loop walks columns across; X
            // restarts at 0 on every row.
            for (int i = 0; i < _nbImagePerRow; i++)
            {
                double nHeight2 = _nHeightLabel;
                // Only the step after the last row is reduced by both vertical hard margins.
                if (i + 1 == _nbImagePerRow)
                    nHeight2 = nHeight2 - (nHardMarginY * 2);
                nLeftMargin = 0;
                for (int j = 0; j < _nbImagePerColumn; j++)
                {
                    double nWidth2 = _nWidthLabel;
                    // The first and last columns step by the label width minus one hard margin,
                    // the middle ones by the full width.
                    if (j == 0 || j + 1 == _nbImagePerColumn)
                        nWidth2 = nWidth2 - nHardMarginX;
                    // The counter is appended as six zero-padded digits, e.g. 42 becomes 000042.
                    string strTextToEncode = _strTextToEncode + (_nIncrement != -1 ? _nIncrement.ToString("D6") : "");
                    int nbMaxCharacter = 0;
                    Bitmap qrcodebmp = null;
                    try
                    {
                        // With both factors at 39, pixels are millimetres × 3.9; a 64 mm width
                        // gives 64 × 39 / 10 = 249 in integer arithmetic.
                        qrcodebmp = createBarCodeBitmap(strTextToEncode, Convert.ToInt32(Math.Round(nHeight * nFactorWidth / 10)), nWidth * nFactorHeight / 10, _BarCodeType,
                            _bPrintWithText, ref nbMaxCharacter, _QRCodeErrorCorrection, _strTextToAdd );
                    }
                    catch (Exception) { }
                    // A cell whose bitmap could not be built stays empty, but the position and the
                    // counter still advance.
                    if (qrcodebmp != null)
                    {
                        // The size is given in millimetres at 96 dpi, the size GDI+ gives a new bitmap;
                        // libgdiplus would otherwise take one pixel for one millimetre.
                        pageToPrint.DrawImage(qrcodebmp, nLeftMargin, nTopMargin, qrcodebmp.Width * 25.4f / 96, qrcodebmp.Height * 25.4f / 96);
                        qrcodebmp.Dispose();
                    }
                    nLeftMargin = nLeftMargin + Convert.ToSingle(nWidth2);
                    if (_nIncrement != -1)
                    {
                        // The counter wraps from 999999 back to 0, so it always fits six digits.
                        if (_nIncrement < 999999)
                            _nIncrement++;
                        else
                            _nIncrement = 0;
                    }
                }
                nTopMargin = nTopMargin + Convert.ToSingle(nHeight2);
            }
            int nbX = (int)pageToPrint.ClipBounds.Width;
        }

        /// <summary>
        /// Decodes every barcode ZXing finds in bmp and returns their non-empty texts in ZXing's
        /// order; an empty list means nothing was read. TryHarder spends more time per image, and
        /// AutoRotate lets ZXing also try rotated versions. IndexOutOfRange, FileNotFound and
        /// NullReference exceptions return the texts gathered so far, and any other exception
        /// propagates.
        /// </summary>
        protected List<string> Read(Bitmap bmp, bool _bAutoRotate = false, bool _tryWithGDIPicture = false)
        {
            List<string> listeTrouve = new List<string>();
            try
            {
                var reader = new ZXing.BarcodeReader();
                reader.Options.TryHarder = true;
                reader.AutoRotate = _bAutoRotate;
                var results = reader.DecodeMultiple(bmp);
                if (results != null)
                {
                    for (int i = 0; i < results.Length; i++)
                    {
                        if (String.IsNullOrEmpty(results[i].Text) == false)
                            listeTrouve.Add(results[i].Text);
                    }
                } 
            }
            catch (System.IndexOutOfRangeException) { return listeTrouve; }
            catch (System.IO.FileNotFoundException) { return listeTrouve; }
            catch (System.NullReferenceException) { return listeTrouve; }
            index++;
            return listeTrouve;
        }

        //get with bitmapcrop => for parsing the half of pictures (pictures)
        protected Bitmap GetBitmap(Bitmap src, Rectangle cropRect)
        {
            // Clone the image
            Bitmap img = new Bitmap(cropRect.Width, cropRect.Height);

            // Copies cropRect of src 1:1 into a new bitmap of the crop's size, owned by the
            // caller.
            using (Graphics g = Graphics.FromImage(img))
            {
                g.DrawImage(src, new Rectangle(0, 0, img.Width, img.Height), cropRect, GraphicsUnit.Pixel);
            }

            return img;
        }

        /// <summary>
        /// This rotates a bitmap about its centre into a new canvas sized to the rotated corner
        /// box. For example, a 100x50 image at 90 degrees gives 50x100. Radians holds the angle in
        /// radians, negated.
        /// </summary>
        private Bitmap GetRotate(Bitmap b, float Angle)
        {
            // Create a Matrix
            float W = b.Width / 2.0F;
            // Half sizes put the origin at the image centre, so the corners turn about it.
            float H = b.Height / 2.0F;
            float Radians = (float)-(Angle / 180 * System.Math.PI);

            PointF[] Corners = new PointF[] { new PointF(-W, -H), new PointF(W, -H), new PointF(W, H), new PointF(-W, H) };

            for (int i = 0; i < 4; i++)
            {
                PointF Corner = Corners[i];
                // Standard 2D rotation of each corner; only the spread of the results is used, so
                // the sign of the angle does not change the canvas size.
                PointF ResultCorner = new PointF((float)(Corner.X * System.Math.Cos(Radians) - Corner.Y * System.Math.Sin(Radians)), (float)(Corner.X * System.Math.Sin(Radians) + Corner.Y * System.Math.Cos(Radians)));
                Corners[i] = ResultCorner;
            }

            float MinX = Corners[0].X;
            float MaxX = MinX;
            float MinY = Corners[0].Y;
            float MaxY = MinY;

            // A NaN angle makes every corner NaN, and then the input bitmap itself is returned
            // rather than a new one.
            if (Single.IsNaN(MinX) || Single.IsNaN(MinY))
            {
                return b;
            }

            for (int i = 1; i < 4; i++)
            {
                PointF Corner = Corners[i];
                MinX = System.Math.Min(MinX, Corner.X);
                MaxX = System.Math.Max(MaxX, Corner.X);
                MinY = System.Math.Min(MinY, Corner.Y);
                MaxY = System.Math.Max(MaxY, Corner.Y);
            }

            // For 1000x800 at 2 degrees: 1000 cos + 800 sin ≈ 1027.3 and 1000 sin + 800 cos ≈
            // 834.4, so the canvas is 1028 by 835.
            SizeF Size = new SizeF(MaxX - MinX, MaxY - MinY);

            // Build the result image
            Bitmap Result = new Bitmap((int)System.Math.Ceiling(Size.Width), (int)System.Math.Ceiling(Size.Height), (b.PixelFormat & PixelFormat.Indexed) != 0 ? PixelFormat.Format32bppArgb : b.PixelFormat);

            // Indexed source formats are swapped for 32-bit ARGB because GDI+ cannot create a
            // Graphics on an indexed bitmap.
            Graphics G = Graphics.FromImage(Result);

            try
            {

                // Transforms prepend, so each source pixel is first shifted so that the source
                // centre is at the origin, then rotated, then moved to the canvas centre;
                // uncovered corners stay transparent.
                G.TranslateTransform(Size.Width / 2, Size.Height / 2);
                G.RotateTransform(Angle);
                G.TranslateTransform(-b.Width / 2F, -b.Height / 2F);
                G.DrawImage(b, 0, 0);
            }
            finally
            {
                if (G != null)
                {
                    G.Dispose();
                }
            }

            return Result;
        }

        /// <summary>
        /// Draws b stretched to nWidth by nHeight into a new 32-bit ARGB bitmap owned by the
        /// caller.
        /// </summary>
        protected Bitmap ResizeBitmap(Bitmap b, int nWidth, int nHeight)
        {
            Bitmap result = new Bitmap(nWidth, nHeight);
            using (Graphics g = Graphics.FromImage(result))
            { g.DrawImage(b, 0, 0, nWidth, nHeight); }
            return result;
        }

        /// <summary>
        /// Sources wider than 1000 pixels are scaled to 1000 pixels wide with the aspect ratio
        /// kept, so the fixed blob-size limits apply. The scaled copy replaces _bmp while the check
        /// runs and is disposed afterwards, and _bmp is then set back to the source bitmap.
        /// </summary>
        public bool ContainsCode(string str, int barcodetype, bool bCheckWithFindNoCase, ref uint indexIncrement)
        {
            if (_bmp == null)
                return false;

            bool bResized = false;
            Bitmap bmpSource = _bmp;

            // A 2000x1500 image gives ratio 0.5 and becomes 1000x750; the height is truncated to
            // an int.
            if (_bmp.Width > 1000)
            {
                double ratio = 1000.0 / _bmp.Width;
                double bNewHeight = _bmp.Height * ratio;
                _bmp = this.ResizeBitmap(_bmp, 1000, (int)bNewHeight);
                bResized = true;
            }

            // Both outcomes dispose the scaled copy and put the caller's bitmap back before
            // returning.
            if (CheckCodeRotation(_bmp, str, barcodetype, bCheckWithFindNoCase, ref indexIncrement) == true)
            {
                if (bResized == true)
                { _bmp.Dispose(); _bmp = bmpSource; }
                return true;
            }
            else
            {
                if (bResized == true)
                { _bmp.Dispose(); _bmp = bmpSource; }
                return false;            
            }
        }

        /// <summary>
        /// Like ContainsCode, but it always looks for a QR code, needs an exact match apart from
        /// case and discards any counter read from the text.
        /// </summary>
        public bool IsCode(string str)
        {
            if (_bmp == null)
                return false;

            bool bResized = false;
            Bitmap bmpSource = _bmp;

            if (_bmp.Width > 1000)
            {
                double ratio = 1000.0 / _bmp.Width;
                double bNewHeight = _bmp.Height * ratio;
                _bmp = this.ResizeBitmap(_bmp, 1000, (int)bNewHeight);
                bResized = true;
            }
            uint indexIncrement= 0;
            if (CheckCodeRotation(_bmp, str, 0, false, ref indexIncrement) == true)
            {
                if (bResized == true)
                { _bmp.Dispose(); _bmp = bmpSource; }
                return true;
            }
            else
            {
                if (bResized == true)
                { _bmp.Dispose(); _bmp = bmpSource; }
                return false;
            }
        }


        /// <summary>
        /// Converts AForge integer points to GDI points for drawing and for the bounding boxes.
        /// </summary>
        private Point[] ToPointsArray(List<AForge.IntPoint> points)
        {
            Point[] array = new Point[points.Count];

            for (int i = 0, n = points.Count; i < n; i++)
            {
                array[i] = new Point(points[i].X, points[i].Y);
            }

            return array;
        }

        /// <summary>
        /// Corners in drawing order: top-left, top-right, bottom-right, bottom-left, as DrawPolygon
        /// expects.
        /// </summary>
        private Point[] GetPoints(Rectangle rectangle)
        {
            return new Point[] { 
            new Point(rectangle.Left, rectangle.Top),
            new Point(rectangle.Right, rectangle.Top),
            new Point(rectangle.Right, rectangle.Bottom),
            new Point(rectangle.Left, rectangle.Bottom)
            };
        }


        /// <summary>
        /// Tries the blob-based detector matching barcodetype first, then ZXing on the whole image
        /// rotated by 0, 2, ..., 18 degrees and, unless _bFastMode is set, by the same negative
        /// angles; the first hit wins. Other barcodetype values go straight to the rotation loop.
        /// </summary>
        protected bool CheckCodeRotation(Bitmap bmp, string str, int barcodetype, bool bCheckWithFindNoCase, ref uint indexIncrement)
        {
            List<string> texte = null;
            if (barcodetype == 0 /*QRCode*/ && CheckCodeWithaForge(bmp, str, barcodetype, bCheckWithFindNoCase, ref indexIncrement))
                return true;
            if (barcodetype == 1 /*BarCode128*/ && CheckBarCode128WithaForge(bmp, str, barcodetype, bCheckWithFindNoCase, ref indexIncrement))
                return true;
            
            for (int i = 0; i < 10; i++)
            {
                {
                    // Each rotated copy is read and disposed before the next is made, so at most
                    // one extra bitmap exists at a time.
                    Bitmap bmpRotated = GetRotate(bmp, 2 * i);
                    texte = Read(bmpRotated);
                    bmpRotated.Dispose();
                    if (IsString(str, texte, bCheckWithFindNoCase, ref indexIncrement) == true)
                    {
                        // The X records in the trace that the rotation loop matched; a hit at a
                        // negative angle lands one column further on.
                        _debugImageInformation += "X";
                        return true;
                    }

                    if (_bFastMode == false)
                    {
                        bmpRotated = GetRotate(bmp, -2 * i);
                        texte = Read(bmpRotated);
                        bmpRotated.Dispose();
                        if (IsString(str, texte, bCheckWithFindNoCase, ref indexIncrement) == true)
                        {
                            _debugImageInformation += "\tX";
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        //sourcebmp = orignal image, bmp image to decode
        protected bool CheckBarCode128WithaForge(Bitmap _sourcebmp, string str, int barcodetype, bool bCheckWithFindNoCase, ref uint indexIncrement)
        {
            // Looks for Code 128 blocks by edge detection: edge regions 50 to 400 pixels across
            // are candidates, each is cropped with a margin, deskewed and read by ZXing, then read
            // again in black and white, then template-matched in four orientations against a Code
            // 128 of str rendered on the spot. The trace restarts with the blob count.
            _debugImageInformation = "";
            String strDebugMode = "";
            // strExeDir ends up as the full path of the reference image in the current working
            // directory, or empty when that file does not exist.
            String strExeDir = Directory.GetCurrentDirectory();
            if (strExeDir.EndsWith("\\") == false)
                strExeDir = strExeDir + "\\";
            strExeDir = strExeDir + "QR_Code.bmp";
            if (File.Exists(strExeDir) == false)
                strExeDir = "";
            // Debug output needs both _strDebugPath and _strFileName; otherwise debug mode is
            // switched off. The folder is the debug path plus the file name with dots as
            // underscores, e.g. scan.tif gives scan_tif, and any files already in it are deleted.
            if (_bDebugMode == true)
            {
                if (String.IsNullOrEmpty(_strDebugPath) == true || String.IsNullOrEmpty(_strFileName) == true)
                    _bDebugMode = false;
                else
                {
                    strDebugMode = _strDebugPath + Path.GetFileName(_strFileName).Replace(".", "_") + "\\";
                    if (!Directory.Exists(strDebugMode))
                        Directory.CreateDirectory(strDebugMode);
                    else // delete all files in debug repository
                        Array.ForEach(Directory.GetFiles(strDebugMode), File.Delete);
                }
            }

            List<string> texte = new List<string>();

            FiltersSequence seq = new AForge.Imaging.Filters.FiltersSequence();

            // bmpBlob gets grayscale only, because the threshold is added to seq only after this
            // Apply.
            seq.Add(new Grayscale(0.5, 0.419, 0.081));
            Bitmap bmpBlob = (Bitmap)_sourcebmp.Clone();
            bmpBlob = seq.Apply(bmpBlob);

            // add it for black/white detection
            seq.Add(new AForge.Imaging.Filters.IterativeThreshold());
            // bmpBlob2 is a thresholded copy; an 8bpp indexed source is taken as already gray and
            // left as it is.
            Bitmap bmpBlob2 = (Bitmap)_sourcebmp.Clone();
            if (bmpBlob2.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                Bitmap bn = seq.Apply(bmpBlob2);
                bmpBlob2.Dispose();
                bmpBlob2 = bn;
            }
            Bitmap newbmp = (Bitmap)bmpBlob2.Clone();

            // The edge pipeline replaces the earlier filters: Sobel edges, a blur that lets the
            // edges of neighbouring bars run together, then a fixed threshold.
            seq.Clear();
            seq.Add(new AForge.Imaging.Filters.SobelEdgeDetector());
            seq.Add(new AForge.Imaging.Filters.Blur());
            seq.Add(new AForge.Imaging.Filters.Threshold());

            bmpBlob = seq.Apply(bmpBlob);
            BlobCounter bc = new BlobCounter();
            // Only regions from 50 to 400 pixels in both width and height are kept as candidates.
            bc.MinHeight = 50; bc.MinWidth = 50; bc.MaxHeight = 400; bc.MaxWidth = 400;
            bc.FilterBlobs = true;
            bc.ProcessImage(bmpBlob);
            Blob[] blobPoints = bc.GetObjectsInformation();
            SimpleShapeChecker shapechecker = new SimpleShapeChecker();
            newbmp.Dispose();
            _debugImageInformation += blobPoints.Length.ToString() + "\t";
            Graphics g = null;
            Bitmap bmpOriginalSourceImageWithShape = null;
            // Candidates are processed only when there are at least two blobs, debug mode is on
            // and the source is neither 8bpp nor 1bpp indexed, since the outline drawing needs a
            // Graphics on a non-indexed copy.
            if (blobPoints.Length > 1 && _bDebugMode == true && _sourcebmp.PixelFormat != PixelFormat.Format8bppIndexed && _sourcebmp.PixelFormat != PixelFormat.Format1bppIndexed)
            {
                bmpOriginalSourceImageWithShape = (Bitmap)_sourcebmp.Clone();
                g = Graphics.FromImage(bmpOriginalSourceImageWithShape);
                Pen pen = new Pen(Color.Blue, 2);
                for (int i = 0; i < blobPoints.Length; i++)
                {
                    List<AForge.IntPoint> edgePoints = bc.GetBlobsEdgePoints(blobPoints[i]);
                    List<AForge.IntPoint> cornerPoints = null; Point[] points = null; bool bGot = false;
                    // A blob counts when the checker sees a quadrilateral, or when it still hands
                    // back exactly four corners.
                    if (shapechecker.IsQuadrilateral(edgePoints, out cornerPoints))
                    {
                        points = this.ToPointsArray(cornerPoints);
                        g.DrawPolygon(pen, points);
                        bGot = true;
                    }
                    else
                    {
                        if (cornerPoints.Count == 4)
                        {
                            points = this.ToPointsArray(cornerPoints);
                            g.DrawPolygon(pen, points);
                            bGot = true;
                        }
                    }


                    if (bGot == true)
                    {
                        // Axis-aligned bounding box of the four corners.
                        int nL = Math.Min(points[0].X, Math.Min(points[1].X, Math.Min(points[2].X, points[3].X)));
                        int nT = Math.Min(points[0].Y, Math.Min(points[1].Y, Math.Min(points[2].Y, points[3].Y)));
                        int nR = Math.Max(points[0].X, Math.Max(points[1].X, Math.Max(points[2].X, points[3].X)));
                        int nB = Math.Max(points[0].Y, Math.Max(points[1].Y, Math.Max(points[2].Y, points[3].Y)));
                        Rectangle rc = new Rectangle(nL, nT, nR - nL, nB - nT);


                        // rc is grown by 10 pixels on each side and then clamped to the image, so
                        // a blob near the image edge still gives a valid Clone region.
                        rc.Inflate(10, 10);
                        rc.Intersect(new Rectangle(0, 0, _sourcebmp.Width, _sourcebmp.Height));

                        // debug draw qrcode rectangle in green
                        if (_bDebugMode == true && g != null)
                        {
                            Pen pen2 = new Pen(Color.Green, 2);
                            g.DrawPolygon(pen2, GetPoints(rc));
                            bmpOriginalSourceImageWithShape.Save(strDebugMode + Path.GetFileNameWithoutExtension(_strFileName) + "_WITHSHAPE.bmp");
                        }

                        // Colour crop of the candidate, which is then grayscaled and
                        // SIS-thresholded unless it is already 8bpp indexed.
                        Bitmap bmpQRCodebarcode = _sourcebmp.Clone(rc, _sourcebmp.PixelFormat);

                        // debug draw qrcode rectangle in orange
                        if (_bDebugMode == true && g != null)
                        {
                            Pen pen2 = new Pen(Color.Orange, 2);
                            g.DrawPolygon(pen2, GetPoints(rc));
                            bmpOriginalSourceImageWithShape.Save(strDebugMode + Path.GetFileNameWithoutExtension(_strFileName) + "_WITHSHAPE.bmp");
                            bmpQRCodebarcode.Save(strDebugMode + "extractedQRCode_" + i.ToString() + ".bmp");
                        }

                        seq.Clear();
                        if (bmpQRCodebarcode.PixelFormat != PixelFormat.Format8bppIndexed)
                        {
                            seq.Add(new Grayscale(0.5, 0.419, 0.081));
                            seq.Add(new AForge.Imaging.Filters.SISThreshold());
                            bmpQRCodebarcode = seq.Apply(bmpQRCodebarcode);
                        }

                        //deskew
                        DocumentSkewChecker skewChecker = new DocumentSkewChecker();
                        // get documents skew angle
                        double skewAngle = skewChecker.GetSkewAngle(bmpQRCodebarcode);

                        Bitmap image = null;
                        // The skew is measured on the binary crop but applied to a fresh colour
                        // crop of the same rectangle.
                        image = _sourcebmp.Clone(rc, _sourcebmp.PixelFormat);

                        image = this.GetRotate(image, (float)skewAngle);

                        // debug images
                        if (_bDebugMode == true)
                            image.Save(strDebugMode + string.Format("deskew_WITH_CROP{0}.bmp", i.ToString()));

                        // First ZXing attempt on the deskewed colour crop; a hit releases the
                        // working bitmaps and returns.
                        texte = Read(image, true, false);
                        if (this.IsString(str, texte, bCheckWithFindNoCase, ref indexIncrement) == true)
                        {
                            image.Dispose();
                            bmpQRCodebarcode.Dispose();
                            bmpBlob2.Dispose();
                            bmpBlob.Dispose();
                            newbmp.Dispose();
                            return true;
                        }

                        // black and white version of the deskewed image
                        seq.Clear();
                        seq.Add(new Grayscale(0.5, 0.419, 0.081));
                        seq.Add(new AForge.Imaging.Filters.SISThreshold());
                        // Second attempt on a grayscale, SIS-thresholded copy of the deskewed
                        // crop.
                        Bitmap imageBW = seq.Apply(image);
                        if (_bDebugMode == true)
                            imageBW.Save(strDebugMode + string.Format("deskew_WITH_CROP_BW{0}.bmp", i.ToString()));

                        texte = Read(imageBW, true, false);
                        if (this.IsString(str, texte, bCheckWithFindNoCase, ref indexIncrement) == true)
                        {
                            imageBW.Dispose();
                            image.Dispose();
                            bmpQRCodebarcode.Dispose();
                            bmpBlob2.Dispose();
                            bmpBlob.Dispose();
                            newbmp.Dispose();
                            return true;
                        }

                        // compare with a generated barcode of the searched text
                        AForge.Imaging.ExhaustiveTemplateMatching templateMatching = new ExhaustiveTemplateMatching(0.48f);
                        // The reference is rendered at the black-and-white crop's size so that
                        // template and image dimensions match; the matcher drops matches under
                        // 0.48 similarity, and a hit needs more than 0.8.
                        ZXing.Common.EncodingOptions encodingOptions = new ZXing.Common.EncodingOptions { Width = imageBW.Width, Height = imageBW.Height, Margin = 0, PureBarcode = true };
                        ZXing.BarcodeWriter barcodeRenderer = new ZXing.BarcodeWriter();
                        barcodeRenderer.Format = ZXing.BarcodeFormat.CODE_128;
                        barcodeRenderer.Renderer = new ZXing.Rendering.BitmapRenderer();
                        barcodeRenderer.Options = encodingOptions;
                        Bitmap bmpBarCode = barcodeRenderer.Write(str);
                        if (bmpBarCode.PixelFormat != PixelFormat.Format8bppIndexed)
                            bmpBarCode = new FiltersSequence(new Grayscale(0.5, 0.419, 0.081), new AForge.Imaging.Filters.IterativeThreshold()).Apply(bmpBarCode);

                        Bitmap bmpTemplate = (Bitmap)bmpBarCode.Clone();

                        // Orientations tried are as rendered, then 90, 180 and 270 degrees; each
                        // rotated template is resized back to the rendered size because a quarter
                        // turn swaps width and height.
                        skewAngle = 90;
                        for (int j = 0; j < 4; j++)
                        {
                            try
                            {
                                AForge.Imaging.TemplateMatch[] matchings = templateMatching.ProcessImage(bmpTemplate, imageBW);
                                if (matchings != null && matchings.Length > 0 && matchings[0].Similarity > 0.8)
                                {
                                    image.Dispose(); imageBW.Dispose(); bmpBlob2.Dispose(); bmpBarCode.Dispose();
                                    return true;
                                }
                            }
                            catch (AForge.Imaging.UnsupportedImageFormatException ex) { Console.WriteLine(ex.Message); }
                            catch (AForge.Imaging.InvalidImagePropertiesException ex1) { Console.WriteLine(ex1.Message); }
                            catch { }
                            bmpTemplate.Dispose();

                            seq.Clear();
                            seq.Add(new AForge.Imaging.Filters.RotateNearestNeighbor(skewAngle));
                            seq.Add(new AForge.Imaging.Filters.ResizeBicubic(bmpBarCode.Width, bmpBarCode.Height));
                            bmpTemplate = seq.Apply(bmpBarCode);

                            skewAngle = skewAngle + 90;
                        }

                        imageBW.Dispose();
                        image.Dispose();
                        bmpQRCodebarcode.Dispose();
                    }

                }
                // The overlay showing every drawn candidate is written once the loop ends.
                bmpOriginalSourceImageWithShape.Save(strDebugMode + Path.GetFileNameWithoutExtension(_strFileName) + "_WITHSHAPE.bmp");
            }

            bmpBlob2.Dispose();
            bmpBlob.Dispose();
            newbmp.Dispose();
            return false;
        }

        /// <summary>
        /// Finds the box spanned by pure black pixels (R, G and B all 0) by scanning columns from
        /// the left and right and rows from the top and bottom, each scan stopping at its first
        /// black pixel. The returned box is in the image's own coordinates, and _rectQRCode, given
        /// in source coordinates, is moved and resized to the same area. When the box is not larger
        /// than one pixel each way, the whole image is returned and _rectQRCode is left unchanged.
        /// </summary>
        private Rectangle GetAutoCropImage(Bitmap _imgToCrop, ref Rectangle _rectQRCode, bool bInflate = true)
        {
            Rectangle _rectCrop = new Rectangle();
            bool _bBreak = false;

            for (int x = 0; x < _imgToCrop.Width; x++)
            {
                for (int y = 0; y < _imgToCrop.Height; y++)
                {
                    if (_imgToCrop.GetPixel(x, y).R == 0 && _imgToCrop.GetPixel(x, y).G == 0 && _imgToCrop.GetPixel(x, y).B == 0)
                    {
                        _rectCrop.X = x;
                        _bBreak = true;
                        break;
                    }
                }
                if (_bBreak == true)
                    break;
            }

            _bBreak = false;
            // The right-hand scan stops before the left column found, so Width is the distance
            // between the two black columns; black at 12 and 87 gives X 12 and Width 75.
            for (int x = _imgToCrop.Width - 1; x > _rectCrop.X; x--)
            {
                for (int y = 0; y < _imgToCrop.Height; y++)
                {
                    if (_imgToCrop.GetPixel(x, y).R == 0 && _imgToCrop.GetPixel(x, y).G == 0 && _imgToCrop.GetPixel(x, y).B == 0)
                    {
                        _rectCrop.Width = x - _rectCrop.X;
                        _bBreak = true;
                        break;
                    }
                }
                if (_bBreak == true)
                    break;
            }

            _bBreak = false;
            for (int y = 0; y < _imgToCrop.Height; y++)
            {
                for (int x = 0; x < _imgToCrop.Width; x++)
                {
                    if (_imgToCrop.GetPixel(x, y).R == 0 && _imgToCrop.GetPixel(x, y).G == 0 && _imgToCrop.GetPixel(x, y).B == 0)
                    {
                        _bBreak = true;
                        _rectCrop.Y = y;
                        break;
                    }
                }
                if (_bBreak == true)
                    break;
            }

            _bBreak = false;
            for (int y = _imgToCrop.Height - 1; y > _rectCrop.Y; y--)
            {
                for (int x = 0; x < _imgToCrop.Width; x++)
                {
                    if (_imgToCrop.GetPixel(x, y).R == 0 && _imgToCrop.GetPixel(x, y).G == 0 && _imgToCrop.GetPixel(x, y).B == 0)
                    {
                        _rectCrop.Height = y - _rectCrop.Y;
                        _bBreak = true;
                        break;
                    }
                }
                if (_bBreak == true)
                    break;
            }
            
            // Inflate adds one pixel on every side, and the clamps below keep X and Y
            // non-negative.
            if (_rectCrop.Height > 1 && _rectCrop.Width > 1)
            {
                if (bInflate == true)
                    _rectCrop.Inflate(1, 1); // give new space for new Rectangle 

                if (_rectCrop.X < 0)
                    _rectCrop.X = 0;

                if (_rectCrop.Y < 0)
                    _rectCrop.Y = 0;

                // Width and height are capped using the size of _rectQRCode.
                if (_rectCrop.Width >= _rectQRCode.Width)
                    _rectCrop.Width = _rectQRCode.Width - _rectCrop.X;
                if (_rectCrop.Height >= _rectQRCode.Height)
                    _rectCrop.Height = _rectQRCode.Height - _rectCrop.Y;

                // _rectQRCode at (100, 50) with a crop of (12, 8, 75, 70) becomes (112, 58, 75,
                // 70).
                _rectQRCode.X = _rectQRCode.X + _rectCrop.X;
                _rectQRCode.Width = _rectCrop.Width;
                _rectQRCode.Y = _rectQRCode.Y + _rectCrop.Y;
                _rectQRCode.Height = _rectCrop.Height;
            }
            else
            {
                _rectCrop.X = 0; _rectCrop.Y = 0;
                _rectCrop.Width = _imgToCrop.Width;
                _rectCrop.Height = _imgToCrop.Height;
            }
            return _rectCrop;
        }

        //read on barcode bitmap what encoded
        protected bool CheckCodeWithaForge(Bitmap _sourcebmp, string str, int barcodetype, bool bCheckWithFindNoCase, ref uint indexIncrement)
        { 
            // Looks for QR codes by their three finder squares: small square-looking blobs rich in
            // black are grouped in threes, and each group's area is cropped, trimmed and deskewed.
            // Attempts follow in order: ZXing on the deskewed colour crop, on a counter-rotated
            // binary crop, and on a version rebuilt from module-sized tiles, then, when the
            // reference image exists, template and network checks in four orientations. The trace
            // restarts with the blob count.
            _debugImageInformation = "";
            String strDebugMode = "";
            // Same reference image lookup as the Code 128 detector; an empty path later skips the
            // template stage.
            String strExeDir = Directory.GetCurrentDirectory();
            if (strExeDir.EndsWith("\\") == false)
                strExeDir = strExeDir + "\\";
            strExeDir = strExeDir + "QR_Code.bmp";
            if (File.Exists(strExeDir) == false)
                strExeDir = "";
            // Same debug-folder rule as the Code 128 detector, including deleting earlier files.
            if (_bDebugMode == true)
            {
                if (String.IsNullOrEmpty(_strDebugPath) == true || String.IsNullOrEmpty(_strFileName) == true)
                    _bDebugMode = false;
                else
                {
                    strDebugMode = _strDebugPath + Path.GetFileName(_strFileName).Replace(".", "_") + "\\";
                    if (!Directory.Exists(strDebugMode))
                        Directory.CreateDirectory(strDebugMode);
                    else // delete all files in debug repository
                        Array.ForEach(Directory.GetFiles(strDebugMode), File.Delete);
                }
            }

            List<string> texte = new List<string>();

            FiltersSequence seq;

            seq = new AForge.Imaging.Filters.FiltersSequence();
            // Grayscale followed by an iterative threshold gives a binary image for the blob
            // search; an 8bpp indexed source is used as it is.
            seq.Add(new Grayscale(0.5, 0.419, 0.081));
            seq.Add(new AForge.Imaging.Filters.IterativeThreshold());

            Bitmap bmpBlob2 = (Bitmap)_sourcebmp.Clone(); // donne une image noir et blanc
            if (bmpBlob2.PixelFormat != PixelFormat.Format8bppIndexed)
                bmpBlob2 = seq.Apply(bmpBlob2);

            Bitmap newbmp = (Bitmap)bmpBlob2.Clone();

            BlobCounter bc = new BlobCounter();
            // Only blobs from 10 to 40 pixels in both width and height are kept.
            bc.MinHeight = 10; bc.MinWidth = 10; bc.MaxHeight = 40; bc.MaxWidth = 40;
            bc.FilterBlobs = true;
            bc.ProcessImage(newbmp);

            // on récupère la position des barcode du QRCode dans l'image 
            Blob[] blobPoints = bc.GetObjectsInformation();
            SimpleShapeChecker shapechecker = new SimpleShapeChecker();
            newbmp.Dispose();
            _debugImageInformation += blobPoints.Length.ToString() + "\t";


            // *** debut : enlever les mauvais carrés
            if (blobPoints.Length > 1)
            {
                // Sorted by ascending area, so each consecutive triple below groups blobs of
                // similar size; areas 400, 120 and 130 become 120, 130, 400.
                Array.Sort(blobPoints, (blob1, blob2) =>
                {
                    if (blob1.Area < blob2.Area)
                    {
                        return -1;
                    }
                    else if (blob1.Area == blob2.Area)
                    {
                        return 0;
                    }
                    else
                    {
                        return 1;
                    }
                });


                List<Blob> blobPointsFiltered = new List<Blob>();
                for (int i = 0; i < blobPoints.Length; i++)
                {
                    // A blob whose ID is already in the kept list is skipped.
                    Blob _blobFound = blobPointsFiltered.Find(_blob => _blob.ID == blobPoints[i].ID);
                    if (_blobFound != null && _blobFound.ID == blobPoints[i].ID)
                        continue;
                    // The blob's edge points feed the shape check, and a quadrilateral or a
                    // four-corner result gives points.
                    List<AForge.IntPoint> edgePoints = bc.GetBlobsEdgePoints(blobPoints[i]);
                    List<AForge.IntPoint> cornerPoints = null; Point[] points = null; bool bGot = false;
                    // block with 4 corners
                    if (shapechecker.IsQuadrilateral(edgePoints, out cornerPoints))
                    {
                        points = this.ToPointsArray(cornerPoints);
                        bGot = true;
                    }
                    else
                    {
                        if (cornerPoints.Count == 4)
                        {
                            points = this.ToPointsArray(cornerPoints);
                            bGot = true;
                        }
                    }

                    // block with black pixel ?
                    if (points != null)
                    {
                        // For a four-cornered blob, its bounding box is cut from the source and
                        // binarized, and the blob is kept only when more than a third of those
                        // pixels are black; 150 black of 400 beats 133. This result replaces the
                        // shape result, and a blob without points is dropped.
                        Bitmap bmpQRCodebarcode = _sourcebmp.Clone(blobPoints[i].Rectangle, _sourcebmp.PixelFormat);
                        seq.Clear();
                        seq.Add(new Grayscale(0.5, 0.419, 0.081));
                        seq.Add(new AForge.Imaging.Filters.IterativeThreshold());
                        bmpQRCodebarcode = seq.Apply(bmpQRCodebarcode);
                        if (_bDebugMode == true)
                            bmpQRCodebarcode.Save(strDebugMode + Path.GetFileNameWithoutExtension(_strFileName) + string.Format("_corner_{0}.bmp", i.ToString()));

                        ImageStatistics h = new ImageStatistics(bmpQRCodebarcode);
                        if (h != null)
                        {
                            bGot = (h.PixelsCount - h.PixelsCountWithoutBlack > (h.PixelsCount / 3));
                        }
                        bmpQRCodebarcode.Dispose();
                    }

                    if (bGot == true)
                        blobPointsFiltered.Add(blobPoints[i]);
                }

                // dessiner le carré points
                Graphics g = null;
                Bitmap bmpOriginalSourceImageWithShape = null;
                // The debug overlay outlines every blob found before filtering, in blue.
                if (_bDebugMode == true && _sourcebmp.PixelFormat != PixelFormat.Format8bppIndexed && _sourcebmp.PixelFormat != PixelFormat.Format1bppIndexed)
                {
                    bmpOriginalSourceImageWithShape = (Bitmap)_sourcebmp.Clone();
                    g = Graphics.FromImage(bmpOriginalSourceImageWithShape);
                    Pen pen = new Pen(Color.Blue, 2);
                    for (int i = 0; i < blobPoints.Length; i++)
                    {
                        List<AForge.IntPoint> edgePoints = bc.GetBlobsEdgePoints(blobPoints[i]);
                        List<AForge.IntPoint> cornerPoints = null; Point[] points = null;
                        if (shapechecker.IsQuadrilateral(edgePoints, out cornerPoints))
                        {
                            points = this.ToPointsArray(cornerPoints);
                            g.DrawPolygon(pen, points);
                        }
                        else
                        {
                            if (cornerPoints.Count == 4)
                            {
                                points = this.ToPointsArray(cornerPoints);
                                g.DrawPolygon(pen, points);
                            }
                        }
                    }
                    bmpOriginalSourceImageWithShape.Save(strDebugMode + Path.GetFileNameWithoutExtension(_strFileName) + "_WITHSHAPE.bmp");
                }

                // From here blobPoints holds only the filtered candidates, still in area order.
                blobPoints = blobPointsFiltered.ToArray();
                blobPointsFiltered.Clear();



                // generer à partir des 3 carrés.
                if (blobPoints.Length >= 3)
                {
                    // Every window of three consecutive candidates is tried; five candidates give
                    // windows starting at 0, 1 and 2.
                    for (int i = 0; i + 3 <= blobPoints.Length; i++)
                    {
                        // strText2 gathers this window's trace: a tab for each failed attempt, X
                        // on success.
                        String strText2 = "";
                        // draw a rectangle with 3 points
                        int nL = Math.Min(blobPoints[i].Rectangle.Left, Math.Min(blobPoints[i + 1].Rectangle.Left, blobPoints[i + 2].Rectangle.Left));
                        int nT = Math.Min(blobPoints[i].Rectangle.Top, Math.Min(blobPoints[i + 1].Rectangle.Top, blobPoints[i + 2].Rectangle.Top));
                        int nR = Math.Max(blobPoints[i].Rectangle.Right, Math.Max(blobPoints[i + 1].Rectangle.Right, blobPoints[i + 2].Rectangle.Right));
                        int nB = Math.Max(blobPoints[i].Rectangle.Bottom, Math.Max(blobPoints[i + 1].Rectangle.Bottom, blobPoints[i + 2].Rectangle.Bottom));
                        // Bounding box of the three blobs' rectangles.
                        Rectangle rc = new Rectangle(nL, nT, nR - nL, nB - nT);



                        // debug draw qrcode rectangle in green
                        if (_bDebugMode == true && g != null)
                        {
                            Pen pen = new Pen(Color.Green, 2);
                            g.DrawPolygon(pen, GetPoints(rc));
                            bmpOriginalSourceImageWithShape.Save(strDebugMode + Path.GetFileNameWithoutExtension(_strFileName) + "_WITHSHAPE.bmp");
                        }

                        // crop square
                        int nDim = 0;

                        // The box becomes a square of the smaller side around its centre; a
                        // 120x100 box at (50, 60) has centre (110, 110) and half side 50, giving
                        // (60, 60, 100, 100).
                        Point point = new Point(nL + rc.Width / 2, nT + rc.Height / 2);
                        if ( rc.Width < rc.Height )
                            nDim = rc.Width / 2;
                        else
                            nDim = rc.Height / 2;
                        
                        nL = point.X - nDim;
                        nR = point.X + nDim;
                        nT = point.Y - nDim;
                        nB = point.Y + nDim;

                        rc = new Rectangle(nL, nT, nR - nL, nB - nT);

                        // debug draw qrcode rectangle in navy
                        if (_bDebugMode == true && g != null)
                        {
                            Pen pen = new Pen(Color.Navy, 2);
                            g.DrawPolygon(pen, GetPoints(rc));
                            bmpOriginalSourceImageWithShape.Save(strDebugMode + Path.GetFileNameWithoutExtension(_strFileName) + "_WITHSHAPE.bmp");
                        }

                        // Grown on each side by half the first blob's size, 15 for a 30x30 blob,
                        // turning the example into 130x130 at (45, 45).
                        rc.Inflate(blobPoints[i].Rectangle.Width/2, blobPoints[i].Rectangle.Height/2);

                        // A negative X or Y is set to 0 without changing the size, then width and
                        // height are cut back to the image's edges.
                        if ( rc.X < 0 )
                            rc.X = 0;
                        if (rc.Top < 0)
                            rc.Y = 0;
                        if (rc.Left + rc.Width > _sourcebmp.Width)
                            rc.Width = _sourcebmp.Width - rc.Left;
                        if (rc.Top + rc.Height > _sourcebmp.Height)
                            rc.Height = _sourcebmp.Height - rc.Top;


                        {
                            // Colour crop of the window, binarized with SIS threshold unless it is
                            // already 8bpp indexed.
                            Bitmap bmpQRCodebarcode = _sourcebmp.Clone(rc, _sourcebmp.PixelFormat);

                            // debug draw qrcode rectangle in orange
                            if (_bDebugMode == true && g != null)
                            {
                                Pen pen = new Pen(Color.Orange, 2);
                                g.DrawPolygon(pen, GetPoints(rc));
                                bmpOriginalSourceImageWithShape.Save(strDebugMode + Path.GetFileNameWithoutExtension(_strFileName) + "_WITHSHAPE.bmp");
                                bmpQRCodebarcode.Save(strDebugMode + "extractedQRCode_" + i.ToString() + ".bmp");
                            }

                            seq.Clear();
                            if (bmpQRCodebarcode.PixelFormat != PixelFormat.Format8bppIndexed)
                            {
                                seq.Add(new Grayscale(0.5, 0.419, 0.081));
                                seq.Add(new AForge.Imaging.Filters.SISThreshold());
                                bmpQRCodebarcode = seq.Apply(bmpQRCodebarcode);
                            }

                            #region crop image
                            // The binary crop is trimmed to its black extent, and rc is moved to
                            // the same area in source coordinates through the ref argument.
                            Rectangle rectCrop = GetAutoCropImage(bmpQRCodebarcode, ref rc);
                            Bitmap croppedImage = bmpQRCodebarcode.Clone(rectCrop, bmpQRCodebarcode.PixelFormat);
                            bmpQRCodebarcode.Dispose();
                            bmpQRCodebarcode = croppedImage;
                            #endregion

                            //deskew
                            DocumentSkewChecker skewChecker = new DocumentSkewChecker();
                            // get documents skew angle
                            double skewAngle = skewChecker.GetSkewAngle(bmpQRCodebarcode);

                            Bitmap image = null;
                            // The skew was measured on the trimmed binary crop; the colour crop is
                            // cut again with the updated rc and rotated by that angle.
                            image = _sourcebmp.Clone(rc, _sourcebmp.PixelFormat);

                            // debug images
                            if (_bDebugMode == true)
                                image.Save(strDebugMode + string.Format("deskew_WITH_CROP{0}.bmp", i.ToString()));

                            image = this.GetRotate(image, (float)skewAngle);

                            // bmpClone keeps a copy of the deskewed colour crop for the template
                            // stage.
                            Bitmap bmpClone = (Bitmap)image.Clone();
                            // Two ZXing attempts on the deskewed colour crop, the second passing
                            // true as the third argument.
                            texte = Read(image, true, false);
                            if (this.IsString(str, texte, bCheckWithFindNoCase, ref indexIncrement) == true)
                            {
                                image.Dispose();
                                bmpBlob2.Dispose();
                                bmpClone.Dispose();
                                strText2 += "X";
                                _debugImageInformation += strText2;
                                return true;
                            }
                            strText2 += "\t";
                            texte = Read(image, true, true);
                            if (this.IsString(str, texte, bCheckWithFindNoCase, ref indexIncrement) == true)
                            {
                                image.Dispose();
                                bmpBlob2.Dispose();
                                bmpClone.Dispose();
                                strText2 += "X";
                                _debugImageInformation += strText2;
                                return true;
                            }
                            strText2 += "\t";

                            image.Dispose();
                            // ******* STEP 1 ******
                            if (!Double.IsNaN(skewAngle))
                            {
                                // Step 1 turns the binary crop by the opposite angle with
                                // nearest-neighbour sampling, fills uncovered areas white and
                                // reads it twice; a NaN angle skips this, and Step 2 then works on
                                // the binary crop.
                                AForge.Imaging.Filters.RotateNearestNeighbor filter2 = new AForge.Imaging.Filters.RotateNearestNeighbor(-skewAngle);
                                filter2.FillColor = System.Drawing.Color.White;

                                image = filter2.Apply(bmpQRCodebarcode);
                                texte = Read(image, true, false);
                                if (this.IsString(str, texte, bCheckWithFindNoCase, ref indexIncrement) == true)
                                {
                                    image.Dispose();
                                    bmpBlob2.Dispose();
                                    bmpClone.Dispose();
                                    strText2 += "X";
                                    _debugImageInformation += strText2;
                                    return true;
                                }
                                strText2 += "\t";
                                texte = Read(image, true, true);
                                if (this.IsString(str, texte, bCheckWithFindNoCase, ref indexIncrement) == true)
                                {
                                    image.Dispose();
                                    bmpBlob2.Dispose();
                                    bmpClone.Dispose();
                                    strText2 += "X";
                                    _debugImageInformation += strText2;
                                    return true;
                                }
                                strText2 += "\t";

                            }
                            else // don't do deskew
                                image = bmpQRCodebarcode;


                            // ******* STEP 2 ******
                            Bitmap bmpQRCodeOriginal = bmpBlob2.Clone(blobPoints[0].Rectangle, _sourcebmp.PixelFormat);
                            // Step 2 measures a finder square on the thresholded full image and
                            // uses that size to rebuild modules in image2.
                            Bitmap image2 = null;
                            if (bmpQRCodeOriginal != null && bmpQRCodeOriginal.Width > 0 && bmpQRCodeOriginal.Height > 0)
                            {
                                 // image2 is the working image trimmed to its black extent without
                                 // inflation; rect serves only as a scratch box here.
                                 Rectangle rect = new Rectangle(0, 0, image.Width, image.Height);
                                 Rectangle rect2 = GetAutoCropImage(image, ref rect, false);
                                // Converted through AForge: libgdiplus' Clone keeps the 8 bpp source format,
                                // on which the SetPixel below throws.
                                image2 = AForge.Imaging.Image.Clone(image.Clone(rect2, image.PixelFormat), System.Drawing.Imaging.PixelFormat.Format32bppArgb);

                                // trouver le milieu
                                int b = bmpQRCodeOriginal.Width / 2;
                                int h = bmpQRCodeOriginal.Height / 2;
                                Rectangle milieu = new Rectangle();

                                // From the square's centre, the scans walk left, right, up and
                                // down along the middle row and column to the first pure white
                                // pixel.
                                for (int x = b; x >= 0; x--)
                                {
                                    Color color = bmpQRCodeOriginal.GetPixel(x, h);
                                    if (color.R == 255 && color.G == 255 && color.B == 255)
                                    {
                                        milieu.X = x;
                                        break;
                                    }
                                }

                                for (int x = b; x < bmpQRCodeOriginal.Width; x++)
                                {
                                    Color color = bmpQRCodeOriginal.GetPixel(x, h);
                                    if (color.R == 255 && color.G == 255 && color.B == 255)
                                    {
                                        // milieu.Width becomes the left stop plus the right stop,
                                        // e.g. 5 + 25 = 30; the vertical scans fill Y and Height
                                        // the same way.
                                        milieu.Width = milieu.X + x;
                                        break;
                                    }
                                }


                                for (int y = h; y >= 0; y--)
                                {
                                    Color color = bmpQRCodeOriginal.GetPixel(b, y);
                                    if (color.R == 255 && color.G == 255 && color.B == 255)
                                    {
                                        milieu.Y = y;
                                        break;
                                    }
                                }

                                for (int y = h; y < bmpQRCodeOriginal.Height; y++)
                                {
                                    Color color = bmpQRCodeOriginal.GetPixel(b, y);
                                    if (color.R == 255 && color.G == 255 && color.B == 255)
                                    {
                                        milieu.Height = milieu.Y + y;
                                        break;
                                    }
                                }


                                if (milieu.Width > 0)
                                {
                                    // A third of that value is the tile size, so 30 gives 10-pixel
                                    // tiles.
                                    int nWidth = milieu.Width / 3;
                                    if (nWidth > 0)
                                    {
                                        if (_bDebugMode == true)
                                            image2.Save(strDebugMode + string.Format("deskew_BEFORE_CORRECTED_{0}.bmp", i.ToString()));

                                        // Tiles that would cross the right or bottom edge are not
                                        // visited, so a strip along those edges stays as it was.
                                        for (int x = 0; x + nWidth < image2.Width; x = x + nWidth)
                                        {
                                            for (int y = 0; y + nWidth < image2.Height; y = y + nWidth)
                                            {
                                                Bitmap target = image2.Clone(new Rectangle(x, y, nWidth, nWidth), image2.PixelFormat);
                                                ImageStatistics h2 = new ImageStatistics(target);
                                                if (h2 != null)
                                                {
                                                    double nTotal = h2.PixelsCount;
                                                    double nTotalWithoutBlack = h2.PixelsCountWithoutBlack;
                                                    // Share of black pixels in the tile; at 60% or more
                                                    // the whole tile is painted black, e.g. 65 of 100.
                                                    double nPercentage = (nTotal - nTotalWithoutBlack) / nTotal * 100;
                                                    if (nPercentage >= 60)
                                                    {
                                                        for (int y2 = 0; y2 < nWidth; y2++)
                                                        {
                                                            for (int x2 = 0; x2 < nWidth; x2++)
                                                            {
                                                                image2.SetPixel(x2 + x, y2 + y, Color.Black);
                                                            }
                                                        }
                                                    }
                                                }
                                                target.Dispose();
                                            }
                                        }

                                        if (_bDebugMode == true)
                                            image2.Save(strDebugMode + string.Format("deskew_WITH_CORRECTED_{0}.bmp", i.ToString()));

                                        // ZXing then reads the rebuilt image; a hit releases every
                                        // working bitmap before returning.
                                        texte = Read(image2, true, true);
                                        if (this.IsString(str, texte, bCheckWithFindNoCase, ref indexIncrement) == true)
                                        {
                                            bmpQRCodeOriginal.Dispose();
                                            image2.Dispose();
                                            image.Dispose();
                                            bmpClone.Dispose();
                                            bmpBlob2.Dispose();
                                            strText2 += "X";
                                            _debugImageInformation += strText2;
                                            return true;
                                        }
                                    }
                                }
                                bmpQRCodeOriginal.Dispose();
                            }


                            // Template stage, run only when the reference image was found; the
                            // matcher drops matches under 0.48 similarity.
                            AForge.Imaging.ExhaustiveTemplateMatching templateMatching = new ExhaustiveTemplateMatching(0.48f);
                            Bitmap bitmap = null;
                            if (!String.IsNullOrEmpty(strExeDir))
                                bitmap = new Bitmap(strExeDir);
                            if (bitmap != null)
                            {
                                Bitmap ia = (Bitmap)bitmap.Clone();
                                if (bmpClone.PixelFormat != bitmap.PixelFormat)
                                    bmpClone = AForge.Imaging.Image.Clone(bmpClone, bitmap.PixelFormat);

                                seq.Clear();
                                if (ia.PixelFormat != PixelFormat.Format8bppIndexed)
                                {
                                    // These are the BT.709 luma weights, unlike the weights used
                                    // for the other grayscale steps in this class.
                                    seq.Add(new Grayscale(0.2125, 0.7154, 0.0721));
                                    seq.Add(new AForge.Imaging.Filters.IterativeThreshold());
                                }
                                // image2 gets grayscale and threshold only, because the resize
                                // step is added after this Apply.
                                if ( image2 != null && image2.PixelFormat != PixelFormat.Format8bppIndexed)
                                    image2 = seq.Apply(image2);

                                // The reference is binarized and scaled to exactly the working
                                // image's size, so each match compares a single position.
                                seq.Add(new AForge.Imaging.Filters.ResizeBicubic(image.Width, image.Height));

                                ia = seq.Apply(ia);

                                Bitmap ib = (Bitmap)ia.Clone();

                                // Orientations tried are the reference as it is, then 90, 180 and
                                // 270 degrees, each built from the untouched binary copy ib.
                                skewAngle = 90;
                                for (int j = 0; j < 4; j++)
                                {
                                    string txtTst = strText2;
                                    try
                                    {
                                        // A template similarity above 0.8 counts as found.
                                        AForge.Imaging.TemplateMatch[] matchings = templateMatching.ProcessImage(image, ia);
                                        if (matchings != null && matchings.Length > 0 && matchings[0].Similarity > 0.8)
                                        {
                                            if  (image2 != null )
                                                image2.Dispose();
                                            image.Dispose(); bmpClone.Dispose(); bmpBlob2.Dispose();
                                            ia.Dispose(); bitmap.Dispose(); ib.Dispose();
                                            txtTst += "X";
                                            _debugImageInformation += txtTst;
                                            return true;
                                        }
                                        txtTst += "\t";

                                        seq.Clear();
                                        // The network is trained on the current reference, and any
                                        // value of 0.85 or more in its result for the working
                                        // image counts as found.
                                        NeuralAForge neural = new NeuralAForge();
                                        neural.Train(ia);
                                        double[] distance = neural.CheckBitmap(image);

                                        if (distance != null)
                                        {
                                            for (int h = 0; h != distance.Length; h++)
                                                if (distance[h] * 100 >= 85)
                                                {
                                                    Console.WriteLine("neural network {0}%", distance[h] * 100);
                                                    if (image2 != null)
                                                        image2.Dispose();
                                                    image.Dispose(); bmpClone.Dispose(); bmpBlob2.Dispose(); ia.Dispose(); bitmap.Dispose(); ib.Dispose();
                                                    txtTst += "X";
                                                    _debugImageInformation += txtTst;
                                                    return true;
                                                }
                                        }

                                        if (image2 != null)
                                        {
                                            // The rebuilt image is matched against the same-size
                                            // top-left part of the reference, with a lower bar of
                                            // 0.7.
                                            Bitmap imaCrop = ia.Clone(new Rectangle(0, 0, image2.Width, image2.Height), ia.PixelFormat);
                                            matchings = templateMatching.ProcessImage(image2, imaCrop);
                                            imaCrop.Dispose();
                                            if (matchings != null && matchings.Length > 0 && matchings[0].Similarity > 0.7)
                                            {
                                                image2.Dispose(); image.Dispose(); bmpClone.Dispose(); bmpBlob2.Dispose(); ia.Dispose(); bitmap.Dispose(); ib.Dispose();
                                                txtTst += "X";
                                                _debugImageInformation += txtTst;
                                                return true;
                                            }
                                        }
                                        txtTst += "\t";
                                    }
                                    catch (AForge.Imaging.UnsupportedImageFormatException ex) { Console.WriteLine(ex.Message); }
                                    catch (AForge.Imaging.InvalidImagePropertiesException ex1) { Console.WriteLine(ex1.Message); }
                                    catch { }
                                    // ia is rebuilt from ib on each turn, so the rotations never
                                    // stack up resampling.
                                    ia.Dispose();

                                    seq.Clear();
                                    seq.Add(new AForge.Imaging.Filters.RotateNearestNeighbor(skewAngle));
                                    seq.Add(new AForge.Imaging.Filters.ResizeBicubic(image.Width, image.Height));
                                    ia = seq.Apply(ib);

                                    skewAngle = skewAngle + 90;
                                }
                                if ( image2 != null )
                                    image2.Dispose();
                                ib.Dispose(); bitmap.Dispose(); ia.Dispose();
                            }
                        }
                    }

                }
                // Four tabs keep the trace columns aligned when no window matched or there were
                // too few blobs.
                _debugImageInformation += "\t\t\t\t";
            }
            else
                _debugImageInformation += "\t\t\t\t";

            bmpBlob2.Dispose();
            return false;
        }

        /// <summary>
        /// Compares str with each decoded text, ignoring case by upper-casing both. With
        /// bCheckWithFindNoCase a text containing str matches, and all its digits are joined and
        /// parsed into indexIncrement, e.g. AB12C34 gives 1234; no digits, or digits beyond the
        /// uint range, leave it at 0. Otherwise a text must equal str. A null list gives false.
        /// </summary>
        protected bool IsString(string str, List<string> data, bool bCheckWithFindNoCase, ref uint indexIncrement)
        {
            str = str.ToUpperInvariant();
            if (data != null)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    if (bCheckWithFindNoCase == true)
                    {
                        if (data[i].ToUpperInvariant().IndexOf(str) != -1)
                        {
                            try
                            {
                                indexIncrement = 0;
                                string nIndex = "";
                                for( int h = 0; h < data[i].Length; h++)
                                {
                                    if ( Char.IsDigit(data[i][h]) == true )
                                        nIndex +=  data[i][h];
                                }
                                if ( String.IsNullOrEmpty(nIndex) == false )
                                    indexIncrement = Convert.ToUInt32(nIndex);
                            }
                            catch ( System.FormatException ) { }
                            catch ( OverflowException ) { }
                            return true;
                        }
                    }
                    else
                        if (data[i].ToUpperInvariant().CompareTo(str) == 0)
                            return true;
                }
            }
            return false;
        }
    }
}
