// Stand-in for AForge.NET 2.2.5 (AForge / AForge.Imaging core types), because AForge is not served by any
// registry here. Only what 009_IMQRCode calls: IntPoint, the two imaging exceptions, Image.Clone, and the
// pixel plumbing the filters below share (8 bpp grayscale images as AForge keeps them, colour as BGRA).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace AForge
{
    public struct IntPoint
    {
        public int X;
        public int Y;

        public IntPoint(int x, int y)
        {
            X = x;
            Y = y;
        }
    }
}

namespace AForge.Imaging
{
    public class UnsupportedImageFormatException : ArgumentException
    {
        public UnsupportedImageFormatException(string message) : base(message) { }
    }

    public class InvalidImagePropertiesException : ArgumentException
    {
        public InvalidImagePropertiesException(string message) : base(message) { }
    }

    public static class Image
    {
        /// <summary>Copies an image into a new bitmap of the given pixel format (8 bpp means grayscale).</summary>
        public static Bitmap Clone(Bitmap source, PixelFormat format)
        {
            if (format == PixelFormat.Format8bppIndexed)
            {
                if (source.PixelFormat == PixelFormat.Format8bppIndexed)
                    return Pixels.FromGray(source.Width, source.Height, Pixels.ReadGray(source));
                // Colour to 8 bpp becomes gray here with fixed 0.2125/0.7154/0.0721 weights.
                // AForge's Clone instead draws the source into a new bitmap through Graphics, and
                // GDI+ cannot draw onto an indexed format.
                byte[] bgra = Pixels.ReadBgra(source);
                byte[] gray = new byte[source.Width * source.Height];
                for (int i = 0; i < gray.Length; i++)
                    gray[i] = (byte)(0.2125 * bgra[i * 4 + 2] + 0.7154 * bgra[i * 4 + 1] + 0.0721 * bgra[i * 4]);
                return Pixels.FromGray(source.Width, source.Height, gray);
            }
            // In this stub, any target format other than 24 bpp RGB, 32 bpp RGB or 32 bpp PArgb
            // comes back as 32 bpp ARGB. AForge creates the new bitmap in the format asked for.
            return Pixels.FromBgra(source.Width, source.Height, Pixels.ReadBgra(source), format);
        }
    }

    /// <summary>Pixel access shared by the filters: grayscale as one byte a pixel, colour as B,G,R,A.</summary>
    internal static class Pixels
    {
        internal static bool IsGray(Bitmap b)
        {
            return b.PixelFormat == PixelFormat.Format8bppIndexed;
        }

        internal static bool IsColor(Bitmap b)
        {
            return b.PixelFormat == PixelFormat.Format24bppRgb || b.PixelFormat == PixelFormat.Format32bppRgb
                || b.PixelFormat == PixelFormat.Format32bppArgb || b.PixelFormat == PixelFormat.Format32bppPArgb;
        }

        internal static void CheckGray(Bitmap b)
        {
            if (!IsGray(b))
                throw new UnsupportedImageFormatException("Source pixel format is not supported by the filter.");
        }

        /// <summary>The 8 bpp indexes as AForge reads them (values, not palette colours).</summary>
        internal static byte[] ReadGray(Bitmap b)
        {
            int w = b.Width, h = b.Height;
            byte[] result = new byte[w * h];
            BitmapData data = b.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format8bppIndexed);
            try
            {
                for (int y = 0; y < h; y++)
                    Marshal.Copy(data.Scan0 + y * data.Stride, result, y * w, w);
            }
            finally
            {
                b.UnlockBits(data);
            }
            return result;
        }

        internal static byte[] ReadBgra(Bitmap b)
        {
            int w = b.Width, h = b.Height;
            byte[] result = new byte[w * h * 4];
            if (IsGray(b))
            {
                byte[] gray = ReadGray(b);
                for (int i = 0; i < gray.Length; i++)
                {
                    result[i * 4] = result[i * 4 + 1] = result[i * 4 + 2] = gray[i];
                    result[i * 4 + 3] = 255;
                }
                return result;
            }
            if (!IsColor(b))
            {
                using (Bitmap copy = new Bitmap(w, h, PixelFormat.Format32bppArgb))
                {
                    using (Graphics g = Graphics.FromImage(copy))
                    {
                        g.Clear(Color.White);
                        g.DrawImage(b, new Rectangle(0, 0, w, h), 0, 0, w, h, GraphicsUnit.Pixel);
                    }
                    return ReadBgra(copy);
                }
            }
            int bpp = b.PixelFormat == PixelFormat.Format24bppRgb ? 3 : 4;
            BitmapData data = b.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, b.PixelFormat);
            try
            {
                byte[] row = new byte[w * bpp];
                for (int y = 0; y < h; y++)
                {
                    Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, row.Length);
                    for (int x = 0; x < w; x++)
                    {
                        int d = (y * w + x) * 4;
                        result[d] = row[x * bpp];
                        result[d + 1] = row[x * bpp + 1];
                        result[d + 2] = row[x * bpp + 2];
                        result[d + 3] = (bpp == 4 && b.PixelFormat != PixelFormat.Format32bppRgb) ? row[x * bpp + 3] : (byte)255;
                    }
                }
            }
            finally
            {
                b.UnlockBits(data);
            }
            return result;
        }

        internal static Bitmap FromGray(int w, int h, byte[] gray)
        {
            Bitmap b = new Bitmap(w, h, PixelFormat.Format8bppIndexed);
            ColorPalette palette = b.Palette;
            for (int i = 0; i < 256; i++)
                palette.Entries[i] = Color.FromArgb(i, i, i);
            b.Palette = palette;
            BitmapData data = b.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format8bppIndexed);
            try
            {
                for (int y = 0; y < h; y++)
                    Marshal.Copy(gray, y * w, data.Scan0 + y * data.Stride, w);
            }
            finally
            {
                b.UnlockBits(data);
            }
            return b;
        }

        internal static Bitmap FromBgra(int w, int h, byte[] bgra, PixelFormat format)
        {
            if (format != PixelFormat.Format24bppRgb && format != PixelFormat.Format32bppRgb && format != PixelFormat.Format32bppPArgb)
                format = PixelFormat.Format32bppArgb;
            int bpp = format == PixelFormat.Format24bppRgb ? 3 : 4;
            Bitmap b = new Bitmap(w, h, format);
            BitmapData data = b.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, format);
            try
            {
                byte[] row = new byte[w * bpp];
                for (int y = 0; y < h; y++)
                {
                    for (int x = 0; x < w; x++)
                    {
                        int s = (y * w + x) * 4;
                        row[x * bpp] = bgra[s];
                        row[x * bpp + 1] = bgra[s + 1];
                        row[x * bpp + 2] = bgra[s + 2];
                        if (bpp == 4)
                            row[x * bpp + 3] = bgra[s + 3];
                    }
                    Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, row.Length);
                }
            }
            finally
            {
                b.UnlockBits(data);
            }
            return b;
        }
    }
}
