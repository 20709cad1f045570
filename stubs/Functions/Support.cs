// Stand-in for Microsoft.VisualBasic.Compatibility.VB6.Support (the VB6 compatibility library), because that
// library is not on this machine (Mono has none). Only the members 006 calls: twips to pixels at the screen DPI.
using System.Drawing;

namespace Microsoft.VisualBasic.Compatibility.VB6
{
    public sealed class Support
    {
        const double TwipsPerInch = 1440.0;

        public static double TwipsToPixelsX(double X)
        {
            return X * ScreenDpi(true) / TwipsPerInch;
        }

        public static double TwipsToPixelsY(double Y)
        {
            return Y * ScreenDpi(false) / TwipsPerInch;
        }

        static double ScreenDpi(bool horizontal)
        {
            using (var bmp = new Bitmap(1, 1))
            using (var g = Graphics.FromImage(bmp))
            {
                return horizontal ? g.DpiX : g.DpiY;
            }
        }
    }
}
