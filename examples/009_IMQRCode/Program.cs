// Example for 009 IMQRCode: the caller's part (as 004's wrapper does): creates a QR code and a Code-128 image for a
// text, then looks for the text in each image (or in a scan given on the command line).
// Usage: IMQRCode.Example.exe [text [scan.png]]
using System;
using System.Drawing;
using System.IO;
using IMQRCode;

class Program
{
    static int Main(string[] args)
    {
        string text = args.Length > 0 ? args[0] : "INVOICE000042";
        string dir = Path.Combine(Path.GetTempPath(), "imqrcode-example");
        Directory.CreateDirectory(dir);
        string qr = Path.Combine(dir, "qr.png");
        string code128 = Path.Combine(dir, "code128.png");
        File.Delete(qr); File.Delete(code128); // a text createBarCode refuses leaves no image of an earlier run
        Console.WriteLine("createBarCode QR      -> " + QRFinder.createBarCode(qr, text, 300, 300, 0, true) + "  " + qr);
        Console.WriteLine("createBarCode Code128 -> " + QRFinder.createBarCode(code128, text, 200, 500, 1, true) + "  " + code128);

        string[] scans = args.Length > 1 ? new[] { args[1], args[1] } : new[] { qr, code128 };
        for (int type = 0; type <= 1; type++)
        {
            Bitmap bmp = null;
            try { bmp = (Bitmap)Bitmap.FromFile(scans[type]); } catch { } // as 004's QRFinderEx.Load: a missing or unreadable scan leaves no image
            using (bmp)
            {
                uint index = 0;
                bool found = new QRFinder(bmp).ContainsCode(text, type, false, ref index);
                Console.WriteLine("ContainsCode(\"" + text + "\", " + (type == 0 ? "QR" : "Code128") + ") in " + scans[type] + " -> " + found);
            }
        }
        return 0;
    }
}
