/*
 * Converts a rendered bitmap, row by row, into the lower-depth data an output image needs: 8-bit
 * gray to packed 1-bit, or 24-bit BGR to 8-bit palette indexes chosen through a PaletteQuantizer.
 * Each overload copies one source row out, decides every pixel and copies the finished row into
 * the destination at that bitmap's own stride. Source and destination must therefore already be
 * locked in those layouts and cover width by height pixels. Floyd–Steinberg carries error between
 * pixels and rows, while Bayer decides each pixel alone from its position.
 */
using System;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace ceTe.BelleTor.Rasterizer
{
	/// <summary>
	/// Error diffusion (7/16 right, 3/16 down-left, 5/16 down, 1/16 down-right). ditheringPercent scales the
	/// error passed on: 0 gives a plain threshold or nearest colour, 100 full diffusion.
	/// </summary>
	internal static class FloydSteinbergDithering
	{
		/// <summary>8-bit gray source to a 1-bit destination (bit set = white).</summary>
		internal static void Apply(BitmapData source, BitmapData dest, int ditheringPercent, int width, int height)
		{
			// Clamped to 0..100 first, so 150 acts as 100 and -20 as 0, which passes no error on.
			double factor = Math.Max(0, Math.Min(100, ditheringPercent)) / 100.0;
			// Both error rows have a spare slot at each end: slot x+1 is the current pixel and
			// slots x and x+2 are its neighbours, so edge pixels never index outside.
			double[] current = new double[width + 2], next = new double[width + 2];
			byte[] row = new byte[width];
			// One bit per pixel, most significant bit first, rounded up to whole bytes: a width of
			// 10 needs 2 bytes.
			byte[] bits = new byte[(width + 7) / 8];
			for(int y = 0; y < height; y++)
			{
				Marshal.Copy(source.Scan0 + y * source.Stride, row, 0, width);
				Array.Clear(bits, 0, bits.Length);
				for(int x = 0; x < width; x++)
				{
					double value = row[x] + current[x + 1];
					bool white = value >= 128;
					if(white)
						bits[x >> 3] |= (byte)(0x80 >> (x & 7));
					// Example at full strength: gray 100 with no carried error becomes black and
					// leaves an error of +100, so the right pixel gets 43.75 and the three pixels
					// below get 18.75, 31.25 and 6.25.
					double error = (value - (white ? 255 : 0)) * factor;
					current[x + 2] += error * 7 / 16;
					next[x] += error * 3 / 16;
					next[x + 1] += error * 5 / 16;
					next[x + 2] += error / 16;
				}
				// The whole packed row is written, and bits past the width stay 0: with a width of
				// 10, the last 6 bits of byte 2 are black.
				Marshal.Copy(bits, 0, dest.Scan0 + y * dest.Stride, bits.Length);
				double[] swap = current;
				current = next;
				next = swap;
				// After the swap the old current row becomes next and is zeroed, so the row below
				// starts with only the error pushed down to it.
				Array.Clear(next, 0, next.Length);
			}
		}

		/// <summary>24-bit source to an 8-bit destination holding the quantizer's palette indexes.</summary>
		internal static void Apply(BitmapData source, BitmapData dest, int ditheringPercent, PaletteQuantizer quantizer, int width, int height)
		{
			double factor = Math.Max(0, Math.Min(100, ditheringPercent)) / 100.0;
			double[,] current = new double[width + 2, 3], next = new double[width + 2, 3];
			byte[] row = new byte[width * 3];
			byte[] indexes = new byte[width];
			for(int y = 0; y < height; y++)
			{
				Marshal.Copy(source.Scan0 + y * source.Stride, row, 0, row.Length);
				for(int x = 0; x < width; x++)
				{
					int[] value = new int[3];
					for(int c = 0; c < 3; c++)
						value[c] = Math.Max(0, Math.Min(255, (int)Math.Round(row[x * 3 + c] + current[x + 1, c])));
					// Source bytes are in B, G, R order, so the channels go in reversed to match
					// GetIndex(r, g, b).
					byte index = quantizer.GetIndex(value[2], value[1], value[0]);
					indexes[x] = index;
					System.Drawing.Color chosen = quantizer[index];
					int[] got = { chosen.B, chosen.G, chosen.R };
					for(int c = 0; c < 3; c++)
					{
						double error = (value[c] - got[c]) * factor;
						current[x + 2, c] += error * 7 / 16;
						next[x, c] += error * 3 / 16;
						next[x + 1, c] += error * 5 / 16;
						next[x + 2, c] += error / 16;
					}
				}
				Marshal.Copy(indexes, 0, dest.Scan0 + y * dest.Stride, width);
				double[,] swap = current;
				current = next;
				next = swap;
				Array.Clear(next, 0, next.Length);
			}
		}
	}

	/// <summary>
	/// Ordered dithering with the 8x8 Bayer matrix. ditheringPercent scales the threshold offsets: 0 gives a
	/// plain threshold or nearest colour.
	/// </summary>
	internal static class BayerDithering
	{
		private static readonly int[,] matrix =
		{
			{  0, 32,  8, 40,  2, 34, 10, 42 },
			{ 48, 16, 56, 24, 50, 18, 58, 26 },
			{ 12, 44,  4, 36, 14, 46,  6, 38 },
			{ 60, 28, 52, 20, 62, 30, 54, 22 },
			{  3, 35, 11, 43,  1, 33,  9, 41 },
			{ 51, 19, 59, 27, 49, 17, 57, 25 },
			{ 15, 47,  7, 39, 13, 45,  5, 37 },
			{ 63, 31, 55, 23, 61, 29, 53, 21 }
		};

		// the matrix cell as an offset in -0.5 .. 0.5
		private static double Offset(int x, int y)
		{
			// Maps cells 0..63 to -0.4921875..0.4921875. At factor 1, cell 0 lowers a pixel by
			// about 125.5, so gray 200 there becomes 74.5 and turns black.
			return (matrix[y & 7, x & 7] + 0.5) / 64.0 - 0.5;
		}

		internal static void Apply(BitmapData source, BitmapData dest, int ditheringPercent, int width, int height)
		{
			double factor = Math.Max(0, Math.Min(100, ditheringPercent)) / 100.0;
			byte[] row = new byte[width];
			byte[] bits = new byte[(width + 7) / 8];
			for(int y = 0; y < height; y++)
			{
				Marshal.Copy(source.Scan0 + y * source.Stride, row, 0, width);
				Array.Clear(bits, 0, bits.Length);
				for(int x = 0; x < width; x++)
				{
					// At factor 0 the offset vanishes and this is a plain threshold at 128.
					if(row[x] + Offset(x, y) * 255 * factor >= 128)
						bits[x >> 3] |= (byte)(0x80 >> (x & 7));
				}
				Marshal.Copy(bits, 0, dest.Scan0 + y * dest.Stride, bits.Length);
			}
		}

		internal static void Apply(BitmapData source, BitmapData dest, int ditheringPercent, PaletteQuantizer quantizer, int width, int height)
		{
			// The spread is about one palette step of a 256-colour cube (6 levels a channel).
			double spread = 51 * Math.Max(0, Math.Min(100, ditheringPercent)) / 100.0;
			byte[] row = new byte[width * 3];
			byte[] indexes = new byte[width];
			for(int y = 0; y < height; y++)
			{
				Marshal.Copy(source.Scan0 + y * source.Stride, row, 0, row.Length);
				for(int x = 0; x < width; x++)
				{
					// The same offset goes to all three channels, so a pixel shifts along the gray
					// axis; at 100 percent the shift stays within about ±25.
					double offset = Offset(x, y) * spread;
					int b = Math.Max(0, Math.Min(255, (int)Math.Round(row[x * 3] + offset)));
					int g = Math.Max(0, Math.Min(255, (int)Math.Round(row[x * 3 + 1] + offset)));
					int r = Math.Max(0, Math.Min(255, (int)Math.Round(row[x * 3 + 2] + offset)));
					indexes[x] = quantizer.GetIndex(r, g, b);
				}
				Marshal.Copy(indexes, 0, dest.Scan0 + y * dest.Stride, width);
			}
		}
	}
}
