/*
 * Produces a thumbnail Image for a file path, choosing a loader by file extension. PDFs go through
 * a ToolPDF that is created on first use and kept for later calls, while TIF, BMP, JPG, PNG and
 * GIF files are read with Image.FromFile. The loaded image is then scaled by ResizeImage. A load
 * failure or an unknown extension returns a bitmap showing the error text, built by
 * GenerateErrorBitmap, instead of throwing. Dispose releases the cached ToolPDF.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace ObdaLin.Images
{
    [ComVisible(true), Guid("faffd1db-4e3c-4557-becf-e562514c906f")]
    public class ToolImage : IToolImage
    {
        #region Attributes
        private string m_strLastError = "";

        /// <summary>
        /// Created lazily by GetThumbnail on the first PDF and reused for every later PDF until
        /// Dispose.
        /// </summary>
        private ToolPDF mToolPDF;  
        #endregion

        #region Init and Delete
        public void Dispose()
        {
            if (mToolPDF != null)
                mToolPDF.Dispose();
        }
        #endregion
        
        #region Public Members

        public Image GetThumbnail(string strFileToOpen, Size sizeImg)
        {
            Image imgTmp = null;
            try
            {
                // ToUpper makes the match case-insensitive, but only the listed spellings count,
                // so .jpeg or .tiff fall to the default branch. A null path gives a null
                // extension, so ToUpper throws, and the empty catch turns that into the generic
                // error image.
                switch (Path.GetExtension(strFileToOpen).ToUpper())
                {
                    case ".PDF":
                    {

                        if (mToolPDF == null)
                            mToolPDF = new ToolPDF();
                        if (mToolPDF != null)
                            imgTmp = mToolPDF.GetThumbnail(strFileToOpen, sizeImg);
                        if (imgTmp == null)
                            return GenerateErrorBitmap("Error when rendering PDF");
                        break;
                    }
                    case ".TIF":
                    case ".BMP":
                    case ".JPG":
                    case ".PNG":
                    case ".GIF":
                    {
                        imgTmp = Image.FromFile(strFileToOpen);
                        break;
                    }
                    default:
                        return GenerateErrorBitmap("Unsupported format");
                }
            }
            catch
            {
            }

            if (imgTmp == null)
            {
                return GenerateErrorBitmap("Error when getting image");
            }
            try
            {
                Image imgResized = ResizeImage(imgTmp, sizeImg.Width, sizeImg.Height);
                // The resized bitmap is a separate drawing, so the source can be freed here, which
                // also releases the file that Image.FromFile keeps open.
                imgTmp.Dispose();
                return imgResized;
            }
            catch (Exception)
            {
                // If scaling fails, the caller gets the unscaled source image rather than an error
                // bitmap.
                return imgTmp;
            }
        }

        #endregion

        #region Properties

        public string LastError
        {
            get
            {
                return m_strLastError;
            }
            set
            {
                m_strLastError = value;
            }
        }

        #endregion

        #region Protected Members

        /// <summary>
        /// Draws the message at offset (5,5) on a canvas 100 pixels wider and taller than the
        /// measured text, for example 150 by 21 text gives a 250 by 121 bitmap.
        /// </summary>
        protected Image GenerateErrorBitmap(string strErrorMsg)
        {
            // Create dummy bitmap (required for drawing)
            Bitmap bmp = new Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
            // Building the larger bitmap from this one stretches this white pixel across the whole
            // canvas, which gives the background.
            bmp.SetPixel(0, 0, Color.White);

            // Set drawing parameters
            var graphicDummy = Graphics.FromImage(bmp);
            graphicDummy.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            graphicDummy.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            graphicDummy.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

            // Measure text Area
            var fontText = new Font(new FontFamily("Times New Roman"), 18, GraphicsUnit.Pixel);
            SizeF textSize = new SizeF();
            textSize = graphicDummy.MeasureString(strErrorMsg, fontText);
            var textArea = new RectangleF(new PointF(5, 5), textSize);

            // Create real image used 
            Bitmap img = new Bitmap(bmp, Convert.ToInt32(textArea.Width) + 100, Convert.ToInt32(textArea.Height) + 100);
            graphicDummy.Dispose();
            bmp.Dispose();

            // Draw into image
            graphicDummy = Graphics.FromImage(img);
            graphicDummy.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            graphicDummy.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            graphicDummy.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
            graphicDummy.DrawString(strErrorMsg, fontText, Brushes.Black, textArea);
            graphicDummy.Flush();
            graphicDummy.Dispose();

            // Return generated image
            return (img);
        }

        private int m_nErrorCode = 0;

        public int ErrorCode
        {
            get
            {
                return m_nErrorCode;
            }
            set
            {
                m_nErrorCode = value;
            }
        }

        /// <summary>
        /// Scales by the ratio of the larger target side to the larger source side. Portrait
        /// sources get both sides scaled, landscape sources only their height, and square sources
        /// are stretched to the exact target size. For example, a 100 by 100 target gives 50 by 100
        /// for a 400-wide, 800-high source and 100 by 50 for an 800-wide, 400-high one.
        /// </summary>
        protected Image ResizeImage(Image image, int width, int height)
        {
            decimal ratioOriginal = 1;
            try
            {
                // Keep ratio between the post
                ratioOriginal = Math.Max(Convert.ToDecimal(width), Convert.ToDecimal(height)) / Math.Max(Convert.ToDecimal(image.Width), Convert.ToDecimal(image.Height));
                // a portrait image is detected
                if ((image.Width < image.Height))
                {
                    width = Convert.ToInt32(Convert.ToDecimal(image.Width) * ratioOriginal);// result always < to width
                    height = Convert.ToInt32(Convert.ToDecimal(image.Height) * ratioOriginal);
                }
                else if ((image.Width > image.Height))
                    height = Convert.ToInt32(Convert.ToDecimal(image.Height) * ratioOriginal);// Result always < to height
            }
            catch
            {
            }
            // If the ratio step threw, for instance on a zero-sized source, the requested width
            // and height are used unchanged.
            Image img = new Bitmap(width, height);
            using (var gfx = Graphics.FromImage(img))
            {
                gfx.DrawImage(image, new System.Drawing.Rectangle(System.Drawing.Point.Empty, new Size(width, height)));
            }
            return img;
        }

        #endregion
    }
}
