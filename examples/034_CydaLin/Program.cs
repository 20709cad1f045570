using System;
using System.IO;
using CydaLin;

// The host's part: create the COM class, set up the log, log a line and an OCR result.
class Program
{
    static void Main(string[] args)
    {
        string dir = (args.Length > 0 ? args[0] : Path.GetTempPath()).TrimEnd('/') + "/";
        var log = new CydaLin.CydaLin();
        log.SetLogFileName("cydalin-example.log");
        log.Initialize(dir);
        log.Write(TypeLog.Info, "OCR run started");
        var ocr = new CydaLinOcr();
        ocr.SetInformation(TagName._DOCUMENT_NAME, "scan-001.pdf");
        ocr.SetInformation(TagName._NUMBER, "INV-2024-17");
        ocr.SetInformation(TagName._TOT, "121.00");
        log.WriteOcr(TypeLog.Info, ocr);
        log.Dispose();
        Console.Write(File.ReadAllText(dir + "cydalin-example.log"));
    }
}
