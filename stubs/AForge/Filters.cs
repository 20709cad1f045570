// Stand-in for AForge.Imaging.Filters (AForge.NET 2.2.5), because AForge is not served by any registry here.
// Only the filters 009_IMQRCode applies, each doing its real pixel work: grayscale, thresholds (fixed,
// iterative, SIS), Sobel edges, blur, nearest-neighbour rotation, bicubic resize, and the sequence that chains them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace AForge.Imaging.Filters
{
    public interface IFilter
    {
        Bitmap Apply(Bitmap image);
    }

    public class FiltersSequence : IFilter
    {
        private readonly List<IFilter> filters = new List<IFilter>();

        public FiltersSequence()
        {
        }

        public FiltersSequence(params IFilter[] filters)
        {
            this.filters.AddRange(filters);
        }

        public void Add(IFilter filter)
        {
            filters.Add(filter);
        }

        public void Clear()
        {
            filters.Clear();
        }

        /// <summary>Each filter works on the previous one's result; the source stays untouched.</summary>
        public Bitmap Apply(Bitmap image)
        {
            if (filters.Count == 0)
                throw new ApplicationException("No filters in the sequence.");
            Bitmap result = filters[0].Apply(image);
            for (int i = 1; i < filters.Count; i++)
            {
                Bitmap next = filters[i].Apply(result);
                result.Dispose();
                result = next;
            }
            return result;
        }
    }

    /// <summary>Colour to 8 bpp grayscale with the given channel weights.</summary>
    public class Grayscale : IFilter
    {
        public readonly double RedCoefficient;
        public readonly double GreenCoefficient;
        public readonly double BlueCoefficient;

        public Grayscale(double cr, double cg, double cb)
        {
            RedCoefficient = cr;
            GreenCoefficient = cg;
            BlueCoefficient = cb;
        }

        public Bitmap Apply(Bitmap image)
        {
            if (!Pixels.IsColor(image))
                throw new UnsupportedImageFormatException("Source pixel format is not supported by the filter.");
            byte[] bgra = Pixels.ReadBgra(image);
            byte[] gray = new byte[image.Width * image.Height];
            for (int i = 0; i < gray.Length; i++)
            {
                double v = RedCoefficient * bgra[i * 4 + 2] + GreenCoefficient * bgra[i * 4 + 1] + BlueCoefficient * bgra[i * 4];
                gray[i] = (byte)System.Math.Min(255, v);
            }
            return Pixels.FromGray(image.Width, image.Height, gray);
        }
    }

    /// <summary>Binarization of an 8 bpp image: values at or above the threshold become 255, the rest 0.</summary>
    public class Threshold : IFilter
    {
        protected int threshold = 128;

        public Threshold()
        {
        }

        public Threshold(int threshold)
        {
            this.threshold = threshold;
        }

        public int ThresholdValue
        {
            get { return threshold; }
            set { threshold = value; }
        }

        public Bitmap Apply(Bitmap image)
        {
            // Only 8 bpp images pass this check in this stub, so the iterative and SIS thresholds
            // reject the same images. AForge's Threshold also accepts 16 bpp grayscale.
            Pixels.CheckGray(image);
            byte[] gray = Pixels.ReadGray(image);
            int t = CalculateThreshold(gray, image.Width, image.Height);
            for (int i = 0; i < gray.Length; i++)
                gray[i] = gray[i] >= t ? (byte)255 : (byte)0;
            return Pixels.FromGray(image.Width, image.Height, gray);
        }

        protected virtual int CalculateThreshold(byte[] gray, int width, int height)
        {
            return threshold;
        }
    }

    /// <summary>Threshold found by iteration: the mean of the two class means, until it settles.</summary>
    public class IterativeThreshold : Threshold
    {
        public int MinimumError { get; set; }

        protected override int CalculateThreshold(byte[] gray, int width, int height)
        {
            int[] histogram = new int[256];
            foreach (byte v in gray)
                histogram[v]++;

            int t = threshold;
            int oldT;
            do
            {
                oldT = t;
                double sum0 = 0, sum1 = 0;
                long n0 = 0, n1 = 0;
                for (int i = 0; i < t; i++)
                {
                    sum0 += (double)i * histogram[i];
                    n0 += histogram[i];
                }
                for (int i = t; i < 256; i++)
                {
                    sum1 += (double)i * histogram[i];
                    n1 += histogram[i];
                }
                double mean0 = n0 == 0 ? 0 : sum0 / n0;
                double mean1 = n1 == 0 ? 0 : sum1 / n1;
                t = (int)((mean0 + mean1) / 2);
            }
            while (System.Math.Abs(oldT - t) > MinimumError);
            return t;
        }
    }

    /// <summary>Simple Image Statistics threshold: the mean gray weighted by the local gradient.</summary>
    public class SISThreshold : Threshold
    {
        protected override int CalculateThreshold(byte[] gray, int width, int height)
        {
            double weightTotal = 0, total = 0;
            for (int y = 1; y < height - 1; y++)
            {
                for (int x = 1; x < width - 1; x++)
                {
                    int i = y * width + x;
                    int ex = System.Math.Abs(gray[i + 1] - gray[i - 1]);
                    int ey = System.Math.Abs(gray[i + width] - gray[i - width]);
                    int weight = System.Math.Max(ex, ey);
                    weightTotal += weight;
                    total += weight * gray[i];
                }
            }
            return weightTotal == 0 ? 0 : (int)(total / weightTotal);
        }
    }

    /// <summary>Sobel gradient magnitude (|gx| + |gy|) of an 8 bpp image, scaled so the strongest edge is 255.</summary>
    public class SobelEdgeDetector : IFilter
    {
        public bool ScaleIntensity { get; set; } = true;

        public Bitmap Apply(Bitmap image)
        {
            Pixels.CheckGray(image);
            int w = image.Width, h = image.Height;
            byte[] src = Pixels.ReadGray(image);
            int[] g = new int[w * h];
            int max = 0;
            for (int y = 1; y < h - 1; y++)
            {
                for (int x = 1; x < w - 1; x++)
                {
                    int i = y * w + x;
                    int p1 = src[i - w - 1], p2 = src[i - w], p3 = src[i - w + 1];
                    int p4 = src[i - 1], p6 = src[i + 1];
                    int p7 = src[i + w - 1], p8 = src[i + w], p9 = src[i + w + 1];
                    int gx = (p3 + 2 * p6 + p9) - (p1 + 2 * p4 + p7);
                    int gy = (p7 + 2 * p8 + p9) - (p1 + 2 * p2 + p3);
                    int v = System.Math.Min(255, System.Math.Abs(gx) + System.Math.Abs(gy));
                    g[i] = v;
                    if (v > max)
                        max = v;
                }
            }
            byte[] dst = new byte[w * h];
            double factor = (ScaleIntensity && max != 0 && max != 255) ? 255.0 / max : 1.0;
            for (int i = 0; i < dst.Length; i++)
                dst[i] = (byte)System.Math.Min(255, (int)(g[i] * factor));
            return Pixels.FromGray(w, h, dst);
        }
    }

    /// <summary>5x5 weighted blur; at the borders only the kernel cells inside the image count.</summary>
    public class Blur : IFilter
    {
        private static readonly int[,] kernel =
        {
            { 1, 2, 3, 2, 1 },
            { 2, 4, 5, 4, 2 },
            { 3, 5, 6, 5, 3 },
            { 2, 4, 5, 4, 2 },
            { 1, 2, 3, 2, 1 }
        };

        public Bitmap Apply(Bitmap image)
        {
            int w = image.Width, h = image.Height;
            bool gray = Pixels.IsGray(image);
            if (!gray && !Pixels.IsColor(image))
                throw new UnsupportedImageFormatException("Source pixel format is not supported by the filter.");
            int channels = gray ? 1 : 4;
            byte[] src = gray ? Pixels.ReadGray(image) : Pixels.ReadBgra(image);
            byte[] dst = new byte[src.Length];
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    for (int c = 0; c < channels; c++)
                    {
                        if (c == 3)
                        {
                            dst[(y * w + x) * channels + c] = src[(y * w + x) * channels + c];
                            continue;
                        }
                        int sum = 0, div = 0;
                        for (int ky = -2; ky <= 2; ky++)
                        {
                            int yy = y + ky;
                            if (yy < 0 || yy >= h)
                                continue;
                            for (int kx = -2; kx <= 2; kx++)
                            {
                                int xx = x + kx;
                                if (xx < 0 || xx >= w)
                                    continue;
                                int k = kernel[ky + 2, kx + 2];
                                sum += k * src[(yy * w + xx) * channels + c];
                                div += k;
                            }
                        }
                        dst[(y * w + x) * channels + c] = (byte)(sum / div);
                    }
                }
            }
            return gray ? Pixels.FromGray(w, h, dst) : Pixels.FromBgra(w, h, dst, image.PixelFormat);
        }
    }

    /// <summary>Rotation by an angle in degrees (counter-clockwise) into a canvas that holds the whole result.</summary>
    public class RotateNearestNeighbor : IFilter
    {
        private readonly double angle;

        public Color FillColor { get; set; } = Color.Black;

        public RotateNearestNeighbor(double angle)
        {
            this.angle = angle % 360;
        }

        public Bitmap Apply(Bitmap image)
        {
            bool gray = Pixels.IsGray(image);
            if (!gray && !Pixels.IsColor(image))
                throw new UnsupportedImageFormatException("Source pixel format is not supported by the filter.");
            int w = image.Width, h = image.Height;
            double rad = -angle * System.Math.PI / 180;
            double cos = System.Math.Cos(rad), sin = System.Math.Sin(rad);
            double hw = (w - 1) / 2.0, hh = (h - 1) / 2.0;
            double hw2 = w / 2.0, hh2 = h / 2.0;
            double halfNewW = System.Math.Max(System.Math.Abs(hw2 * cos - hh2 * sin), System.Math.Abs(hw2 * cos + hh2 * sin));
            double halfNewH = System.Math.Max(System.Math.Abs(hw2 * sin - hh2 * cos), System.Math.Abs(hw2 * sin + hh2 * cos));
            int nw = (int)(halfNewW * 2 + 0.5), nh = (int)(halfNewH * 2 + 0.5);
            double nhw = (nw - 1) / 2.0, nhh = (nh - 1) / 2.0;

            int channels = gray ? 1 : 4;
            byte[] src = gray ? Pixels.ReadGray(image) : Pixels.ReadBgra(image);
            byte[] dst = new byte[nw * nh * channels];
            byte[] fill = gray
                ? new[] { (byte)(0.2125 * FillColor.R + 0.7154 * FillColor.G + 0.0721 * FillColor.B) }
                : new[] { FillColor.B, FillColor.G, FillColor.R, FillColor.A };
            for (int y = 0; y < nh; y++)
            {
                double cy = y - nhh;
                for (int x = 0; x < nw; x++)
                {
                    double cx = x - nhw;
                    int ox = (int)System.Math.Round(cos * cx + sin * cy + hw);
                    int oy = (int)System.Math.Round(-sin * cx + cos * cy + hh);
                    int d = (y * nw + x) * channels;
                    if (ox < 0 || oy < 0 || ox >= w || oy >= h)
                        Array.Copy(fill, 0, dst, d, channels);
                    else
                        Array.Copy(src, (oy * w + ox) * channels, dst, d, channels);
                }
            }
            return gray ? Pixels.FromGray(nw, nh, dst) : Pixels.FromBgra(nw, nh, dst, image.PixelFormat);
        }
    }

    /// <summary>Bicubic resampling to a fixed size.</summary>
    public class ResizeBicubic : IFilter
    {
        private readonly int newWidth;
        private readonly int newHeight;

        public ResizeBicubic(int newWidth, int newHeight)
        {
            this.newWidth = newWidth;
            this.newHeight = newHeight;
        }

        private static double Kernel(double x)
        {
            if (x < 0)
                x = -x;
            if (x <= 1)
                return (1.5 * x - 2.5) * x * x + 1;
            if (x < 2)
                return ((-0.5 * x + 2.5) * x - 4) * x + 2;
            return 0;
        }

        public Bitmap Apply(Bitmap image)
        {
            bool gray = Pixels.IsGray(image);
            if (!gray && !Pixels.IsColor(image))
                throw new UnsupportedImageFormatException("Source pixel format is not supported by the filter.");
            int w = image.Width, h = image.Height;
            int channels = gray ? 1 : 4;
            byte[] src = gray ? Pixels.ReadGray(image) : Pixels.ReadBgra(image);
            byte[] dst = new byte[newWidth * newHeight * channels];
            double xFactor = (double)w / newWidth, yFactor = (double)h / newHeight;
            for (int y = 0; y < newHeight; y++)
            {
                double oy = y * yFactor - 0.5;
                int oy1 = (int)System.Math.Floor(oy);
                double dy = oy - oy1;
                for (int x = 0; x < newWidth; x++)
                {
                    double ox = x * xFactor - 0.5;
                    int ox1 = (int)System.Math.Floor(ox);
                    double dx = ox - ox1;
                    for (int c = 0; c < channels; c++)
                    {
                        double sum = 0;
                        for (int n = -1; n < 3; n++)
                        {
                            double ky = Kernel(dy - n);
                            int yy = System.Math.Min(h - 1, System.Math.Max(0, oy1 + n));
                            for (int m = -1; m < 3; m++)
                            {
                                int xx = System.Math.Min(w - 1, System.Math.Max(0, ox1 + m));
                                sum += ky * Kernel(m - dx) * src[(yy * w + xx) * channels + c];
                            }
                        }
                        dst[(y * newWidth + x) * channels + c] = (byte)System.Math.Max(0, System.Math.Min(255, sum + 0.5));
                    }
                }
            }
            return gray ? Pixels.FromGray(newWidth, newHeight, dst) : Pixels.FromBgra(newWidth, newHeight, dst, image.PixelFormat);
        }
    }
}
