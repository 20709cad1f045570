/*
 * Holds the colour sets used for indexed output and maps rendered colours onto them. Palette is
 * the validated list a caller supplies, and GrayscalePalette builds a 256-step gray ramp on first
 * use. PaletteQuantizer answers nearest-colour lookups through a per-instance cache, then writes
 * its colours into the result bitmap's palette. PopularColors derives a palette from a 24-bit
 * image when none is supplied.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace ceTe.BelleTor.Rasterizer
{
	/// <summary>A fixed set of up to 256 colours for indexed output.</summary>
	public class Palette
	{
		private Color[] colors;

		public Palette(Color[] colors)
		{
			// The bounds match an 8-bit index: 256 colours fit, while 257, null and an empty array
			// are rejected. The array itself is stored, so later changes to it show through
			// Colors.
			if(colors == null || colors.Length == 0 || colors.Length > 256)
				throw new PdfRasterizerException("A palette holds 1 to 256 colours");
			this.colors = colors;
		}

		public Color[] Colors
		{
			get{return colors;}
		}
	}

	internal static class GrayscalePalette
	{
		private static Color[] colors;

		/// <summary>The 256-entry gray ramp, index i = gray level i.</summary>
		internal static Color[] Colors
		{
			get
			{
				// Built on the first read; later reads return the same array instance.
				if(colors == null)
				{
					Color[] ramp = new Color[256];
					for(int i = 0; i < 256; i++)
						ramp[i] = Color.FromArgb(i, i, i);
					colors = ramp;
				}
				return colors;
			}
		}
	}

	/// <summary>Maps colours to the nearest entry of a palette and gives that palette to the result bitmap.</summary>
	internal class PaletteQuantizer
	{
		private Bitmap result;
		private Color[] colors;
		private Dictionary<int, byte> cache = new Dictionary<int, byte>();

		internal PaletteQuantizer(Bitmap result, Color[] colors)
		{
			this.result = result;
			this.colors = colors;
		}

		internal Color this[int index]
		{
			get{return colors[index];}
		}

		internal byte GetIndex(int r, int g, int b)
		{
			// Packs the three 0..255 channels into one key: r 255, g 128, b 0 gives 0xFF8000.
			int key = (r << 16) | (g << 8) | b;
			byte index;
			if(cache.TryGetValue(key, out index))
				return index;
			int best = int.MaxValue;
			// Uses squared RGB distance; the strict < keeps the lowest index among equally near
			// entries.
			for(int i = 0; i < colors.Length; i++)
			{
				int dr = colors[i].R - r, dg = colors[i].G - g, db = colors[i].B - b;
				int distance = dr * dr + dg * dg + db * db;
				if(distance < best)
				{
					best = distance;
					index = (byte)i;
				}
			}
			cache[key] = index;
			return index;
		}

		internal void ApplyPalette()
		{
			ColorPalette palette = result.Palette;
			// Entries beyond the colour list are set to black. The edited palette is then assigned
			// back, because that assignment is what updates the bitmap.
			for(int i = 0; i < palette.Entries.Length; i++)
				palette.Entries[i] = i < colors.Length ? colors[i] : Color.Black;
			result.Palette = palette;
		}

		/// <summary>
		/// The 256 most used colours of a 24-bit image (each channel cut to 5 bits, a bin's mean colour kept).
		/// </summary>
		internal static Color[] PopularColors(BitmapData source, int width, int height)
		{
			int[] count = new int[32768];
			long[] sumR = new long[32768], sumG = new long[32768], sumB = new long[32768];
			byte[] row = new byte[width * 3];
			for(int y = 0; y < height; y++)
			{
				Marshal.Copy(source.Scan0 + y * source.Stride, row, 0, row.Length);
				for(int x = 0; x < width; x++)
				{
					int b = row[x * 3], g = row[x * 3 + 1], r = row[x * 3 + 2];
					// Keeps the top five bits of each channel: r 200, g 100, b 8 fall in bin
					// 25*1024 + 12*32 + 1 = 25985.
					int bin = ((r >> 3) << 10) | ((g >> 3) << 5) | (b >> 3);
					count[bin]++;
					sumR[bin] += r;
					sumG[bin] += g;
					sumB[bin] += b;
				}
			}
			List<int> bins = new List<int>();
			for(int i = 0; i < count.Length; i++)
			{
				if(count[i] > 0)
					bins.Add(i);
			}
			bins.Sort((a, b) => count[b].CompareTo(count[a]));
			// At least one entry even for an image with no pixels, and at most 256.
			Color[] colors = new Color[Math.Min(256, Math.Max(1, bins.Count))];
			for(int i = 0; i < colors.Length && i < bins.Count; i++)
			{
				int bin = bins[i];
				colors[i] = Color.FromArgb((int)(sumR[bin] / count[bin]), (int)(sumG[bin] / count[bin]), (int)(sumB[bin] / count[bin]));
			}
			return colors;
		}
	}
}
