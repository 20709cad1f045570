/*
 * Builds a throwaway installation of the accounting program under a unique temp folder so that
 * export code can find it through the registry and the file system. The constructor lays out
 * folders, the ini, an empty Obdalin.exe and the Org resources copied from beside the test
 * assembly. It then opens one ADS connection to write the two dBase tables through Table, and
 * finally writes the two registry values. Dispose undoes the registry keys and the folder tree, so
 * one instance should be disposed before the next one rewrites the same keys.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Obdalin.Database;
using Xunit;

namespace FAIA.Tests
{
    /// <summary>
    /// The accounting program's installation as the export finds it: the registry entries naming it,
    /// ObdaLin.ini (no serial: none is made here), users.dbf with company DEMO, the placeholder
    /// Obdalin.exe and Resources\Org (balance file, chart of accounts). Removed on Dispose.
    /// </summary>
    sealed class Installation : IDisposable
    {
        /// <summary>
        /// Part of the HKLM key path, so creation and deletion must use the same value.
        /// </summary>
        const string Version = "15.0";
        const string MainPathKey = @"Software\VB and VBA Program Settings\Obdalin\Installation";
        public readonly string Root, Folder, Company, Output;

        public Installation()
        {
            // Eight hex characters of a fresh GUID give each instance its own root, so leftovers
            // from an earlier run do not collide.
            Root = Path.Combine(Path.GetTempPath(), "faia-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Folder = Path.Combine(Root, "obdalin");
            Company = Path.Combine(Folder, "DEMO");
            Output = Path.Combine(Root, "out");
            Directory.CreateDirectory(Company);
            Directory.CreateDirectory(Output);
            Directory.CreateDirectory(Path.Combine(Folder, "Resources", "Org"));
            // The engine takes the drive root from windir, which Mono does not set.
            Environment.SetEnvironmentVariable("windir", Path.Combine(Root, "windows"));
            // Log_Path points into Root so any log written by the program is removed with the
            // tree.
            File.WriteAllText(Path.Combine(Folder, "ObdaLin.ini"), "[Install]\r\n[OfficeApi]\r\nLog_Path=" + Root + "\r\n");
            File.WriteAllText(Path.Combine(Folder, "Obdalin.exe"), "");
            // Resources\Org is read from the folder of the test assembly, so those files must be
            // deployed with the tests.
            string org = Path.Combine(Path.GetDirectoryName(typeof(Installation).Assembly.Location), "Resources", "Org");
            foreach (string file in Directory.GetFiles(org))
                File.Copy(file, Path.Combine(Folder, "Resources", "Org", Path.GetFileName(file)));

            var db = new BrideVio { TypeOfConnection = "ADS" };
            int conn = 0;
            // Zero is the success code of Connect26; conn receives the connection handle that
            // Table and Disconnect use.
            Assert.Equal(0, db.Connect26(Folder, 1, ref conn));
            // The second user's PATH is "1" padded with '0' to 40 characters, which fits the
            // 254-character PATH column.
            Table(db, conn, Path.Combine(Folder, "users.dbf"), "NAME,C,15;CODESOC,C,15;PASSWORD,C,15;PATH,C,254;LANGUAGE,C,1",
                  new[] { "SYSTEM", "DEMO", "", Company, "E" }, new[] { "ANNA", "DEMO", "SECRET", "1".PadRight(40, '0'), "E" });
            Table(db, conn, Path.Combine(Folder, "Resources", "Org", "ACF_LUX_2020.org"), "NUMBER,C,10;NAME,C,60",
                  new[] { "6", "Charges" }, new[] { "7", "Income" });
            db.Disconnect(conn);

            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Obdalin\Obdalin\" + Version))
                key.SetValue("ObdalinPath", Folder + "\\");
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(MainPathKey))
                key.SetValue("MainPath", Folder + "\\");
        }

        /// <summary>
        /// Field specs are "NAME,TYPE,LENGTH" entries joined by ';'; each row is matched to the
        /// fields by position, so a row shorter than the field list throws
        /// IndexOutOfRangeException.
        /// </summary>
        static void Table(BrideVio db, int conn, string path, string fields, params string[][] rows)
        {
            int h = 0;
            Assert.Equal(0, db.CreateTable(conn, path, Path.GetFileNameWithoutExtension(path), 2, 1, 0, 2, 0, fields, ref h));
            // For "NUMBER,C,10;NAME,C,60" this yields { "NUMBER", "NAME" }.
            string[] names = Array.ConvertAll(fields.Split(';'), f => f.Split(',')[0]);
            foreach (string[] row in rows)
            {
                Assert.Equal(0, db.AppendRecord(h));
                for (int i = 0; i < names.Length; i++)
                    Assert.Equal(0, db.SetString(h, names[i], row[i], row[i].Length));
                // Each appended record is unlocked before the next append; the return value is not
                // checked.
                db.UnlockRecord(h, 0);
            }
            Assert.Equal(0, db.CloseTable(h));
        }

        public void Dispose()
        {
            // With false, a missing key is ignored, so Dispose still works if the constructor
            // failed part way; only the version subtree is removed.
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Obdalin\Obdalin\" + Version, false);
            Registry.CurrentUser.DeleteSubKeyTree(MainPathKey, false);
            // Only IOException is swallowed, for example when a file is still held open.
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }
}
