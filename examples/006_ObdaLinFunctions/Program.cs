// Example host of Obdalin.Functions: creates the COM classes with new, as the host would, and runs the jobs.
// Usage: mono ObdaLinFunctions.Example.exe [url]   (url: an HTTP address on 127.0.0.1 for the XMLHTTP job)
using System;
using System.Drawing;
using System.IO;
using ObdaLin.Functions.JSONL;
using ObdaLin.Functions.JSONL.F281;
using ObdaLin.Functions.ObdaLinXml;
using ObdaLin.Functions.Security;
using ObdaLin.Functions.Tools;
using ObdaLin.Images;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

class Program
{
    /// <summary>
    /// The blocks run one after another and write into one temp folder; the HTTP block runs only
    /// when a URL is given.
    /// </summary>
    static void Main(string[] args)
    {
        string dir = Path.Combine(Path.GetTempPath(), "obdalin-functions-example");
        Directory.CreateDirectory(dir);

        // XML DOM
        var doc = new ObdaLinXmlDocument();
        doc.LoadXml("<slips><slip id=\"1\"/><slip id=\"2\"/></slips>");
        ObdaLinXmlElement slip = doc.CreateElement("slip");
        slip.SetAttribute("id", "3");
        // The new element is appended under the root after LoadXml, so the saved file and the
        // SelectNodes count both hold three slips.
        doc.DocumentElement.AppendChild(slip);
        doc.Save(Path.Combine(dir, "slips.xml"));
        Console.WriteLine("XML: " + doc.SelectNodes("//slip").Length + " slips saved");
        // The attribute value is unquoted, which is not well-formed XML; the bool that LoadXml
        // returns chooses between "none" and "reported".
        Console.WriteLine("XML parse error: " + (new ObdaLinXmlDocument().LoadXml("<a b=1/>") ? "none" : "reported"));

        // XMLHTTP
        if (args.Length > 0)
        {
            var http = new ObdaLinXmlHttpServer();
            http.Open("GET", args[0], false);
            // Status and ResponseText are read straight after Send, with no waiting in between.
            http.Send();
            Console.WriteLine("HTTP GET " + args[0] + ": " + http.Status + " " + http.ResponseText.Length + " characters");
        }

        // Hash
        var hash = new ToolHash { HashMethod = HashMethod.STRING, StringToHash = "abc", HashAlgo = HashAlgo.SHA256 };
        // HashMethod.STRING hashes the text in StringToHash rather than a file.
        Console.WriteLine("SHA256(abc): " + hash.DoHash());

        // PDF tools, on a PDF made here
        var pdf = new ToolPDF();
        string source = Path.Combine(dir, "source.pdf");
        // The source PDF is made with PdfSharp: two pages, each with "Page n" drawn 72 points in
        // from the top-left corner.
        using (var document = new PdfDocument())
        {
            for (int i = 1; i <= 2; i++)
                using (XGraphics gfx = XGraphics.FromPdfPage(document.AddPage()))
                    gfx.DrawString("Page " + i, new XFont("Arial", 20), XBrushes.Black, new XPoint(72, 72));
            // The document is saved inside the using, so the file is complete before ToolPDF reads
            // it.
            document.Save(source);
        }
        string marked = Path.Combine(dir, "marked.pdf");
        // The watermark goes into a new file, and the page count is read from that file, so 2 is
        // expected.
        Console.WriteLine("PDF watermark: " + pdf.WriteWaterMark(source, marked, "DRAFT") + ", pages: " + pdf.PageCountGet(marked));
        // Open with an empty password must come before TextExtract and PageRenderToByte, and Close
        // must follow them.
        pdf.Open(marked, "");
        // Both lines are labelled page 1, but TextExtract is given 1 and PageRenderToByte is given
        // 0.
        Console.WriteLine("PDF page 1 text: " + pdf.TextExtract(1).Replace("\r\n", " | "));
        Console.WriteLine("PDF page 1 at 36 dpi: " + pdf.PageRenderToByte(0, 36, false).Length + " bytes of PNG");
        pdf.Close();

        // Thumbnail
        var images = new ToolImage();
        // The thumbnail is taken straight from the PDF path and bounded by 120x120; the using
        // releases the Image before ToolImage is disposed.
        using (Image thumb = images.GetThumbnail(marked, new Size(120, 120)))
            Console.WriteLine("Thumbnail of the PDF: " + thumb.Width + "x" + thumb.Height);
        images.Dispose();

        // OAuth provider file and token file (the token endpoint is not called here)
        var mail = new EmailPermission { RefreshTokenURL = "http://127.0.0.1:1/token?refresh_token={REFRESHTOKEN}&client_id={CLIENTID}" };
        mail.addID("Accounting", "client", "secret");
        mail.addServerURL("imap", "imap.example.test");
        mail.addAction("imap", "offline_access");
        var oauth = new OAuth();
        oauth.addProviderAction("Example", mail);
        // The provider file is written under the pass phrase, then read back by a fresh OAuth
        // instance with the same phrase, which shows the data outlives the first object.
        oauth.createFile("example pass phrase");
        var reloaded = new OAuth();
        Console.WriteLine("OAuth provider file loaded: " + reloaded.load("example pass phrase") + ", providers: " + string.Join(",", reloaded.getProviderList()));
        string tokenFile = Path.Combine(dir, "token.dat");
        // The token is saved and read back with the same pass phrase; only Access_token is
        // printed.
        reloaded.saveTokenInFile(tokenFile, "access", "refresh", "2030/01/01 00:00:00", "example pass phrase");
        Console.WriteLine("Token file read back: " + reloaded.getTokenInFile(tokenFile, "example pass phrase").Access_token);
        // This removes the file at the library assembly's path plus ".config"; File.Delete does
        // nothing when that file is absent.
        File.Delete(typeof(OAuth).Assembly.Location + ".config");

        // JSONL 281.71
        var jsonl = new JsonL28171();
        var folder = new OrganisationData { k = "F1" };
        // The folder's name is set per language, here only for "fr".
        folder.n.SetLanguage("fr", "Association");
        jsonl.AddFolder(folder);
        jsonl.AddContact(new ContactData { k = "C1", e = "contact@example.org" });
        var donor = new PhysicalPersonData { k = "D1" };
        donor.SetFn("Jan");
        donor.SetLn("Peeters");
        jsonl.AddDonorIndividual(donor);
        // b carries "D1", the k of the donor added above.
        var donation = new ObdaLin.Functions.JSONL.F281._71.DonationData { k = "G1", b = "D1" };
        donation.Set2060(45m);
        jsonl.AddDonation(donation);
        string jsonlFile = Path.Combine(dir, "281_71.jsonl");
        // The result of the write is printed, then the file is echoed with Console.Write, which
        // adds no newline of its own.
        Console.WriteLine("JSONL 281.71 written: " + jsonl.GenerateJSONL(jsonlFile));
        Console.Write(File.ReadAllText(jsonlFile));
    }
}
