/*
 * Represents one page of an InputPdf by its 0-based index and renders it into a GDI+ bitmap shaped
 * for the chosen output format. HandleBitmap picks one of four paths from the format and color
 * type: pass-through, palette fix-up for max-accuracy grayscale, dithering to 1-bit monochrome, or
 * palette quantization with dithering to 8-bit indexed color. The conversion helpers lock the
 * source and target bits, dither, unlock, then dispose the source and return a new bitmap, so
 * callers must continue with the returned bitmap only. Disposing a page only drops its InputPdf
 * reference and never disposes the shared input.
 */
using System;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace ceTe.BelleTor.Rasterizer
{
	public partial class PdfRasterizerPage : IDisposable
	{
		
		#region HandleBitmap

		/// <summary>
		/// The checks run in order. For example, TIFF Grayscale returns the bitmap unchanged, TIFF
		/// Monochrome is dithered to 1bpp, and GIF of any kind is quantized to 8bpp indexed.
		/// </summary>
		internal static Bitmap HandleBitmap(Bitmap bitmap, ImageFormat imageFormat, ImageSize imageSize)
		{
			if(imageFormat.ImageType == ImageType.Png && (((PngImageFormat) imageFormat).ColorFormat.ColorType == PngColorType.Grayscale || ((PngImageFormat) imageFormat).ColorFormat.ColorType == PngColorType.Rgb) 
				|| (imageFormat.ImageType == ImageType.Tiff && (((TiffImageFormat)imageFormat).ColorFormat.ColorType == TiffColorType.Grayscale || ((TiffImageFormat)imageFormat).ColorFormat.ColorType == TiffColorType.Rgb))
				|| (imageFormat.ImageType == ImageType.Bmp && (((BmpImageFormat)imageFormat).ColorFormat.ColorType == BmpColorType.Rgb)))
			{
				return bitmap;
			}
			else if(imageFormat.ImageType == ImageType.Png && ((PngImageFormat) imageFormat).ColorFormat.ColorType == PngColorType.Monochrome
				|| (imageFormat.ImageType == ImageType.Tiff && ((TiffImageFormat)imageFormat).ColorFormat.ColorType == TiffColorType.Monochrome)
				|| (imageFormat.ImageType == ImageType.Bmp && ((BmpImageFormat)imageFormat).ColorFormat.ColorType == BmpColorType.Monochrome ))
			{
				
				return PdfRasterizerPage.MonochromeColorFormat(imageFormat, imageSize, bitmap);
			}
			else if(imageFormat.ImageType == ImageType.Png && ((PngImageFormat) imageFormat).ColorFormat.ColorType == PngColorType.GrayscaleMaxAccuracy 
				|| (imageFormat.ImageType == ImageType.Tiff && ((TiffImageFormat)imageFormat).ColorFormat.ColorType == TiffColorType.GrayscaleMaxAccuracy))
			{
				// The palette is rewritten in place and the same bitmap object is returned.
				FixGdiPlusGrayscalePalette(bitmap);
				return bitmap;
			}
			else
			{
			
				if(imageFormat.ImageType == ImageType.Gif || 
					(imageFormat.ImageType == ImageType.Png && ((PngImageFormat) imageFormat).ColorFormat.ColorType == PngColorType.IndexedColor) 
					|| (imageFormat.ImageType == ImageType.Tiff && ((TiffImageFormat)imageFormat).ColorFormat.ColorType == TiffColorType.IndexedColor))
				{
					return PdfRasterizerPage.IndexColorFormat(imageFormat, imageSize, bitmap);
				}
				// Any other format and color-type combination goes to the encoder unchanged.
				return bitmap;
			}
		}
		#endregion

		#region Non-public members

		private InputPdf inputPdf;
		/// <summary>
		/// This is the 0-based index produced by PdfRasterizer's range conversion.
		/// </summary>
		private int pageNumber;

		#endregion

		#region Non-public methods

		internal PdfRasterizerPage(InputPdf inputPdf, int pageNumber)
		{
			this.inputPdf = inputPdf;
			this.pageNumber = pageNumber;
		}

		#endregion

		#region Non-public properties

		internal int PageNumber
		{
			get{return pageNumber;}
		}

		#endregion
	
		#region Public methods

		/// <summary>
		/// Renders, converts and encodes into stream, then disposes the bitmap; the stream stays
		/// open and its position is left after the written data.
		/// </summary>
		public void Draw(Stream stream, ImageFormat imageFormat, ImageSize imageSize)
		{
			Bitmap image = 
				DrawBitmap(imageFormat.GdiPixelFormat, imageFormat.FPDFImageType, imageSize, imageFormat.AntiAliasing);
				
			image = PdfRasterizerPage.HandleBitmap(image, imageFormat, imageSize);

			image.Save(stream, imageFormat.GetEncoderInfo(imageFormat.MimeType), imageFormat.GetParameterDictionary());
			if(image != null)
			{
				image.Dispose();
			}
		}

		public byte[] Draw(ImageFormat imageFormat, ImageSize imageSize)
		{
			MemoryStream stream = new MemoryStream();
			this.Draw(stream, imageFormat, imageSize);

			// The length is read after Draw has finished writing, and it is cast to int for the
			// array size.
			byte[] result = new byte[(int) stream.Length];

			stream.Seek(0, SeekOrigin.Begin);
			stream.Read(result, 0, result.Length);

			stream.Close();

			return result;
		}

		/// <summary>
		/// The returned bitmap belongs to the caller. Monochrome renders 8bpp gray first and then
		/// dithers it to 1bpp with the format defaults; any value not matched falls to the default
		/// case, 24bpp RGB.
		/// </summary>
		public Bitmap DrawToBitmap(BitmapColorFormat colorFormat, ImageSize imageSize, bool antiAliasing)
		{	
			switch(colorFormat)
			{
				case BitmapColorFormat.Grayscale:
				Bitmap bitmap = this.DrawBitmap(System.Drawing.Imaging.PixelFormat.Format8bppIndexed, 
					Module1.FPDFBitmap_Gray, imageSize, antiAliasing);
					PdfRasterizerPage.FixGdiPlusGrayscalePalette(bitmap);
					return bitmap;
				case BitmapColorFormat.Monochrome:
				Bitmap bitmap2 = this.DrawBitmap(System.Drawing.Imaging.PixelFormat.Format8bppIndexed, 
					Module1.FPDFBitmap_Gray, imageSize, antiAliasing);
					return MonochromeColorFormat(System.Drawing.Imaging.PixelFormat.Format8bppIndexed, imageSize, bitmap2, 
						ImageFormat.DefaultDitheringAlgorithm, ImageFormat.DefaultDitheringPercent);
				case BitmapColorFormat.RgbA:
					return this.DrawBitmap(System.Drawing.Imaging.PixelFormat.Format32bppArgb, 4, 
						imageSize, antiAliasing);
					
				default:
					return this.DrawBitmap(System.Drawing.Imaging.PixelFormat.Format24bppRgb, 
						2, 
						imageSize, antiAliasing);
			}
		}

		public Bitmap DrawToBitmap(BitmapColorFormat colorFormat, ImageSize imageSize)
		{
			// Anti-aliasing is on unless the three-argument overload is used.
			return this.DrawToBitmap(colorFormat, imageSize, true);
		}


		#endregion

		/// <summary>
		/// Bitmap.Palette hands back a copy, so the edited entries take effect only when assigned
		/// back at the end. GrayscalePalette.Colors needs at least as many entries as the bitmap's
		/// palette.
		/// </summary>
		private static void FixGdiPlusGrayscalePalette(Bitmap bitmap)
		{
			int i;
			ColorPalette palette = bitmap.Palette;
			
			System.Drawing.Color[] colors = GrayscalePalette.Colors;

			i = 0;
			int entryCount = palette.Entries.Length;
			while(i < entryCount)
			{
				palette.Entries[i] = colors[i];
				i = i + 1;
			}
			bitmap.Palette = palette;
		}

		/// <summary>
		/// Reached only for GIF, indexed PNG and indexed TIFF. The settings come from the GIF
		/// format itself or from the PNG or TIFF indexed color format, and the casts rely on
		/// HandleBitmap's color-type checks.
		/// </summary>
		private static Bitmap IndexColorFormat(ImageFormat imageFormat, ImageSize imageSize,
			Bitmap bitmap)
		{
			Bitmap result;
			int ditheringPercent;
			DitheringAlgorithm algorithm;
			Palette colorPalette;
			if(imageFormat.ImageType == ImageType.Gif)
			{
				GifImageFormat gifFormat = (GifImageFormat) imageFormat;
				ditheringPercent = gifFormat.DitheringPercent;
				algorithm = gifFormat.DitheringAlgorithm;
				colorPalette = gifFormat.ColorPalette;
			}
			else if(imageFormat.ImageType == ImageType.Png)
			{
				PngIndexedColorFormat pngFormat = (PngIndexedColorFormat)((PngImageFormat)imageFormat).ColorFormat;
				ditheringPercent = pngFormat.DitheringPercent;
				algorithm = pngFormat.DitheringAlgorithm;
				colorPalette = pngFormat.ColorPalette;
			}
			else
			{
				TiffIndexedColorFormat tiffFormat = (TiffIndexedColorFormat)((TiffImageFormat)imageFormat).ColorFormat;
				ditheringPercent = tiffFormat.DitheringPercent;
				algorithm = tiffFormat.DitheringAlgorithm;
				colorPalette = tiffFormat.ColorPalette;
			}

			int width = bitmap.Width;
			int height = bitmap.Height;

			
			result = 
				new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format8bppIndexed);
			// The converted image keeps the rendered image's DPI.
			result.SetResolution(bitmap.HorizontalResolution, bitmap.VerticalResolution);
			Rectangle rectangle = new Rectangle(0, 0, width, height);

			BitmapData source = 
				bitmap.LockBits(rectangle, System.Drawing.Imaging.ImageLockMode.ReadOnly, imageFormat.GdiPixelFormat);

			BitmapData dest = 
				result.LockBits(rectangle, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format8bppIndexed);

			// The quantizer is tied to result and is built from the locked source pixels and the
			// chosen palette.
			PaletteQuantizer quantizer = 
				CreateQuantizer(result, source, colorPalette, width, height);

			// Any algorithm other than Bayer uses Floyd-Steinberg.
			if(algorithm == DitheringAlgorithm.Bayer)
			{
				BayerDithering.Apply(source, dest, ditheringPercent, quantizer, width, height);
			}
			else
			{
				FloydSteinbergDithering.Apply(source, dest, ditheringPercent, quantizer, width, height);
			}

			// The palette is applied after dithering and before either bitmap is unlocked.
			quantizer.ApplyPalette();

			result.UnlockBits(dest);
			// Both bitmaps are unlocked before the source is disposed.
			bitmap.UnlockBits(source);

			if(bitmap != null)
			{
				bitmap.Dispose();
			}

			return result;
		}

		/// <summary>
		/// The source's palette is reset to the grayscale palette before its bits are locked. The
		/// dithering then writes into a new 1bpp bitmap, and the source bitmap is disposed.
		/// </summary>
		private static Bitmap MonochromeColorFormat(System.Drawing.Imaging.PixelFormat pixelFormat, ImageSize imageSize,
			Bitmap bitmap, DitheringAlgorithm algorithm, int ditheringPercent)
		{
			int width;
			int height;
			
			width = bitmap.Width;
			height = bitmap.Height;

			Bitmap result = 
				new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format1bppIndexed);
			result.SetResolution(bitmap.HorizontalResolution, bitmap.VerticalResolution);
			Rectangle rectangle = new Rectangle(0, 0, width, height);

			PdfRasterizerPage.FixGdiPlusGrayscalePalette(bitmap);

			BitmapData dest = 
				result.LockBits(rectangle, ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format1bppIndexed);

			BitmapData source = 
				bitmap.LockBits(rectangle, ImageLockMode.ReadOnly, pixelFormat);

			// Any algorithm other than FloydSteinberg, including Bayer, uses Bayer here.
			if(algorithm == DitheringAlgorithm.FloydSteinberg)
			{
				FloydSteinbergDithering.Apply(source, dest, ditheringPercent, width, height);
			}
			else
			{
				BayerDithering.Apply(source, dest, ditheringPercent, width, height);
			}

			result.UnlockBits(dest);
			bitmap.UnlockBits(source);

			if(bitmap != null)
			{
				bitmap.Dispose();
			}


			return result;
		}

		/// <summary>
		/// Reads the dithering settings from the BMP, TIFF or PNG monochrome color format and
		/// passes them on. The casts throw InvalidCastException if the color format is not the
		/// monochrome subtype.
		/// </summary>
		private static Bitmap MonochromeColorFormat(ImageFormat imageFormat, ImageSize imageSize,
			Bitmap bitmap)
		{
			DitheringAlgorithm algorithm; 
			int ditheringPercent;

			if(imageFormat.ImageType == ImageType.Bmp)
			{
				BmpMonochromeColorFormat format = (BmpMonochromeColorFormat) ((BmpImageFormat) imageFormat).ColorFormat;
				
				ditheringPercent = format.DitheringPercent;

				algorithm= format.DitheringAlgorithm;
			}
			else if(imageFormat.ImageType == ImageType.Tiff)
			{
				TiffMonochromeColorFormat colorFormat = (TiffMonochromeColorFormat) ((TiffImageFormat) imageFormat).ColorFormat;

				ditheringPercent = colorFormat.DitheringPercent;

				algorithm = colorFormat.DitheringAlgorithm;
			}
			else
			{
				PngMonochromeColorFormat pngFormat = (PngMonochromeColorFormat)((PngImageFormat) imageFormat).ColorFormat;
	
				ditheringPercent = pngFormat.DitheringPercent;

				algorithm = pngFormat.DitheringAlgorithm;

			}
			
			return PdfRasterizerPage.MonochromeColorFormat(imageFormat.GdiPixelFormat, imageSize, bitmap, algorithm, ditheringPercent);

		}
		
		#region IDisposable Members

		private static int minThumbnailDimension = 5000;
		private static int maxDimension = 5000;
		
		~PdfRasterizerPage()
		{
			Dispose();
		}


		/// <summary>
		/// Both paths only clear the InputPdf reference, because the input belongs to the
		/// rasterizer or to the caller.
		/// </summary>
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
		{
			if(disposing)
			{
				this.dispose();
			}
			else
			{
				this.finalize();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void dispose()
		{
			
			this.inputPdf = null;

		}

		private void finalize()
		{

			this.inputPdf = null;
		}
	
		#endregion
	}
}
