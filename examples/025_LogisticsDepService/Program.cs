// Example host of 025 LogisticsDepService (created with new, as the logistics program does): session, licence, a new
// folder with the PEPPOL module, the UBL files of a folder uploaded in one batch, then the folder's PEPPOL history.
// Start the DEP stand-in first with the Logistics application as client and a user on a licence, e.g.
//   mono stubs/DepServer/bin/Debug/net48/DepServer.exe 5090 --client ae42d422-bdc9-423a-b881-eb50baeccc6a --seed examples/025_LogisticsDepService/shop.json
// then: mono LogisticsDepService.Example.exe endpoint login password serial folder-name ubl-folder receiver-vat [format]
// (shop.json: user shop/secret on licence SER-0001, the PEPPOL module type, receiver BE0123456789 for ubl-be invoices)
// (the ubl folder's *.xml files are sent; format "peppol" sends them over PEPPOL, anything else as UBL documents).
using System;
using System.IO;
using System.Linq;
using Logistics;

class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 7)
        {
            Console.WriteLine("usage: LogisticsDepService.Example.exe endpoint login password serial folder-name ubl-folder receiver-vat [format]");
            return 2;
        }
        string login = args[1], password = args[2], serial = args[3], folderName = args[4], receiver = args[6];
        string format = args.Length > 7 ? args[7] : "ubl";
        DepService dep = new DepService();
        dep.Logfile = "";
        dep.ChangeApplicationId("Logistics");
        dep.ChangeEndpointService(args[0]);

        Res r = dep.GetToken(login, password, false);
        Console.WriteLine("GetToken: " + r.IsSuccess + " " + r.ErrorDesc);
        if (!r.IsSuccess) return 1;
        r = dep.GetLicenceId(login, password, serial);
        Console.WriteLine("GetLicenceId(" + serial + "): " + r.IsSuccess + " " + r.ErrorDesc);
        if (!r.IsSuccess) return 1;

        string folderId = dep.CreateFolder(login, password, folderName, receiver, folderName, "", "", "", "", receiver.Substring(0, Math.Min(2, receiver.Length)), "", "");
        Console.WriteLine("CreateFolder(" + folderName + "): " + folderId + " " + dep.LastErrorMsg);
        if (string.IsNullOrEmpty(folderId)) return 1;
        string module = dep.AddModulePeppolOnFolder(login, password, folderId);
        Console.WriteLine("AddModulePeppolOnFolder: " + (module == "" ? "added" : module));

        string dir = Path.GetFullPath(args[5]) + Path.DirectorySeparatorChar;
        string files = string.Join(";", (Directory.Exists(dir) ? Directory.GetFiles(dir, "*.xml") : new string[0]).Select(Path.GetFileNameWithoutExtension));
        string error; int sent;
        bool ok = dep.UploadDocument(serial, login, password, folderName, folderId, dir, files, receiver, true,
                                     receiver, true, format, "", "ubl-be", out error, out sent);
        Console.WriteLine("UploadDocument(" + files + ", " + format + "): " + ok + " " + error);

        foreach (var item in dep.GetPeppolHistory(folderId))
            Console.WriteLine("  PEPPOL history: " + item.name + " " + item.status + " " + item.created_date);
        dep.Disconnect();
        return ok ? 0 : 1;
    }
}
