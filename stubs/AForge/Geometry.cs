// Stand-in for AForge.Math.Geometry.SimpleShapeChecker (AForge.NET 2.2.5), because AForge is not served by any
// registry here. Only IsQuadrilateral, as 009_IMQRCode calls it: corners found from the edge points, then a
// check that the edge points lie close to the polygon's sides.
using System;
using System.Collections.Generic;

namespace AForge.Math.Geometry
{
    public class SimpleShapeChecker
    {
        public float MinAcceptableDistortion { get; set; } = 0.5f;
        public float RelativeDistortionLimit { get; set; } = 0.03f;

        /// <summary>corners always comes back (3 or 4 points); true only for 4 corners that fit the edge points.</summary>
        public bool IsQuadrilateral(List<IntPoint> edgePoints, out List<IntPoint> corners)
        {
            corners = FindCorners(edgePoints);
            if (corners.Count != 4)
                return false;
            return PointsFitShape(edgePoints, corners);
        }

        private static double Distance(IntPoint a, IntPoint b)
        {
            double dx = a.X - b.X, dy = a.Y - b.Y;
            return System.Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>Furthest point from the centre, furthest from that one, then the furthest on each side of their line.</summary>
        private List<IntPoint> FindCorners(List<IntPoint> points)
        {
            List<IntPoint> corners = new List<IntPoint>();
            if (points.Count < 3)
            {
                corners.AddRange(points);
                return corners;
            }
            double cx = 0, cy = 0;
            foreach (IntPoint p in points)
            {
                cx += p.X;
                cy += p.Y;
            }
            IntPoint center = new IntPoint((int)(cx / points.Count), (int)(cy / points.Count));

            IntPoint p1 = points[0];
            double best = -1;
            foreach (IntPoint p in points)
            {
                double d = Distance(p, center);
                if (d > best)
                {
                    best = d;
                    p1 = p;
                }
            }
            IntPoint p2 = p1;
            best = -1;
            foreach (IntPoint p in points)
            {
                double d = Distance(p, p1);
                if (d > best)
                {
                    best = d;
                    p2 = p;
                }
            }
            double length = Distance(p1, p2);
            IntPoint p3 = p1, p4 = p1;
            double d3 = 0, d4 = 0;
            foreach (IntPoint p in points)
            {
                // signed distance from the line p1-p2
                double d = ((p2.X - p1.X) * (double)(p.Y - p1.Y) - (p2.Y - p1.Y) * (double)(p.X - p1.X)) / (length == 0 ? 1 : length);
                if (d > d3)
                {
                    d3 = d;
                    p3 = p;
                }
                if (-d > d4)
                {
                    d4 = -d;
                    p4 = p;
                }
            }
            // a side with no point clearly off the diagonal gives a triangle
            double minOff = System.Math.Max(MinAcceptableDistortion, length * 0.1);
            corners.Add(p1);
            if (d3 > minOff)
                corners.Add(p3);
            corners.Add(p2);
            if (d4 > minOff)
                corners.Add(p4);
            return corners;
        }

        private bool PointsFitShape(List<IntPoint> edgePoints, List<IntPoint> corners)
        {
            int n = corners.Count;
            double meanDistance = 0;
            foreach (IntPoint p in edgePoints)
            {
                double min = double.MaxValue;
                for (int i = 0; i < n; i++)
                {
                    IntPoint a = corners[i], b = corners[(i + 1) % n];
                    double len = Distance(a, b);
                    double d = len == 0 ? Distance(p, a)
                        : System.Math.Abs((b.X - a.X) * (double)(p.Y - a.Y) - (b.Y - a.Y) * (double)(p.X - a.X)) / len;
                    min = System.Math.Min(min, d);
                }
                meanDistance += min;
            }
            meanDistance /= System.Math.Max(1, edgePoints.Count);

            int minX = int.MaxValue, minY = int.MaxValue, maxX = int.MinValue, maxY = int.MinValue;
            foreach (IntPoint c in corners)
            {
                minX = System.Math.Min(minX, c.X);
                minY = System.Math.Min(minY, c.Y);
                maxX = System.Math.Max(maxX, c.X);
                maxY = System.Math.Max(maxY, c.Y);
            }
            double limit = System.Math.Max(MinAcceptableDistortion, ((maxX - minX) + (maxY - minY)) / 2.0 * RelativeDistortionLimit);
            return meanDistance <= limit;
        }
    }
}
