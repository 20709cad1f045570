using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace ceTe.BelleTor.Rasterizer
{
	/// <summary>
	/// Adds pages to a TIFF already written to a stream, for GDI+ builds without Image.SaveAdd (libgdiplus
	/// answers NotImplemented): each page is encoded as its own TIFF, appended, its offsets moved by where it
	/// lands, and linked after the last page already there.
	/// </summary>
	internal class TiffPageWriter
	{
		private Stream stream;
		private long start;

		/// <summary>start is the stream position where the first page's TIFF begins.</summary>
		internal TiffPageWriter(Stream stream, long start)
		{
			this.stream = stream;
			this.start = start;
		}

		internal void Add(Bitmap page, TiffImageFormat format)
		{
			byte[] tiff = Encode(page, format);

			bool little = tiff[0] == (byte)'I';
			if(ReadBytes(start, 2)[0] != tiff[0])
				throw new PdfRasterizerException("TIFF pages differ in byte order");

			// the appended TIFF's offsets count from its own start; it lands at an even offset 'shift'
			long end = stream.Seek(0, SeekOrigin.End);
			if(((end - start) & 1) != 0)
			{
				stream.WriteByte(0);
				end++;
			}
			uint shift = (uint)(end - start);

			uint firstIfd = Get32(tiff, 4, little);
			uint ifd = firstIfd;
			while(ifd != 0)
			{
				int count = Get16(tiff, (int)ifd, little);
				for(int i = 0; i < count; i++)
				{
					int entry = (int)ifd + 2 + i * 12;
					int tag = Get16(tiff, entry, little);
					int type = Get16(tiff, entry + 2, little);
					uint values = Get32(tiff, entry + 4, little);
					long size = TypeSize(type) * values;
					if(tag == 273 || tag == 324)
					{
						// strip / tile offsets: every value is a position in the file
						int at = size > 4 ? (int)Get32(tiff, entry + 8, little) : entry + 8;
						for(int v = 0; v < values; v++)
						{
							if(type == 3)
								Put16(tiff, at + v * 2, Get16(tiff, at + v * 2, little) + (int)shift, little);
							else
								Put32(tiff, at + v * 4, Get32(tiff, at + v * 4, little) + shift, little);
						}
					}
					if(size > 4)
						Put32(tiff, entry + 8, Get32(tiff, entry + 8, little) + shift, little);
				}
				int nextAt = (int)ifd + 2 + count * 12;
				uint next = Get32(tiff, nextAt, little);
				if(next != 0)
					Put32(tiff, nextAt, next + shift, little);
				ifd = next;
			}
			stream.Write(tiff, 0, tiff.Length);

			// link the last page already written to the first new one
			uint last = Get32(ReadBytes(start + 4, 4), 0, little);
			while(true)
			{
				int count = Get16(ReadBytes(start + last, 2), 0, little);
				long nextAt = start + last + 2 + count * 12;
				uint next = Get32(ReadBytes(nextAt, 4), 0, little);
				if(next == 0 || next >= shift)
				{
					byte[] link = new byte[4];
					Put32(link, 0, firstIfd + shift, little);
					stream.Seek(nextAt, SeekOrigin.Begin);
					stream.Write(link, 0, 4);
					break;
				}
				last = next;
			}
			stream.Seek(0, SeekOrigin.End);
		}

		/// <summary>
		/// The page as a TIFF of its own. libgdiplus encodes only RGB pages (NotImplemented for indexed ones): an
		/// indexed page (monochrome, gray, palette) is then written uncompressed with its palette as colour map.
		/// </summary>
		internal static byte[] Encode(Bitmap page, TiffImageFormat format)
		{
			MemoryStream encoded = new MemoryStream();
			try
			{
				page.Save(encoded, format.GetEncoderInfo(format.MimeType), format.GetParameterDictionary());
				return encoded.ToArray();
			}
			catch(NotImplementedException)
			{
				if((page.PixelFormat & PixelFormat.Indexed) == 0)
					throw;
			}
			int bits = Image.GetPixelFormatSize(page.PixelFormat);
			int rowBytes = (page.Width * bits + 7) / 8;
			int colors = 1 << bits;
			int pixels = 8 + 2 + 10 * 12 + 4;
			int colorMap = pixels + rowBytes * page.Height;
			byte[] tiff = new byte[colorMap + colors * 6];
			tiff[0] = tiff[1] = (byte)'I';
			Put16(tiff, 2, 42, true);
			Put32(tiff, 4, 8, true);
			Put16(tiff, 8, 10, true);
			// tag, type (3 short, 4 long), count, value: size, 1 sample of 'bits', no compression, palette colour
			int[,] tags = { {256, 4, 1, page.Width}, {257, 4, 1, page.Height}, {258, 3, 1, bits}, {259, 3, 1, 1}, {262, 3, 1, 3},
				{273, 4, 1, pixels}, {277, 3, 1, 1}, {278, 4, 1, page.Height}, {279, 4, 1, rowBytes * page.Height}, {320, 3, colors * 3, colorMap} };
			for(int i = 0; i < 10; i++)
			{
				int entry = 10 + i * 12;
				Put16(tiff, entry, tags[i, 0], true);
				Put16(tiff, entry + 2, tags[i, 1], true);
				Put32(tiff, entry + 4, (uint)tags[i, 2], true);
				Put32(tiff, entry + 8, (uint)tags[i, 3], true);
			}
			BitmapData data = page.LockBits(new Rectangle(0, 0, page.Width, page.Height), ImageLockMode.ReadOnly, page.PixelFormat);
			for(int y = 0; y < page.Height; y++)
				Marshal.Copy(data.Scan0 + y * data.Stride, tiff, pixels + y * rowBytes, rowBytes);
			page.UnlockBits(data);
			Color[] palette = page.Palette.Entries;
			for(int c = 0; c < colors && c < palette.Length; c++)
			{
				Put16(tiff, colorMap + c * 2, palette[c].R * 257, true);
				Put16(tiff, colorMap + (colors + c) * 2, palette[c].G * 257, true);
				Put16(tiff, colorMap + (2 * colors + c) * 2, palette[c].B * 257, true);
			}
			return tiff;
		}

		private byte[] ReadBytes(long position, int count)
		{
			byte[] buffer = new byte[count];
			stream.Seek(position, SeekOrigin.Begin);
			int read = 0;
			while(read < count)
			{
				int n = stream.Read(buffer, read, count - read);
				if(n <= 0)
					throw new PdfRasterizerException("Truncated TIFF");
				read += n;
			}
			return buffer;
		}

		private static long TypeSize(int type)
		{
			switch(type)
			{
				case 3: case 8: return 2;
				case 4: case 9: case 11: case 13: return 4;
				case 5: case 10: case 12: return 8;
				default: return 1;
			}
		}

		private static int Get16(byte[] b, int at, bool little)
		{
			return little ? b[at] | (b[at + 1] << 8) : (b[at] << 8) | b[at + 1];
		}

		private static uint Get32(byte[] b, int at, bool little)
		{
			return little
				? (uint)(b[at] | (b[at + 1] << 8) | (b[at + 2] << 16) | (b[at + 3] << 24))
				: (uint)((b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]);
		}

		private static void Put16(byte[] b, int at, int value, bool little)
		{
			b[at + (little ? 0 : 1)] = (byte)value;
			b[at + (little ? 1 : 0)] = (byte)(value >> 8);
		}

		private static void Put32(byte[] b, int at, uint value, bool little)
		{
			for(int k = 0; k < 4; k++)
				b[at + (little ? k : 3 - k)] = (byte)(value >> (8 * k));
		}
	}
}
