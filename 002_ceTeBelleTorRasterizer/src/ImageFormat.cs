/*
 * Describes each output image type: which GDI+ encoder writes it, found by MIME type, and how a
 * page is rendered for it. The RendersGray override of each subclass chooses the render format:
 * 8-bit indexed gray in GDI+ and the PDFium gray bitmap, or 24-bit RGB. GetParameterDictionary
 * supplies optional encoder settings. JPEG gets a fixed quality, TIFF gets a compression chosen by
 * colour type, and the other formats use the encoder's defaults. The GIF format also carries
 * dithering and palette settings, with defaults taken from the constants on the base class.
 */
using System;
using System.Drawing.Imaging;

namespace ceTe.BelleTor.Rasterizer
{
	public enum ImageType
	{
		Png,
		Tiff,
		Bmp,
		Gif,
		Jpeg
	}

	public enum BitmapColorFormat
	{
		Rgb,
		RgbA,
		Grayscale,
		Monochrome
	}

	public enum DitheringAlgorithm
	{
		FloydSteinberg,
		Bayer
	}

	public enum PngColorType
	{
		Rgb,
		Grayscale,
		GrayscaleMaxAccuracy,
		Monochrome,
		IndexedColor
	}

	public enum TiffColorType
	{
		Rgb,
		Grayscale,
		GrayscaleMaxAccuracy,
		Monochrome,
		IndexedColor
	}

	public enum BmpColorType
	{
		Rgb,
		Monochrome
	}

	/// <summary>
	/// An output format: the GDI+ pixel format and PDFium bitmap format a page is rendered in, and the
	/// encoder that writes it.
	/// </summary>
	public abstract class ImageFormat
	{
		/// <summary>
		/// Starting values for the dithering fields of GifImageFormat, which a caller can change
		/// through its setters.
		/// </summary>
		internal const DitheringAlgorithm DefaultDitheringAlgorithm = DitheringAlgorithm.FloydSteinberg;
		internal const int DefaultDitheringPercent = 100;

		/// <summary>
		/// Builds a new instance on every read, so two reads never return the same object.
		/// </summary>
		public static JpegImageFormat Jpeg
		{
			get{return new JpegImageFormat();}
		}

		public abstract ImageType ImageType { get; }

		public bool AntiAliasing
		{
			get{return true;}
		}

		internal abstract string MimeType { get; }

		// Gray-level output renders 8-bit gray, everything else 24-bit BGR (PDFium FPDFBitmap_Gray = 1, FPDFBitmap_BGR = 2).
		internal virtual bool RendersGray
		{
			get{return false;}
		}

		internal PixelFormat GdiPixelFormat
		{
			// Derived from RendersGray alone. With gray, GDI+ uses 8-bit indexed pixels to match
			// the 8-bit PDFium bitmap; otherwise it uses 24-bit RGB.
			get{return RendersGray ? PixelFormat.Format8bppIndexed : PixelFormat.Format24bppRgb;}
		}

		internal int FPDFImageType
		{
			get{return RendersGray ? Module1.FPDFBitmap_Gray : 2;}
		}

		/// <summary>
		/// Walks the installed GDI+ encoders and returns the first whose MimeType equals the
		/// argument exactly. If none matches, it throws instead of returning null, so a platform
		/// without, say, a TIFF encoder fails here before any save.
		/// </summary>
		internal ImageCodecInfo GetEncoderInfo(string mimeType)
		{
			foreach(ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
			{
				if(codec.MimeType == mimeType)
					return codec;
			}
			throw new PdfRasterizerException("No encoder for " + mimeType);
		}

		/// <summary>
		/// Null asks the encoder for its own defaults. PNG, BMP and GIF keep this; JPEG and TIFF
		/// override it.
		/// </summary>
		internal virtual EncoderParameters GetParameterDictionary()
		{
			return null;
		}
	}

	public class JpegImageFormat : ImageFormat
	{
		public override ImageType ImageType
		{
			get{return ImageType.Jpeg;}
		}

		internal override string MimeType
		{
			get{return "image/jpeg";}
		}

		internal override EncoderParameters GetParameterDictionary()
		{
			EncoderParameters parameters = new EncoderParameters(1);
			// Quality is fixed at 80 on the encoder's 0–100 scale, and nothing in this class lets
			// a caller change it.
			parameters.Param[0] = new EncoderParameter(Encoder.Quality, 80L);
			return parameters;
		}
	}

	public class PngImageFormat : ImageFormat
	{
		private PngColorFormat colorFormat;

		public PngImageFormat(PngColorFormat colorFormat)
		{
			this.colorFormat = colorFormat;
		}

		public override ImageType ImageType
		{
			get{return ImageType.Png;}
		}

		public PngColorFormat ColorFormat
		{
			get{return colorFormat;}
		}

		internal override string MimeType
		{
			get{return "image/png";}
		}

		internal override bool RendersGray
		{
			// Three PNG colour types render gray. Rgb and IndexedColor render 24-bit RGB, so any
			// reduction to a palette has to happen after rendering.
			get{return colorFormat.ColorType == PngColorType.Grayscale || colorFormat.ColorType == PngColorType.GrayscaleMaxAccuracy || colorFormat.ColorType == PngColorType.Monochrome;}
		}
	}

	public class TiffImageFormat : ImageFormat
	{
		private TiffColorFormat colorFormat;

		public TiffImageFormat(TiffColorFormat colorFormat)
		{
			this.colorFormat = colorFormat;
		}

		public override ImageType ImageType
		{
			get{return ImageType.Tiff;}
		}

		public TiffColorFormat ColorFormat
		{
			get{return colorFormat;}
		}

		internal override string MimeType
		{
			get{return "image/tiff";}
		}

		internal override bool RendersGray
		{
			// Same rule as for PNG: Rgb and IndexedColor render in colour, and the three
			// gray-level types render gray.
			get{return colorFormat.ColorType == TiffColorType.Grayscale || colorFormat.ColorType == TiffColorType.GrayscaleMaxAccuracy || colorFormat.ColorType == TiffColorType.Monochrome;}
		}

		internal override EncoderParameters GetParameterDictionary()
		{
			EncoderParameters parameters = new EncoderParameters(1);
			parameters.Param[0] = Compression();
			return parameters;
		}

		/// <summary>saveFlag is an EncoderValue: MultiFrame (18) starts a multi-page file, FrameDimensionPage (23) adds a page.</summary>
		internal EncoderParameters GetEncoderParameters(EncoderValue saveFlag)
		{
			// The save flag comes first and the compression second, and both go together on every
			// multi-frame TIFF save.
			EncoderParameters parameters = new EncoderParameters(2);
			parameters.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)saveFlag);
			parameters.Param[1] = Compression();
			return parameters;
		}

		/// <summary>
		/// Only Monochrome gets CCITT Group 4; every other TIFF colour type, gray included, is
		/// written with LZW.
		/// </summary>
		private EncoderParameter Compression()
		{
			return new EncoderParameter(Encoder.Compression,
				(long)(colorFormat.ColorType == TiffColorType.Monochrome ? EncoderValue.CompressionCCITT4 : EncoderValue.CompressionLZW));
		}
	}

	public class BmpImageFormat : ImageFormat
	{
		private BmpColorFormat colorFormat;

		public BmpImageFormat(BmpColorFormat colorFormat)
		{
			this.colorFormat = colorFormat;
		}

		public override ImageType ImageType
		{
			get{return ImageType.Bmp;}
		}

		public BmpColorFormat ColorFormat
		{
			get{return colorFormat;}
		}

		internal override string MimeType
		{
			get{return "image/bmp";}
		}

		internal override bool RendersGray
		{
			// Only Monochrome renders gray; Rgb BMP output stays 24-bit.
			get{return colorFormat.ColorType == BmpColorType.Monochrome;}
		}
	}

	public class GifImageFormat : ImageFormat
	{
		private int ditheringPercent = DefaultDitheringPercent;
		private DitheringAlgorithm ditheringAlgorithm = DefaultDitheringAlgorithm;
		private Palette colorPalette;

		public override ImageType ImageType
		{
			get{return ImageType.Gif;}
		}

		public int DitheringPercent
		{
			get{return ditheringPercent;}
			set{ditheringPercent = value;}
		}

		public DitheringAlgorithm DitheringAlgorithm
		{
			get{return ditheringAlgorithm;}
			set{ditheringAlgorithm = value;}
		}

		/// <summary>Null lets the palette be chosen from the page's own colours.</summary>
		public Palette ColorPalette
		{
			get{return colorPalette;}
			set{colorPalette = value;}
		}

		internal override string MimeType
		{
			get{return "image/gif";}
		}
	}
}
