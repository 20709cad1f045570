// Example for 004_IMQRCodeEx: drives the COM class QRFinderExWrapper the way its host does (created with new,
// as there is no COM here). Usage: IMQRCodeEx.Example.exe [scan.png|scan.pdf [text]] [--print]
// Page sizes and margins are in centimetres; --print opens the print dialog (press OK to print).
using System;
using System.IO;
using IMQRCodeEx;

class Program
{
    static int Main(string[] args)
    {
        string dir = Path.Combine(Path.GetTempPath(), "imqrcodeex-example");
        Directory.CreateDirectory(dir);
        string text = args.Length > 1 ? args[1] : "INVOICE000042";

        QRFinderExWrapper finder = new QRFinderExWrapper();

        // create code images
        string qrFile = Path.Combine(dir, "qr.png");
        string barFile = Path.Combine(dir, "code128.png");
        Console.WriteLine("createBarCode QR      -> " + finder.createBarCode(qrFile, text, 300, 300, 0, true) + "  " + qrFile);
        Console.WriteLine("createBarCode Code128 -> " + finder.createBarCode(barFile, text, 200, 500, 1, true) + "  " + barFile);

        // load a scan (the given file, or the QR image just made) and look for the code
        string scan = args.Length > 0 && !args[0].StartsWith("--") ? args[0] : qrFile;
        finder.Load(scan);
        Console.WriteLine("Load " + scan);
        Console.WriteLine("IsCode(\"" + text + "\") -> " + finder.IsCode(text));
        string part = text.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
        for (int type = 0; type <= 1; type++)
        {
            finder.Load(scan);
            uint index = 0;
            bool found = finder.ContainsCode(part, type, true, ref index);
            Console.WriteLine("ContainsCode(\"" + part + "\", " + (type == 0 ? "QR" : "Code128") + ", findNoCase) -> " + found + ", index " + index);
        }
        finder.Unload();

        // label sheet (A4, 1 cm margins, 3 x 8 labels): how long a text fits, then (with --print) print it
        int increment = 1;
        Console.WriteLine("CheckTextLengthInBarCode -> " + finder.CheckTextLengthInBarCode(21.0, 29.7, 1, 1, 1, 1, 3, 8, "LABEL", ref increment, 0, true));
        if (Array.IndexOf(args, "--print") >= 0)
        {
            bool printed = finder.PrintBarCode(21.0, 29.7, 1, 1, 1, 1, 3, 8, "LABEL", ref increment, 0, true, 1);
            Console.WriteLine("PrintBarCode -> " + printed + ", next increment " + increment + " " + finder.PrintErrorMsg);
        }
        finder.Dispose();
        return 0;
    }
}
