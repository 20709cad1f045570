using System;

namespace ceTe.BelleTor.Rasterizer
{
	/// <summary>The resolution a page is rendered at; a PDF point is 1/72 inch.</summary>
	public class ImageSize
	{
		private float dpi;

		private ImageSize(float dpi)
		{
			this.dpi = dpi;
		}

		public static ImageSize Dpi96
		{
			get{return new ImageSize(96);}
		}

		internal float Dpi
		{
			get{return dpi;}
		}

		internal int ToPixels(double points)
		{
			return Math.Max(1, (int)Math.Round(points * dpi / 72.0));
		}
	}
}
