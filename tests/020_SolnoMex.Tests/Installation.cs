/*
 * Sets up a temporary installation for the engine tests: a random folder under the temp path, an
 * ini whose log path points at that root, a users table, and an HKLM registry value naming the
 * folder. Dispose undoes all of it. WriteDbf is the shared writer for dBase III tables, used here
 * for users.dbf and by the conflict tests for their own table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.Win32;

namespace SolnoMex.Tests
{
    /// <summary>
    /// An installation folder as the engine finds it: the registry entry naming it, ObdaLin.ini
    /// (without a serial: none is made here) and users.dbf. Removed again on Dispose.
    /// </summary>
    sealed class Installation : IDisposable
    {
        const string Version = "99.0";
        public readonly string Root, Folder;

        public Installation(bool withIni = true, bool withUsers = true, string iniBody = "")
        {
            Root = Path.Combine(Path.GetTempPath(), "solnomex-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Folder = Path.Combine(Root, "obdalin");
            Directory.CreateDirectory(Folder);
            // iniBody is inserted as is between the two section headers, so it must end with its
            // own line break.
            if (withIni)
                File.WriteAllText(IniPath, "[Install]\r\n" + iniBody + "[OfficeApi]\r\nLog_Path=" + Root + "\r\n");
            if (withUsers)
                WriteUsers(Path.Combine(Folder, "users.dbf"));
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Obdalin\Obdalin\" + Version))
                key.SetValue("ObdalinPath", Folder + "\\");
        }

        public string IniPath => Path.Combine(Folder, "ObdaLin.ini");

        public static void WriteUsers(string path)
        {
            WriteDbf(path, new[] { ("NAME", 'C', 15), ("CODESOC", 'C', 15), ("PASSWORD", 'C', 15), ("PATH", 'C', 60), ("LANGUAGE", 'C', 1) },
                     new List<object[]> { new object[] { "SYSTEM", "DEMO", "", "/tmp/demo", "E" },
                                          new object[] { "ANNA", "DEMO", "SECRET", "1".PadRight(40, '0'), "E" } });
        }

        /// <summary>Writes a dBase III table (character and numeric fields).</summary>
        public static void WriteDbf(string path, (string Name, char Type, int Len)[] fields, List<object[]> rows)
        {
            int recordLength = 1;
            foreach (var f in fields) recordLength += f.Len;
            using (var w = new BinaryWriter(File.Create(path)))
            {
                w.Write((byte)3); w.Write((byte)124); w.Write((byte)1); w.Write((byte)1);
                // Header length is 32 bytes plus 32 per field plus the 0x0D terminator, so
                // users.dbf with 5 fields gets 193. Its record length is 1 + 15 + 15 + 15 + 60 + 1
                // = 107.
                w.Write(rows.Count); w.Write((short)(32 + 32 * fields.Length + 1)); w.Write((short)recordLength);
                w.Write(new byte[20]);
                foreach (var f in fields)
                {
                    var name = new byte[11];
                    // A name longer than 11 ASCII bytes makes CopyTo throw, and shorter names are
                    // zero-padded.
                    Encoding.ASCII.GetBytes(f.Name).CopyTo(name, 0);
                    w.Write(name); w.Write((byte)f.Type); w.Write(new byte[4]); w.Write((byte)f.Len); w.Write((byte)0); w.Write(new byte[14]);
                }
                w.Write((byte)0x0D);
                foreach (var row in rows)
                {
                    // Each record starts with a one-byte deletion flag, a space for a live row,
                    // which is the extra 1 in recordLength.
                    w.Write((byte)' ');
                    for (int i = 0; i < fields.Length; i++)
                    {
                        string text = Convert.ToString(row[i], System.Globalization.CultureInfo.InvariantCulture);
                        // Numeric fields are right-aligned and character fields left-aligned, and
                        // Substring then cuts longer values to the field width.
                        text = fields[i].Type == 'N' ? text.PadLeft(fields[i].Len) : text.PadRight(fields[i].Len);
                        w.Write(Encoding.ASCII.GetBytes(text.Substring(0, fields[i].Len)));
                    }
                }
                w.Write((byte)0x1A);
            }
        }

        public void Dispose()
        {
            // Uses the same Version key as the constructor. false means no error if the key is
            // already gone, and a folder that cannot be deleted is simply left behind.
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Obdalin\Obdalin\" + Version, false);
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }
}
