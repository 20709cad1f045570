// Stand-in for AForge.Imaging (AForge.NET 2.2.5) analysis classes, because AForge is not served by any registry
// here. Only what 009_IMQRCode calls: blob labelling with size filtering and edge points, image statistics,
// Hough-based document skew, and exhaustive template matching.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace AForge.Imaging
{
    public class Blob
    {
        public int ID { get; internal set; }
        public int Area { get; internal set; }
        public Rectangle Rectangle { get; internal set; }

        internal Blob(int id, int area, Rectangle rectangle)
        {
            ID = id;
            Area = area;
            Rectangle = rectangle;
        }
    }

    /// <summary>
    /// Labels 8-connected objects: in 8 bpp images every pixel above 0, in colour images every pixel with a
    /// channel above 0; black is background.
    /// </summary>
    public class BlobCounter
    {
        private int[] labels;
        private int imageWidth;
        private int imageHeight;
        private List<Blob> blobs = new List<Blob>();

        public int MinWidth { get; set; } = 1;
        public int MinHeight { get; set; } = 1;
        public int MaxWidth { get; set; } = int.MaxValue;
        public int MaxHeight { get; set; } = int.MaxValue;
        public bool FilterBlobs { get; set; }

        public void ProcessImage(Bitmap image)
        {
            bool gray = Pixels.IsGray(image);
            if (!gray && !Pixels.IsColor(image))
                throw new UnsupportedImageFormatException("Unsupported pixel format of the source image.");
            int w = imageWidth = image.Width, h = imageHeight = image.Height;
            bool[] obj = new bool[w * h];
            if (gray)
            {
                byte[] src = Pixels.ReadGray(image);
                for (int i = 0; i < obj.Length; i++)
                    obj[i] = src[i] > 0;
            }
            else
            {
                byte[] src = Pixels.ReadBgra(image);
                for (int i = 0; i < obj.Length; i++)
                    obj[i] = src[i * 4] > 0 || src[i * 4 + 1] > 0 || src[i * 4 + 2] > 0;
            }

            // two-pass labelling with union-find
            int[] lab = new int[w * h];
            List<int> parent = new List<int> { 0 };
            Func<int, int> find = null;
            find = a =>
            {
                while (parent[a] != a)
                {
                    parent[a] = parent[parent[a]];
                    a = parent[a];
                }
                return a;
            };
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    int i = y * w + x;
                    if (!obj[i])
                        continue;
                    int current = 0;
                    int[] neighbours =
                    {
                        x > 0 ? lab[i - 1] : 0,
                        (x > 0 && y > 0) ? lab[i - w - 1] : 0,
                        y > 0 ? lab[i - w] : 0,
                        (x < w - 1 && y > 0) ? lab[i - w + 1] : 0
                    };
                    foreach (int n in neighbours)
                    {
                        if (n == 0)
                            continue;
                        if (current == 0)
                            current = find(n);
                        else
                        {
                            int a = find(current), b = find(n);
                            if (a != b)
                            {
                                parent[System.Math.Max(a, b)] = System.Math.Min(a, b);
                                current = System.Math.Min(a, b);
                            }
                        }
                    }
                    if (current == 0)
                    {
                        current = parent.Count;
                        parent.Add(current);
                    }
                    lab[i] = current;
                }
            }

            // resolve roots, measure, filter and renumber in scan order
            int[] rootToId = new int[parent.Count];
            List<int[]> stats = new List<int[]>(); // area, minX, minY, maxX, maxY
            for (int i = 0; i < lab.Length; i++)
            {
                if (lab[i] == 0)
                    continue;
                int root = find(lab[i]);
                if (rootToId[root] == 0)
                {
                    stats.Add(new[] { 0, int.MaxValue, int.MaxValue, -1, -1 });
                    rootToId[root] = stats.Count;
                }
                int id = rootToId[root];
                lab[i] = id;
                int[] s = stats[id - 1];
                int x = i % w, y = i / w;
                s[0]++;
                s[1] = System.Math.Min(s[1], x);
                s[2] = System.Math.Min(s[2], y);
                s[3] = System.Math.Max(s[3], x);
                s[4] = System.Math.Max(s[4], y);
            }

            int[] newId = new int[stats.Count + 1];
            blobs = new List<Blob>();
            for (int k = 0; k < stats.Count; k++)
            {
                int[] s = stats[k];
                int bw = s[3] - s[1] + 1, bh = s[4] - s[2] + 1;
                if (FilterBlobs && (bw < MinWidth || bh < MinHeight || bw > MaxWidth || bh > MaxHeight))
                    continue;
                Blob blob = new Blob(blobs.Count + 1, s[0], new Rectangle(s[1], s[2], bw, bh));
                blobs.Add(blob);
                newId[k + 1] = blob.ID;
            }
            for (int i = 0; i < lab.Length; i++)
                lab[i] = newId[lab[i]];
            labels = lab;
        }

        public Blob[] GetObjectsInformation()
        {
            return blobs.ToArray();
        }

        /// <summary>The left- and right-most points of each row and the top and bottom points of each column.</summary>
        public List<IntPoint> GetBlobsEdgePoints(Blob blob)
        {
            if (labels == null)
                throw new ApplicationException("Image should be processed before to collect objects map.");
            List<IntPoint> points = new List<IntPoint>();
            HashSet<long> seen = new HashSet<long>();
            Rectangle r = blob.Rectangle;
            Action<int, int> add = (x, y) =>
            {
                if (seen.Add(((long)y << 32) | (uint)x))
                    points.Add(new IntPoint(x, y));
            };
            for (int y = r.Top; y < r.Bottom; y++)
            {
                int left = -1, right = -1;
                for (int x = r.Left; x < r.Right; x++)
                {
                    if (labels[y * imageWidth + x] == blob.ID)
                    {
                        if (left < 0)
                            left = x;
                        right = x;
                    }
                }
                if (left >= 0)
                {
                    add(left, y);
                    add(right, y);
                }
            }
            for (int x = r.Left; x < r.Right; x++)
            {
                int top = -1, bottom = -1;
                for (int y = r.Top; y < r.Bottom; y++)
                {
                    if (labels[y * imageWidth + x] == blob.ID)
                    {
                        if (top < 0)
                            top = y;
                        bottom = y;
                    }
                }
                if (top >= 0)
                {
                    add(x, top);
                    add(x, bottom);
                }
            }
            return points;
        }
    }

    /// <summary>Pixel counts of an image; a pixel is black when all its colour channels are 0.</summary>
    public class ImageStatistics
    {
        public int PixelsCount { get; private set; }
        public int PixelsCountWithoutBlack { get; private set; }

        /// <summary>
        /// This stub gathers only the two pixel counts. AForge's ImageStatistics also builds the
        /// red, green, blue and gray histograms.
        /// </summary>
        public ImageStatistics(Bitmap image)
        {
            bool gray = Pixels.IsGray(image);
            if (!gray && !Pixels.IsColor(image))
                throw new UnsupportedImageFormatException("Source pixel format is not supported.");
            int count = image.Width * image.Height;
            int nonBlack = 0;
            if (gray)
            {
                foreach (byte v in Pixels.ReadGray(image))
                    if (v != 0)
                        nonBlack++;
            }
            else
            {
                byte[] bgra = Pixels.ReadBgra(image);
                for (int i = 0; i < count; i++)
                    if (bgra[i * 4] != 0 || bgra[i * 4 + 1] != 0 || bgra[i * 4 + 2] != 0)
                        nonBlack++;
            }
            PixelsCount = count;
            PixelsCountWithoutBlack = nonBlack;
        }
    }

    /// <summary>
    /// Skew of a document image (8 bpp): a Hough transform over the lower edges of dark shapes (dark pixel
    /// above a light one), angles within +-30 degrees, averaging the strongest lines. Positive means the lines
    /// rise to the right. NaN when no line is found.
    /// </summary>
    public class DocumentSkewChecker
    {
        public double MaxSkewToDetect { get; set; } = 30;
        public double StepsPerDegree { get; set; } = 10;
        public int MaxLinesToAccount { get; set; } = 5;
        public int LocalPeakRadius { get; set; } = 4;

        public double GetSkewAngle(Bitmap image)
        {
            Pixels.CheckGray(image);
            int w = image.Width, h = image.Height;
            byte[] src = Pixels.ReadGray(image);

            int angles = (int)(2 * MaxSkewToDetect * StepsPerDegree) + 1;
            double[] sin = new double[angles], cos = new double[angles];
            for (int a = 0; a < angles; a++)
            {
                double theta = (-MaxSkewToDetect + a / StepsPerDegree) * System.Math.PI / 180;
                sin[a] = System.Math.Sin(theta);
                cos[a] = System.Math.Cos(theta);
            }
            int maxR = (int)System.Math.Ceiling(System.Math.Sqrt((double)w * w + (double)h * h));
            int rSize = 2 * maxR + 1;
            int[,] acc = new int[angles, rSize];
            for (int y = 0; y < h - 1; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    if (src[y * w + x] < 128 && src[(y + 1) * w + x] >= 128)
                    {
                        for (int a = 0; a < angles; a++)
                        {
                            int r = (int)System.Math.Round(x * sin[a] + y * cos[a]) + maxR;
                            acc[a, r]++;
                        }
                    }
                }
            }

            // local peaks, strongest first
            List<int[]> peaks = new List<int[]>();
            int max = 0;
            for (int a = 0; a < angles; a++)
                for (int r = 0; r < rSize; r++)
                    max = System.Math.Max(max, acc[a, r]);
            if (max == 0)
                return double.NaN;
            for (int a = 0; a < angles; a++)
            {
                for (int r = 0; r < rSize; r++)
                {
                    int v = acc[a, r];
                    if (v < max / 2 || v == 0)
                        continue;
                    bool peak = true;
                    for (int da = -LocalPeakRadius; da <= LocalPeakRadius && peak; da++)
                    {
                        for (int dr = -LocalPeakRadius; dr <= LocalPeakRadius; dr++)
                        {
                            int aa = a + da, rr = r + dr;
                            if ((da == 0 && dr == 0) || aa < 0 || rr < 0 || aa >= angles || rr >= rSize)
                                continue;
                            if (acc[aa, rr] > v || (acc[aa, rr] == v && (aa < a || (aa == a && rr < r))))
                            {
                                peak = false;
                                break;
                            }
                        }
                    }
                    if (peak)
                        peaks.Add(new[] { v, a });
                }
            }
            peaks.Sort((p1, p2) => p2[0].CompareTo(p1[0]));
            double sumAngle = 0, sumIntensity = 0;
            for (int i = 0; i < peaks.Count && i < MaxLinesToAccount; i++)
            {
                double theta = -MaxSkewToDetect + peaks[i][1] / StepsPerDegree;
                sumAngle += theta * peaks[i][0];
                sumIntensity += peaks[i][0];
            }
            return sumAngle / sumIntensity;
        }
    }

    public class TemplateMatch
    {
        public Rectangle Rectangle { get; private set; }
        public float Similarity { get; private set; }

        public TemplateMatch(Rectangle rectangle, float similarity)
        {
            Rectangle = rectangle;
            Similarity = similarity;
        }
    }

    /// <summary>
    /// Slides the template over every position of the image; similarity is 1 minus the mean absolute
    /// difference over 255. Matches at or above the threshold come back strongest first, nearby weaker ones dropped.
    /// </summary>
    public class ExhaustiveTemplateMatching
    {
        public float SimilarityThreshold { get; set; }

        public ExhaustiveTemplateMatching(float similarityThreshold)
        {
            SimilarityThreshold = similarityThreshold;
        }

        public TemplateMatch[] ProcessImage(Bitmap image, Bitmap template)
        {
            bool gray = Pixels.IsGray(image);
            if ((!gray && image.PixelFormat != System.Drawing.Imaging.PixelFormat.Format24bppRgb) || image.PixelFormat != template.PixelFormat)
                throw new UnsupportedImageFormatException("Unsupported pixel format of the source or template image.");
            if (template.Width > image.Width || template.Height > image.Height)
                throw new InvalidImagePropertiesException("Template's size should be smaller or equal to source image's size.");

            int iw = image.Width, ih = image.Height, tw = template.Width, th = template.Height;
            int channels = gray ? 1 : 3;
            byte[] img = Channels(image, gray);
            byte[] tpl = Channels(template, gray);
            int mapW = iw - tw + 1, mapH = ih - th + 1;
            double maxDiff = (double)tw * th * channels * 255;
            List<TemplateMatch> matches = new List<TemplateMatch>();
            for (int y = 0; y < mapH; y++)
            {
                for (int x = 0; x < mapW; x++)
                {
                    long diff = 0;
                    for (int ty = 0; ty < th; ty++)
                    {
                        int io = ((y + ty) * iw + x) * channels;
                        int to = ty * tw * channels;
                        for (int k = 0; k < tw * channels; k++)
                            diff += System.Math.Abs(img[io + k] - tpl[to + k]);
                    }
                    float similarity = (float)(1.0 - diff / maxDiff);
                    if (similarity >= SimilarityThreshold)
                        matches.Add(new TemplateMatch(new Rectangle(x, y, tw, th), similarity));
                }
            }
            // This stub drops a match that lies within half the template's width and height of a
            // stronger kept one. AForge instead keeps each point that is the maximum of its 5x5
            // neighbourhood in the similarity map, so the two can return different numbers of
            // matches.
            matches.Sort((a, b) => b.Similarity.CompareTo(a.Similarity));
            List<TemplateMatch> result = new List<TemplateMatch>();
            foreach (TemplateMatch m in matches)
            {
                bool near = false;
                foreach (TemplateMatch kept in result)
                {
                    if (System.Math.Abs(kept.Rectangle.X - m.Rectangle.X) < tw / 2 && System.Math.Abs(kept.Rectangle.Y - m.Rectangle.Y) < th / 2)
                    {
                        near = true;
                        break;
                    }
                }
                if (!near)
                    result.Add(m);
            }
            return result.ToArray();
        }

        private static byte[] Channels(Bitmap b, bool gray)
        {
            if (gray)
                return Pixels.ReadGray(b);
            byte[] bgra = Pixels.ReadBgra(b);
            byte[] bgr = new byte[b.Width * b.Height * 3];
            for (int i = 0, j = 0; i < bgra.Length; i += 4, j += 3)
            {
                bgr[j] = bgra[i];
                bgr[j + 1] = bgra[i + 1];
                bgr[j + 2] = bgra[i + 2];
            }
            return bgr;
        }
    }
}
