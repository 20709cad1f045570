using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace ceTe.BelleTor.Rasterizer
{
	public partial class PdfRasterizerPage
	{
		/// <summary>
		/// Renders the page through the engine straight into a GDI+ bitmap of pixelFormat (fpdfImageType is the
		/// matching PDFium bitmap format), on white, at the size's resolution. Neither side may exceed maxDimension
		/// pixels; a larger page is scaled down to fit, keeping its aspect.
		/// </summary>
		internal unsafe Bitmap DrawBitmap(PixelFormat pixelFormat, int fpdfImageType, ImageSize imageSize, bool antiAliasing)
		{
			InputPdfPage page = inputPdf.Pages[pageNumber];
			int width = imageSize.ToPixels(page.Width);
			int height = imageSize.ToPixels(page.Height);
			float dpi = imageSize.Dpi;
			if(width > maxDimension || height > maxDimension)
			{
				double scale = Math.Min((double)maxDimension / width, (double)maxDimension / height);
				width = Math.Max(1, (int)(width * scale));
				height = Math.Max(1, (int)(height * scale));
				dpi = (float)(dpi * scale);
			}

			Bitmap bitmap = new Bitmap(width, height, pixelFormat);
			bitmap.SetResolution(dpi, dpi);
			if(pixelFormat == PixelFormat.Format8bppIndexed)
				FixGdiPlusGrayscalePalette(bitmap);

			BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, pixelFormat);
			try
			{
				void* fpdfBitmap = Module1.FPDFBitmap_CreateEx(width, height, fpdfImageType, (void*)data.Scan0, data.Stride);
				if(fpdfBitmap == null)
					throw new PdfRasterizerException("Unable to create the page bitmap");
				Module1.FPDFBitmap_FillRect(fpdfBitmap, 0, 0, width, height, 0xFFFFFFFF);
				int flags = Module1.FPDF_ANNOT;
				if(!antiAliasing)
					flags |= Module1.FPDF_RENDER_NO_SMOOTHTEXT | Module1.FPDF_RENDER_NO_SMOOTHIMAGE | Module1.FPDF_RENDER_NO_SMOOTHPATH;
				Module1.FPDF_RenderPageBitmap(fpdfBitmap, page.FpdfPage, 0, 0, width, height, 0, flags);
				Module1.FPDFBitmap_Destroy(fpdfBitmap);
			}
			finally
			{
				bitmap.UnlockBits(data);
			}
			return bitmap;
		}

		/// <summary>
		/// The quantizer for indexed output: the given palette, or else the page's most used colours.
		/// </summary>
		private static PaletteQuantizer CreateQuantizer(Bitmap result, BitmapData source, Palette colorPalette, int width, int height)
		{
			Color[] colors = colorPalette != null ? colorPalette.Colors : PaletteQuantizer.PopularColors(source, width, height);
			return new PaletteQuantizer(result, colors);
		}
	}
}
