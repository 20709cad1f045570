// The FoxPro host's part: create the bridge classes with new (no COM here), load a DLL, compile
// and run a class, then use the helpers. The SMTP, FTP and VIES servers are the stand-ins under
// stubs/, started here on 127.0.0.1.
using System;
using System.IO;
using System.Net;
using NorlaLio;

class Route : IWebRequestCreate
{
    // Requests to the public VIES site go to the stand-in (the webRequestModules setting).
    public WebRequest Create(Uri uri) { return WebRequest.CreateDefault(new Uri("http://127.0.0.1:" + Program.ViesPort + uri.PathAndQuery)); }
}

static class Program
{
    public static int ViesPort = 18731;

    static void Main()
    {
        string dir = Path.Combine(Path.GetTempPath(), "norlalio-example");
        Directory.CreateDirectory(dir);

        // Compile a class, load it through ComLink, create it and call it.
        string dll = Path.Combine(dir, "Greeter.dll");
        Compilator compilator = new Compilator();
        compilator.Init("namespace Host { public class Greeter { public string Hello(string name) { return \"Hello \" + name; } } }", dll, "v4.0", false);
        compilator.AddAssembly("System.dll");
        Console.WriteLine("Compile: " + compilator.Compile() + " " + compilator.GetError());
        ComLink link = new ComLink();
        link.Init(dll);
        Console.WriteLine("Classes: " + link.GetClassList().Get(1));
        ClassCOM greeter = link.NewClass("Host.Greeter", link.NewListCom());
        ListCOM args = new ListCOM(new object[] { "FoxPro" });
        Console.WriteLine("Call: " + greeter.Call("Hello", ref args));

        // IBAN, AES
        IbanClass iban = new IbanClass();
        Console.WriteLine("IBAN of BBAN 539-0075470-34: " + iban.BbanToIban("BE", "539-0075470-34") + ", valid " + iban.IbanCheckValid("BE68 5390 0754 7034"));
        Console.WriteLine("AES: " + new Decrypt().EncryptAes128ECB64("secret text", "0123456789abcdef", "0000000000000000"));

        // Mail through the SMTP stand-in
        SmtpStandIn.SmtpServer smtp = new SmtpStandIn.SmtpServer(0);
        smtp.Start();
        string attachment = Path.Combine(dir, "invoice.txt");
        File.WriteAllText(attachment, "invoice 42");
        MailClass mail = new MailClass();
        mail.SetSmtp("127.0.0.1", smtp.Port, false, "", "");
        string error = mail.SetMessage("Invoice", "See attachment", "to@example.be", "from@example.be", false, MailClass.SetAttachment(null, attachment));
        Console.WriteLine("Mail: '" + error + "', received " + smtp.Messages.Count + ", attachment " + smtp.Messages[0].Data.Contains("invoice.txt"));

        // FTP through the FTP stand-in
        string root = Path.Combine(dir, "ftproot");
        Directory.CreateDirectory(root);
        FtpStandIn.FtpServer ftpServer = new FtpStandIn.FtpServer(0, root, "user", "secret");
        ftpServer.Start();
        FTPClass ftp = new FTPClass();
        ftp.Init("127.0.0.1:" + ftpServer.Port, "user", "secret", true);
        ftp.bAutoCreateDirectory = true;
        string upload = Path.Combine(dir, "upload.txt");
        File.WriteAllText(upload, "to the FTP server");
        ftp.Upload("/out/upload.txt", upload);
        Console.WriteLine("FTP list /out: " + string.Join(",", ftp.ListDirectory("/out")) + " errors '" + ftp.GetErrorInfo() + "'");

        // VAT check through the VIES stand-in
        ViesSoapStandIn.ViesSoapServer vies = new ViesSoapStandIn.ViesSoapServer(ViesPort);
        vies.AddCompany("BE", "0123456749", "NV EXAMPLE", "Rue 1, 1000 Bruxelles");
        vies.Start();
        WebRequest.RegisterPrefix("http://ec.europa.eu/", new Route());
        CheckVat vat = new CheckVat();
        Console.WriteLine("VAT BE0123456749: " + vat.Check("BE", "0123456749") + " " + vat.scName + " / BE0999999999: " + vat.Check("BE", "0999999999") + " / query page: " + vat.CheckUri("BE", "0123456749"));

        // PDF signing: the vendor licence check refuses
        PdfSignClass sign = new PdfSignClass();
        Console.WriteLine("PDF sign licence ok: " + sign.IsAppLicenceOk() + ", Sign returns " + sign.Sign(attachment, "cert.pfx", "pwd"));

        smtp.Stop();
        ftpServer.Stop();
        vies.Stop();
    }
}
