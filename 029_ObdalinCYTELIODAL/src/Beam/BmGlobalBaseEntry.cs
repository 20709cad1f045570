/*
 * Works on file and directory entries that belong to no folder: it lists the ones tied to a
 * licence or to nothing, removes given lists, saves such lists to a zipped JSON restore point, and
 * inserts them back from that zip. Removal and restore each run in one DALGlobalTransaction and
 * share the same order of steps. First they queue a raw statement that disables the
 * self-referencing FileEntry foreign key, then they do the row operations, then they queue a
 * statement that re-enables it, and finally they commit. CreateFileEntryRestorePoint writes
 * FileEntryN.txt, DirectoryEntryN.txt and info.txt, and RestoreFileEntry reads every .txt file
 * except info.txt back as one record per line.
 */
using Ionic.Zip;
using Obdalin.CYTELIO.OM.Global;
using Obdalin.CYTELIO.DAL.Global;
using System.Collections.Generic;
using System.IO;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.DAL.DatabaseCreation;
using ServiceStack.Text;
using ServiceStack;
using System;

namespace Obdalin.CYTELIO.DAL.Beam
{
    using FileEntryDAO = Obdalin.CYTELIO.DAL.Global.FileEntryDAO;
    using DirectoryEntryDAO = Obdalin.CYTELIO.DAL.Global.DirectoryEntryDAO;
    using BaseEntryDAO = Obdalin.CYTELIO.DAL.Global.BaseEntryDAO;
    using BaseEntry = Obdalin.CYTELIO.OM.Global.BaseEntry;
    using DirectoryEntry = Obdalin.CYTELIO.OM.Global.DirectoryEntry;
    using FileEntry = Obdalin.CYTELIO.OM.Global.FileEntry;
    public class BmGlobalBaseEntry
    {
        /// <summary>
        /// Returns the licence's entries that have no folder and are not flagged as deleted.
        /// </summary>
        internal static IList<BaseEntry> GetLicenceFiles(System.Guid licenceId)
        {
            return new BaseEntryDAO().CreateCriteria()
                .Add(Condition.Eq(BaseEntry.Names.Licence_Id, licenceId))
                .Add(Condition.IsNull(BaseEntry.Names.Folder_Id))
                .Add(Condition.Eq(BaseEntry.Names.Deleted, false))
                .List<BaseEntry>();
        }

        /// <summary>
        /// Returns the entries that have neither a licence nor a folder and are not flagged as
        /// deleted.
        /// </summary>
        internal static IList<BaseEntry> GetGlobalFiles()
        {
            return new BaseEntryDAO().CreateCriteria()
                .Add(Condition.IsNull(BaseEntry.Names.Licence_Id))
                .Add(Condition.IsNull(BaseEntry.Names.Folder_Id))
                .Add(Condition.Eq(BaseEntry.Names.Deleted, false))
                .List<BaseEntry>();
        }

        /// <summary>
        /// Terminates every given file and then every given directory as one unit of work.
        /// </summary>
        public static void DeleteUnusedFiles(List<FileEntry> delFiles, List<DirectoryEntry> delDirectories)
        {
            FileEntryDAO fileEntryDAO = new FileEntryDAO();
            DirectoryEntryDAO directoryEntryDAO = new DirectoryEntryDAO();

            // The current context's session receives the constraint statements as global action
            // queues, so they are queued with the row removals and not run on their own.
            TSession session = DALEngine.IsValidContext();
            using (DALGlobalTransaction transaction = new DALGlobalTransaction())
            {
                // Update the FK_FileEntry_FileEntry constraint - Set "CHECK" to "NO CHECK"
                ActionQueue queue = new ActionQueue();
                queue.BatchQuery = string.Format("EXEC('ALTER TABLE [dbo].[FileEntry] NOCHECK CONSTRAINT FK_FileEntry_FileEntry')");
                session.AddGlobalActionQueue(queue);

                // The self-reference check is off here, so the lists need not be ordered children
                // before parents.
                foreach (FileEntry file in delFiles)
                    fileEntryDAO.Terminate(file);

                foreach (DirectoryEntry directory in delDirectories)
                    directoryEntryDAO.Terminate(directory);

                // Update the FK_FileEntry_FileEntry constraint - Set "CHECK" back to "WITH CHECK"
                queue = new ActionQueue();
                // WITH CHECK makes SQL Server revalidate every existing row when the constraint is
                // re-enabled, so a row still pointing at a removed parent makes this statement
                // fail.
                queue.BatchQuery = string.Format("EXEC('ALTER TABLE [dbo].[FileEntry] WITH CHECK CHECK CONSTRAINT FK_FileEntry_FileEntry')");
                session.AddGlobalActionQueue(queue);

                transaction.Commit();
            }
        }

        /// <summary>
        /// Serializes the given entries into chunked text files under a timestamped folder, adds an
        /// info file, zips the folder and then removes it, so only the zip remains.
        /// </summary>
        public static void CreateFileEntryRestorePoint(List<FileEntry> delFiles, List<DirectoryEntry> delDirectories)
        {
            string serializedRecords = string.Empty;
            Models.FileEntry fileEntry = null;

            // This is a process-wide ServiceStack setting. From here on, null properties are
            // written as explicit nulls in this serialization and in any later one.
            JsConfig.IncludeNullValues = true;

            DateTime now = DateTime.Now;
            // The folder name is the current time in yyyyMMddHHmmss form, so two calls within the
            // same second share one folder and one zip name.
            string tmpDir = System.IO.Path.Combine(ConfigUtility.FlatDirectoryMetaDataGlobal, "FileEntryRestorePoint", now.ToString("yyyyMMddHHmmss"));
            Directory.CreateDirectory(tmpDir);

            try
            {
                for (int i = 0; i < delFiles.Count; ++i)
                {
                    // Files and directories are both converted to Models.FileEntry, so both kinds
                    // share one JSON shape.
                    fileEntry = Transformer.TransferData(delFiles[i]);
                    serializedRecords += JsonSerializer.SerializeToString(fileEntry);
                    serializedRecords += Environment.NewLine;

                    // A BREAKFILE marker follows records 1000, 2000 and so on. The first chunk
                    // therefore holds records 0 to 1000, which is 1001 records, and each later
                    // chunk holds 1000.
                    if (i > 0 && i % 1000 == 0)
                    {
                        serializedRecords += ("BREAKFILE");
                        serializedRecords += Environment.NewLine;
                    }
                }

                WriteContent(serializedRecords, tmpDir);

                serializedRecords = string.Empty;
                for (int i = 0; i < delDirectories.Count; ++i)
                {
                    fileEntry = Transformer.TransferData(delDirectories[i]);
                    serializedRecords += JsonSerializer.SerializeToString(fileEntry);
                    serializedRecords += Environment.NewLine;

                    if (i > 0 && i % 1000 == 0)
                    {
                        serializedRecords += ("BREAKFILE");
                        serializedRecords += Environment.NewLine;
                    }
                }

                // Directory records go to DirectoryEntryN.txt files, although they are serialized
                // in the same shape as files.
                WriteContent(serializedRecords, tmpDir, false);

                string info = string.Format("Created by user: {0}", DALEngine.CurrentContext.GlobalUser.Login);
                info += Environment.NewLine;
                info += string.Format("Created time: {0}", now.ToString());
                info += Environment.NewLine;
                // The total counts files and directories together; info.txt is skipped when
                // restoring.
                info += string.Format("Total records: {0}", delFiles.Count + delDirectories.Count);
                File.WriteAllText(System.IO.Path.Combine(tmpDir, "info.txt"), info);

                // The zip is created next to the working folder, with the same name plus .zip.
                ArchiveUtility.Zip(tmpDir, string.Format("{0}.zip", tmpDir), string.Empty, true);
            }
            finally
            {
                // The working folder is deleted whether or not zipping succeeded.
                DALUtility.DeleteDirectory(tmpDir);
            }
        }

        /// <summary>
        /// Splits the content on BREAKFILE markers and writes each piece to a file numbered from 1.
        /// Empty content writes no file. With exactly 1001 records, the text after the last marker
        /// is only a newline, so a second file holding just that newline is written.
        /// </summary>
        private static void WriteContent(string content, string basedir, bool isFile = true)
        {
            // Every piece after the first starts with the newline that followed its marker;
            // RestoreFileEntry skips such blank lines.
            var result = content.Split(new[] { "BREAKFILE" }, System.StringSplitOptions.RemoveEmptyEntries);
            string filename = isFile ? "FileEntry" : "DirectoryEntry";
            for (int i = 0; i < result.Length; i++)
            {
                File.WriteAllText(System.IO.Path.Combine(basedir, string.Format("{0}{1}.txt", filename, (i+1))), result[i]);
            }
        }

        /// <summary>
        /// Extracts a restore-point zip into a randomly named sibling folder, parses every record,
        /// then inserts all of them in one transaction with the self-reference check disabled.
        /// </summary>
        public static void RestoreFileEntry(string path)
        {
            List<BaseEntry> files = new List<BaseEntry>();

            string temp = string.Empty;

            try
            {
                temp = Path.Combine(Path.GetDirectoryName(path), DALUtility.RandomNumber(12));
                ArchiveUtility.Unzip(path, temp, string.Empty);

                DirectoryInfo dirTemp = new DirectoryInfo(temp);
                // Only .txt files at the top level of the extracted folder are read.
                var dataFiles = dirTemp.GetFiles("*.txt", System.IO.SearchOption.TopDirectoryOnly);
                // Throws when the archive holds no text file, or holds only info.txt.
                if (dataFiles.Length == 0 || (dataFiles.Length == 1 && dataFiles[0].Name == "info.txt"))
                    throw new Exception("File entry restore point contains no data file");

                Models.FileEntry fileEntry = null;
                foreach (FileInfo fileInfo in dataFiles)
                {
                    if (fileInfo.Name == "info.txt")
                        continue;                    

                    using (StreamReader sr = new StreamReader(fileInfo.FullName))
                    {
                        string line = string.Empty;
                        while ((line = sr.ReadLine()) != null)
                        {
                            if (string.IsNullOrEmpty(line))
                                continue;
                            // Each non-empty line is one JSON record. File and directory records
                            // are parsed the same way and converted back to BaseEntry.
                            fileEntry = line.FromJson<Models.FileEntry>();
                            files.Add(Transformer.TransferData(fileEntry));
                        }
                    }
                }

                // Every line is parsed before the transaction starts, so a malformed record stops
                // the restore before anything is written.
                BaseEntryDAO baseEntryDAO = new BaseEntryDAO();
                TSession session = DALEngine.IsValidContext();
                using (DALGlobalTransaction transaction = new DALGlobalTransaction())
                {
                    // Update the FK_FileEntry_FileEntry constraint - Set "CHECK" to "NO CHECK"
                    ActionQueue queue = new ActionQueue();
                    queue.BatchQuery = string.Format("EXEC('ALTER TABLE [dbo].[FileEntry] NOCHECK CONSTRAINT FK_FileEntry_FileEntry')");
                    session.AddGlobalActionQueue(queue);

                    // Rows are inserted in the order the files were read. With the check off, a
                    // child may be inserted before its parent.
                    foreach (var file in files)
                        baseEntryDAO.Insert(file);

                    // Update the FK_FileEntry_FileEntry constraint - Set "CHECK" back to "WITH CHECK"
                    queue = new ActionQueue();
                    queue.BatchQuery = string.Format("EXEC('ALTER TABLE [dbo].[FileEntry] WITH CHECK CHECK CONSTRAINT FK_FileEntry_FileEntry')");
                    session.AddGlobalActionQueue(queue);

                    transaction.Commit();
                }
            }
            finally
            {
                // The extracted folder is removed whether or not the restore succeeded; the zip
                // itself is left in place.
                DALUtility.DeleteDirectory(temp);
            }
        }
    }
}
