/*
 * Describes the pixel layout an output image is written with, one class family per container. The
 * PNG, TIFF and BMP bases each record a colour type from the matching enum. Their subclasses fix
 * that type in the constructor and add the settings it needs. Monochrome subclasses carry a
 * dithering algorithm and strength, and indexed-colour ones also carry an optional palette. Both
 * start from the ImageFormat defaults, Floyd–Steinberg at 100 percent. Grayscale and RGB have no
 * subclass: they are made by passing the type to the public base constructor.
 */
using System;

namespace ceTe.BelleTor.Rasterizer
{
	public class PngColorFormat
	{
		/// <summary>
		/// Set once by the constructor and read-only afterwards; each subclass passes a fixed
		/// value.
		/// </summary>
		private PngColorType colorType;

		public PngColorFormat(PngColorType colorType)
		{
			this.colorType = colorType;
		}

		public PngColorType ColorType
		{
			get{return colorType;}
		}
	}

	public class PngMonochromeColorFormat : PngColorFormat
	{
		public PngMonochromeColorFormat() : base(PngColorType.Monochrome)
		{
		}

		public int DitheringPercent { get; set; } = ImageFormat.DefaultDitheringPercent;
		public DitheringAlgorithm DitheringAlgorithm { get; set; } = ImageFormat.DefaultDitheringAlgorithm;
	}

	public class PngIndexedColorFormat : PngColorFormat
	{
		public PngIndexedColorFormat() : base(PngColorType.IndexedColor)
		{
		}

		public int DitheringPercent { get; set; } = ImageFormat.DefaultDitheringPercent;
		public DitheringAlgorithm DitheringAlgorithm { get; set; } = ImageFormat.DefaultDitheringAlgorithm;
		/// <summary>
		/// Left null unless a caller sets it; nothing in this class fills it.
		/// </summary>
		public Palette ColorPalette { get; set; }
	}

	public class TiffColorFormat
	{
		private TiffColorType colorType;

		public TiffColorFormat(TiffColorType colorType)
		{
			this.colorType = colorType;
		}

		public TiffColorType ColorType
		{
			get{return colorType;}
		}
	}

	public class TiffMonochromeColorFormat : TiffColorFormat
	{
		public TiffMonochromeColorFormat() : base(TiffColorType.Monochrome)
		{
		}

		public int DitheringPercent { get; set; } = ImageFormat.DefaultDitheringPercent;
		public DitheringAlgorithm DitheringAlgorithm { get; set; } = ImageFormat.DefaultDitheringAlgorithm;
	}

	public class TiffIndexedColorFormat : TiffColorFormat
	{
		public TiffIndexedColorFormat() : base(TiffColorType.IndexedColor)
		{
		}

		public int DitheringPercent { get; set; } = ImageFormat.DefaultDitheringPercent;
		public DitheringAlgorithm DitheringAlgorithm { get; set; } = ImageFormat.DefaultDitheringAlgorithm;
		public Palette ColorPalette { get; set; }
	}

	public class BmpColorFormat
	{
		private BmpColorType colorType;

		public BmpColorFormat(BmpColorType colorType)
		{
			this.colorType = colorType;
		}

		public BmpColorType ColorType
		{
			get{return colorType;}
		}
	}

	public class BmpMonochromeColorFormat : BmpColorFormat
	{
		public BmpMonochromeColorFormat() : base(BmpColorType.Monochrome)
		{
		}

		public int DitheringPercent { get; set; } = ImageFormat.DefaultDitheringPercent;
		public DitheringAlgorithm DitheringAlgorithm { get; set; } = ImageFormat.DefaultDitheringAlgorithm;
	}
}
