// Drives the ObdalinObject64 engine the way an Excel workbook does: Init, Login, OpenDossier,
// OpenBookYear on an installation folder made here (ObdaLin.ini, users.dbf, one company), with
// the Excel stand-in handed in where the engine would look for the running Excel. No serial is
// made, so Login stops at the serial check as the code wants.
// Run: MONO_IOMAP=all xvfb-run -a mono examples/020_SolnoMex/bin/Debug/net48/020_SolnoMex.Example.exe
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.Win32;
using SolnoMex;

class Program
{
    const string RegistryVersion = "99.0";

    static int Main()
    {
        string root = Path.Combine(Path.GetTempPath(), "solnomex-example-" + Guid.NewGuid().ToString("N").Substring(0, 8));
        string install = Path.Combine(root, "obdalin");
        string company = Path.Combine(install, "data", "DEMO");
        Directory.CreateDirectory(company);

        // The installation: ObdaLin.ini without a serial (no licence is made here) and users.dbf
        // (named as Init and Login look for it; the engine opens it by any letter case).
        File.WriteAllText(Path.Combine(install, "ObdaLin.ini"), "[Install]\r\nUserPath=\r\n[OfficeApi]\r\nLog_Path=" + root + "\r\n");
        WriteDbf(Path.Combine(install, "users.dbf"),
                 new[] { ("NAME", 15), ("CODESOC", 15), ("PASSWORD", 15), ("PATH", 60), ("LANGUAGE", 1) },
                 new List<string[]> {
                     new[] { "SYSTEM", "DEMO", "", company, "E" },
                     new[] { "ANNA", "DEMO", "SECRET", "1".PadRight(40, '0'), "E" } });
        WriteDbf(Path.Combine(company, "DEMO_PARAM.DBF"), new[] { ("ID", 30), ("VALUE", 60) },
                 new List<string[]> { new[] { "BOOKYEARCOUNT", "1" }, new[] { "BOOKYEAR1.SHORTLABEL", "2024" } });

        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Obdalin\Obdalin\" + RegistryVersion))
            key.SetValue("ObdalinPath", install + "\\");
        try
        {
            var obdalin = new ObdalinObject64();
            Console.WriteLine("Init          -> " + obdalin.Init() + "  (" + obdalin.LastErrorMessage() + ")");
            Console.WriteLine("Login ANNA    -> " + obdalin.Login("ANNA", "SECRET", "E") + "  (" + obdalin.LastErrorMessage() + ")");
            Console.WriteLine("OpenDossier   -> " + obdalin.OpenDossier("DEMO") + "  (" + obdalin.LastErrorMessage() + ")");
            Console.WriteLine("OpenBookYear  -> " + obdalin.OpenBookYear("2024"));
            Console.WriteLine("Companies     -> " + string.Join(", ", obdalin.Companies?.GetCompanyListSorted() ?? new string[0]));

            // Excel as the host would hand it (there is no running Excel to find here): the
            // exports write into it once a company and a book year are open.
            var excel = new Microsoft.Office.Interop.Excel.Application();
            excel.Workbooks.Add();
            obdalin.Accounts.ExcelApp = excel;
            obdalin.Sql.ExcelApp = excel;
            Console.WriteLine("Options       -> lang " + obdalin.Options.Lang() + ", new sheet " + obdalin.Options.NewSheet);

            // The clipboard (needs an X display, e.g. xvfb-run).
            if (Environment.GetEnvironmentVariable("DISPLAY") != null)
            {
                obdalin.PutInClipBoard = "400100\tCustomer A";
                Console.WriteLine("Clipboard     -> " + System.Windows.Forms.Clipboard.GetText());
            }
            return 0;
        }
        finally
        {
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Obdalin\Obdalin\" + RegistryVersion, false);
            try { Directory.Delete(root, true); } catch (IOException) { }
        }
    }

    /// <summary>Writes a dBase III table of character fields.</summary>
    static void WriteDbf(string path, (string Name, int Len)[] fields, List<string[]> rows)
    {
        int recordLength = 1;
        foreach (var f in fields) recordLength += f.Len;
        using (var w = new BinaryWriter(File.Create(path)))
        {
            w.Write((byte)3); w.Write((byte)124); w.Write((byte)1); w.Write((byte)1);
            w.Write(rows.Count); w.Write((short)(32 + 32 * fields.Length + 1)); w.Write((short)recordLength);
            w.Write(new byte[20]);
            foreach (var f in fields)
            {
                var name = new byte[11];
                Encoding.ASCII.GetBytes(f.Name).CopyTo(name, 0);
                w.Write(name); w.Write((byte)'C'); w.Write(new byte[4]); w.Write((byte)f.Len); w.Write((byte)0); w.Write(new byte[14]);
            }
            w.Write((byte)0x0D);
            foreach (var row in rows)
            {
                w.Write((byte)' ');
                for (int i = 0; i < fields.Length; i++)
                    w.Write(Encoding.ASCII.GetBytes(row[i].PadRight(fields[i].Len).Substring(0, fields[i].Len)));
            }
            w.Write((byte)0x1A);
        }
    }
}
