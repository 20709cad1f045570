// Example host of 024 LinkToCW: the COM host's calls, made on LinkToCWObjClass created with new.
// Starts the replacement company-information service on the address App.config gives LinkToCW (CompanyWebUrl).
// Run under Mono with MONO_IOMAP=all (the part joins paths with '\').
using System;
using System.IO;
using CompanyWebServer;
using LinkToCW;

namespace LinkToCW.Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var dataDir = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "linktocwexample");
            using (var service = new CompanyWebService("http://127.0.0.1:18124/", "demo", "demo"))
            {
                service.Start();
                var link = new LinkToCWObjClass();
                Console.WriteLine("Init: " + link.Init(dataDir, "F") + " " + link.Message());
                Console.WriteLine("Login: " + link.Login("demo", "demo"));

                foreach (var vat in new[] { "0411222333", "0455666777", "0999999999" })
                {
                    Console.WriteLine("DownloadInformation(" + vat + "): " + link.DownloadInformation(vat) + " " + link.Message());
                    CompanyData data;
                    var rc = link.refreshCompanyData(vat, out data);
                    if (rc != 0)
                    {
                        Console.WriteLine("  refreshCompanyData: " + rc + " " + link.Message());
                        continue;
                    }
                    Console.WriteLine("  " + data.Vat + " " + data.NameFR + " (" + data.JurVormFR + "), " + data.StreetFR + " " + data.Nr + ", " + data.PostalCode + " " + data.CityFR);
                    Console.WriteLine("  barometer " + data.dbleBarometer + ", picture " + (data.imgBarometer == null ? "none" : data.imgBarometer.Width + "x" + data.imgBarometer.Height)
                        + ", turnover " + data.Turnover + ", result " + data.Result + ", employees " + data.dblEmployees + ", year " + data.LastYear);
                    Console.WriteLine("  warnings " + data.NbrWarningsFr() + ", RSZ " + data.NbrRSZs() + ", publications " + data.NbrPublications() + ", credit limit " + data.CreditLimit);
                    string fileName;
                    foreach (Publications pub in data.Publications)
                        Console.WriteLine("  DwnldPub(" + pub.PubID + " " + pub.PubType + "): " + link.DwnldPub(pub, out fileName) + " " + fileName);
                    if (data.ReportFR != "")
                        Console.WriteLine("  DwnldFullReport: " + link.DwnldFullReport(data.ReportFR, data.Vat, DateTime.Today.ToString("yyyyMMdd"), out fileName) + " " + fileName);
                }
            }
            return 0;
        }
    }
}
