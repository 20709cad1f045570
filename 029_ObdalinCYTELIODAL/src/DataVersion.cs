/*
 * Runs a fixed sequence of one-off data repairs on the global database, and most steps return
 * early when a count or lookup shows nothing to change. RunDataVersion keeps DALEngine on its
 * default session for the whole run and sets each step's public static Start flag true before the
 * step and false after it. CompleteDataVersion is set only once all six steps have returned. Most
 * steps load rows through the Bm helpers or a DAO and write them back inside a
 * DALGlobalTransaction that is committed at the end. FixJournal_Type_SubType_Code_Bookyear is
 * public and is not part of this sequence; it works on journals per book year inside a
 * DALTransaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using Obdalin.CYTELIO.DAL.Global;
using Obdalin.CYTELIO.OM.Global;
using log4net;
using System.Data.SqlClient;

using Obdalin.CYTELIO.DAL.Beam;
using Obdalin.CYTELIO.DAL.Accounting;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;
using Obdalin.CYTELIO.DAL.Model;

namespace Obdalin.CYTELIO.DAL
{
    using BaseEntry = Obdalin.CYTELIO.OM.Global.BaseEntry;
    using CustomAssembly = Obdalin.CYTELIO.OM.Global.CustomAssembly;
    using DirectoryEntry = Obdalin.CYTELIO.OM.Global.DirectoryEntry;
    using FileEntry = Obdalin.CYTELIO.OM.Global.FileEntry;
    using IntrastatCommodity = Obdalin.CYTELIO.OM.Global.IntrastatCommodity;
    using Zip = Obdalin.CYTELIO.OM.Global.Zip;
    public class DataVersion
    {
        /// <summary>
        /// Used only by CalculateSizeDirectory to record the message of any exception it catches.
        /// </summary>
        private static ILog log = LogManager.GetLogger(typeof(DataVersion));

        /// <summary>
        /// If a step throws, its flag stays true, because the catch block in RunDataVersion does
        /// not reset it.
        /// </summary>
        public static bool StartFixFileEntry = false;
        public static bool StartCalculateSizeDirectory = false;
        public static bool StartRemoveVietNamZipCode = false;
        public static bool StartFillDefaultBeginYearIntrastatCommodity = false;
        public static bool StartRemoveGenerateQueueProcess = false;
        public static bool StartRemoveCustomerAssembly_Folder = false;

        /// <summary>
        /// Set only after every step has returned; nothing here sets it back to false.
        /// </summary>
        public static bool CompleteDataVersion = false;

        public static void RunDataVersion()
        {
            try
            {
                // The default session stays on for every step and is switched off on both the
                // success path and the failure path.
                DALEngine.UseDefaultSession = true;

                StartFixFileEntry = true;
                FixFileEntry();
                StartFixFileEntry = false;

                StartCalculateSizeDirectory = true;
                CalculateSizeDirectory();
                StartCalculateSizeDirectory = false;

                StartRemoveVietNamZipCode = true;
                RemoveVietNamZipCode();
                StartRemoveVietNamZipCode = false;

                StartFillDefaultBeginYearIntrastatCommodity = true;
                FillDefaultBeginYearIntrastatCommodity();
                StartFillDefaultBeginYearIntrastatCommodity = false;

                StartRemoveGenerateQueueProcess = true;
                RemoveGenerateQueueProcess();
                StartRemoveGenerateQueueProcess = false;

                StartRemoveCustomerAssembly_Folder = true;
                RemoveCustomerAssembly_Folder();
                StartRemoveCustomerAssembly_Folder = false;

                DALEngine.UseDefaultSession = false;

                CompleteDataVersion = true;
            }
            catch
            {
                // Restores the session switch before rethrowing, so a failed run leaves
                // CompleteDataVersion false.
                DALEngine.UseDefaultSession = false;
                throw;
            }
        }

        #region FixFileEntry

        /// <summary>
        /// Gives each file entry that lacks a licence the Licence_Id of its parent directory.
        /// </summary>
        internal static void FixFileEntry()
        {
            if (BmGlobalFileEntry.CountFilesMissingLicence() == 0)
                return;

            IList<FileEntry> lstEntry = BmGlobalFileEntry.GetFilesMissingLicenceId();

            DirectoryEntry directory;
            using (DALGlobalTransaction txtGlobal = new DALGlobalTransaction())
            {
                foreach (FileEntry fileEntry in lstEntry)
                {
                    // A file whose parent directory cannot be loaded is skipped; all saves share
                    // one transaction that is committed after the loop.
                    directory = new Global.DirectoryEntryDAO().Load(fileEntry.Parent_Id);

                    if (directory == null)
                        continue;

                    fileEntry.Licence_Id = directory.Licence_Id;
                    new Global.FileEntryDAO().SaveOrUpdate(fileEntry);
                }
                txtGlobal.Commit();
            }
        }

        #endregion

        #region CalculateSizeDirectory

        /// <summary>
        /// Adds each non-deleted file's Size to every ancestor directory. Example: a 100-byte file
        /// in folder B under folder A adds 100 to B and 100 to A. Sizes already present are added
        /// to, not reset.
        /// </summary>
        internal static void CalculateSizeDirectory()
        {
            //Check number of record have state Deleted is false and Type equal F and Size is null

            if (BmGlobalDirectoryEntry.CountSizeNull() == 0)
                return;

            // Loads every non-deleted FileEntry, with no filter on type or on a null Size.
            IList<FileEntry> lstEntry = new Global.FileEntryDAO().CreateCriteria()
                                                            .Add(Condition.Eq(BaseEntry.Names.Deleted, false))
                                                            .List<FileEntry>();

            try
            {
                if (lstEntry != null)
                {
                    List<DirectoryEntry> ChangedItem = new List<DirectoryEntry>();

                    foreach (FileEntry fileEntry in lstEntry)
                    {
                        // The parent is looked up by Id in ChangedItem so that sums from many
                        // files build up on the one instance that will be saved. Only this direct
                        // parent is swapped; ancestors are reached through Parent links.
                        DirectoryEntry parentItem = fileEntry.Parent;
                        if ((ChangedItem.Where(r => r.Id.Equals(parentItem.Id)).Any()))
                        {
                            parentItem = ChangedItem.Where(r => r.Id.Equals(parentItem.Id)).Single();
                        }
                        Int64 SizeFile = DbConverter.ToInt64(fileEntry.Size);

                        while (parentItem != null)
                        {
                            if (parentItem.Size != null)
                            {
                                parentItem.Size = parentItem.Size + SizeFile;
                            }
                            else parentItem.Size = SizeFile;

                            // Each directory is recorded once by Id, so it is saved once below
                            // even when many files sit under it.
                            if (!(ChangedItem.Where(r => r.Id.Equals(parentItem.Id)).Any()))
                            {
                                ChangedItem.Add(parentItem);
                            }

                            parentItem = parentItem.Parent;
                        }
                    }

                    // All changed directories are saved in one global transaction.
                    Global.DirectoryEntryDAO dao = new Global.DirectoryEntryDAO();

                    using (DALGlobalTransaction txtGlobal = new DALGlobalTransaction())
                    {
                        foreach (DirectoryEntry dir in ChangedItem)
                            dao.SaveOrUpdate(dir);
                        txtGlobal.Commit();
                    }
                }

                // This runs whether or not any files were found. Rows with IType 'D' that are not
                // deleted and still have a null Size are set to 0. The table and column names come
                // from the FileEntry type name and its Names constants.
                string sSQL = string.Format("UPDATE [{0}] SET {1} = 0 WHERE {2} = 0 AND {3}='D' AND {4} IS NULL",
                                            typeof(FileEntry).Name,
                                            FileEntry.Names.Size,
                                            FileEntry.Names.Deleted,
                                            FileEntry.Names.IType,
                                            FileEntry.Names.Size);

                DatabaseUtility.ExecuteSQLCommand(DALEngine.Connection, new SqlCommand(sSQL));
            }
            catch (Exception exp)
            {
                // On any failure, the message goes to the log and to the Windows event log, and
                // then directory sizes are cleared back to NULL.
                log.Error(exp.Message);

                string sSource = "ObdalinOnWebApplication";
                string sLog = "WOW";

                if (!EventLog.SourceExists(sSource))
                {
                    // The source does not exist
                    // We need to create it
                    EventLog.CreateEventSource(sSource, sLog);
                }

                EventLog objLog = new EventLog();
                objLog.Source = sSource;
                objLog.WriteEntry(exp.Message, EventLogEntryType.Error);


                // Sets Size to NULL on every non-deleted 'D' row that has a value, including sizes
                // already committed above. If this command throws, the exception leaves the
                // method.
                string sSQL = string.Format("UPDATE [{0}] SET {1} = NULL WHERE {2} = 0 AND {3}='D' AND {4} IS NOT NULL",
                                            typeof(FileEntry).Name,
                                            FileEntry.Names.Size,
                                            FileEntry.Names.Deleted,
                                            FileEntry.Names.IType,
                                            FileEntry.Names.Size);

                DatabaseUtility.ExecuteSQLCommand(DALEngine.Connection, new SqlCommand(sSQL));
            }
        }

        #endregion
        #region RemoveVietNamZipCode

        /// <summary>
        /// Remove Zip VietNam reduce database
        /// </summary>
        internal static void RemoveVietNamZipCode()
        {
            // Deletes the Vietnamese zip rows that BmGlobalZip reports as obsolete, all in one
            // transaction. A null or empty list ends the step.
            IList<Zip> lstZipObsolete = BmGlobalZip.GetObsoleteZipVietnam();

            if (lstZipObsolete.IsNULLOrEmpty())
                return;


            Global.ZipDAO dao = new Global.ZipDAO();
            using (DALGlobalTransaction txtGlobal = new DALGlobalTransaction())
            {
                foreach (Zip zip in lstZipObsolete)
                    dao.Delete(zip);
                txtGlobal.Commit();
            }
        }

        #endregion

        #region FillDefaultBeginYearIntrastatCommodity

        /// <summary>
        /// Fill default value for BeginYear Intrastat Commodity (Associate to field BeginYear database which has value null)
        /// </summary>
        internal static void FillDefaultBeginYearIntrastatCommodity()
        {
            // Sets BeginYear to 1900 on each IntrastatCommodity row where it is null, using a
            // single criteria-based update instead of loading the rows.
            if (BmGlobalIntrastatCommodity.CountBeginYearEmpty() == 0)
                return;

            using (DALGlobalTransaction txtGlobal = new DALGlobalTransaction())
            {
                //update all values of column BeginYear been equal null become 1900 
                IntrastatCommodityDAO dao = new IntrastatCommodityDAO();
                dao.CreateCriteria()
                    .SetUpdateProjections(new Dictionary<string, Projections>()
                                            { { IntrastatCommodity.Names.BeginYear, Projections.Constant(1900, DataType.Int32) } })
                    .Add(Condition.IsNull(IntrastatCommodity.Names.BeginYear));
                // Update runs the criteria built just above on this same dao instance, so both
                // calls must stay on one dao.
                dao.Update();

                txtGlobal.Commit();
            }
        }

        #endregion

        #region FixJournal_Type_SubType_Code_Bookyear

        /// <summary>
        /// Fix have journal has journal type, subtype and code is same vs together
        /// </summary>
        public static void FixJournal_Type_SubType_Code_Bookyear()
        {
            // Collects duplicate journal groups across all book years. Then, in one transaction,
            // it deletes the journals that have no Code or no GL transaction headers, keeps the
            // first remaining journal and renames the rest.
            IList<Guid> lstBookyearId = BmBookYear.GetAllBookyearId();

            //Condition exit loop for, this DB have no rercord bookyear
            if (lstBookyearId.IsNULLOrEmpty())
                return;

            List<JournalDuplicate> lstJournalDuplicate = new List<JournalDuplicate>();
            foreach (Guid bookyearId in lstBookyearId)
            {
                IList<Obdalin.CYTELIO.OM.Accounting.Journal> journals = BmJournal.GetJournals(bookyearId);

                //Condition return when this bookyear have not any records
                if (!journals.IsNULLOrEmpty())
                {
                    lstJournalDuplicate.AddRange(GetJournalDuplicate(journals, bookyearId));
                }
            }

            //Condition exit method because this DB has no records
            if (lstJournalDuplicate.Count == 0)
                return;

            JournalDAO journalDAO = new JournalDAO();

            int i = 1;
            using (DALTransaction txt = new DALTransaction())
            {
                foreach (JournalDuplicate group in lstJournalDuplicate)
                {
                    bool isFoundFirstRecord = false;
                    // Checks run in list order, so which journal is kept depends on the order of
                    // the journals within the group.
                    foreach (Obdalin.CYTELIO.OM.Accounting.Journal journal in group.Journals)
                    {
                        if (string.IsNullOrEmpty(journal.Code))
                        {
                            //Condition delete because don't have Code
                            journalDAO.Delete(journal);
                        }
                        else
                        if (BmGLTransHeader.Get(journal).IsNULLOrEmpty())
                        {
                            //Condition delete this record because is journal dosen't hava and GLTransHeader
                            journalDAO.Delete(journal);
                        }
                        else
                            if (!isFoundFirstRecord)//Continue because this record have first record is others don't hava GLTransHeader
                        {
                            isFoundFirstRecord = true;
                            continue;
                        }
                        else
                            if (isFoundFirstRecord)//Condition update the Code of journal
                        {
                            // The suffix is i as two-digit lowercase hex. Example: the first two
                            // renames turn SALES into SALES_Dup_01 and SALES_Dup_02, and the tenth
                            // rename gets 0a. The counter i runs across all groups and does not
                            // restart per group.
                            journal.Code = string.Format("{0}_Dup_{1}", journal.Code, i.ToString("x2"));
                            ++i;
                            journalDAO.SaveOrUpdate(journal);
                        }
                    }
                    isFoundFirstRecord = false;
                }
                txt.Commit();
            }
        }

        /// <summary>
        /// Groups one book year's journals by Type, then within a type by equal Code and SubType,
        /// and returns only groups of two or more. Example: journals (X,1), (X,1), (Y,1) of one
        /// type give one group of the two X journals, and Y is dropped on its own.
        /// </summary>
        private static List<JournalDuplicate> GetJournalDuplicate(IList<Obdalin.CYTELIO.OM.Accounting.Journal> journals, Guid bokkyearId)
        {
            List<JournalDuplicate> lstDuplicate = new List<JournalDuplicate>();

            string[] lstJournalTypes = Enum.GetNames(typeof(JournalType));

            for (int i = 0; i < lstJournalTypes.Length; i++)
            {
                string type = lstJournalTypes[i];

                // Each Type is matched by its enum name, so each journal falls into exactly one
                // pass of the loop.
                List<Obdalin.CYTELIO.OM.Accounting.Journal> jnals = journals.Where(r => r.Type.ToString().Equals(type)).ToList();

                //Skip because this journal type has 0 record
                if (jnals == null)
                    continue;

                //Skip because this journal type has only one row of records
                if (jnals.Count < 2)
                    continue;

                // Each pass either drops the first journal, when nothing else matches it, or
                // removes its whole group. The list therefore shrinks every time, and the loop
                // ends.
                while (jnals.Count() > 0)
                {
                    // dupJnals is a deferred query that reads jnals[0] whenever it is enumerated.
                    // It is materialised before jnals is reassigned below.
                    IEnumerable<Obdalin.CYTELIO.OM.Accounting.Journal> dupJnals = jnals.Where(r => r.Code == jnals[0].Code && r.SubType == jnals[0].SubType);

                    //Remove first row because this row not duplicate with others
                    if (dupJnals.Count() == 1)
                    {
                        jnals.RemoveAt(0);
                    }
                    else
                    {
                        lstDuplicate.Add(new JournalDuplicate()
                        {
                            BookyearId = bokkyearId,
                            JournalType = DbConverter.ToEnum<JournalType>(type),
                            Journals = dupJnals.ToList()
                        });
                        // Except also removes any repeats left in the remainder, because it
                        // returns distinct elements.
                        jnals = jnals.Except(dupJnals).ToList();
                    }

                    if (jnals.Count() <= 0)
                    {
                        break;
                    }
                }
            }

            return lstDuplicate;
        }
        #endregion

        #region RemoveGenerateQueueProcess

        internal static void RemoveGenerateQueueProcess()
        {
            // Removes the GenerateQueue module. Processes published for it are terminated first,
            // and then the module is deleted, each through its own call with no shared transaction
            // here.
            Module module = BmGlobalModule.LoadByCode("GenerateQueue");

            //No need to any updates
            if (module == null)
                return;

            // A null result leads straight to deleting the module, but an empty list still goes
            // through TerminateCommit.
            IList<Obdalin.CYTELIO.OM.Global.Process> published = new ProcessDAO().GetProcess(module);

            //Just remove Module
            if (published == null)
            {
                BmGlobalModule.DeleteCommit(module);
                return;
            }

            new ProcessDAO().TerminateCommit(published);
            BmGlobalModule.DeleteCommit(module);
        }

        #endregion

        #region RemoveCustomerAssembly_Folder

        /// <summary>
        /// Deletes every CustomAssembly_Folder row whose assembly has the PartialName Obdalin.BL.
        /// </summary>
        internal static void RemoveCustomerAssembly_Folder()
        {
            string alias = "CurAssembly";
            CustomAssembly_FolderDAO dao = new CustomAssembly_FolderDAO();

            // Joins each folder row to its assembly through the alias. It limits the delete to
            // folders of the Obdalin.BL assembly.
            dao.CreateCriteria().CreateAlias(alias,
                                             typeof(CustomAssembly),
                                             CustomAssembly.Names.Id,
                                            CustomAssembly_Folder.Names.CustomAssembly_Id)
                                 .Add(Condition.Eq(alias + "." + CustomAssembly.Names.PartialName, "Obdalin.BL"));

            using (DALGlobalTransaction txtGlobal = new DALGlobalTransaction())
            {
                // Delete acts on the criteria built above on this same dao, inside the global
                // transaction.
                dao.Delete();
                txtGlobal.Commit();
            }
        }

        #endregion
    }
}
