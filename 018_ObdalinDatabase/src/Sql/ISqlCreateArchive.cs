/*
 * COM-visible contract for building a year archive and opening a new year across two BrideVio
 * databases, the folder and the archive. Init takes the archive, last and new years, a log-fields
 * flag and both databases, which are also exposed as properties. Folder transactions have their
 * own begin, commit and rollback calls, and every step method returns a bool.
 */
using System.Runtime.InteropServices;

namespace Obdalin.Database.Sql
{
    [ComVisible(true), Guid("B7DEFFC0-6EC3-4F6C-91D2-668FB4389264")]
    public interface ISqlCreateArchive
    {
        string newSocCur { get; set; }
        string currencyArchive { get; set; }
        BrideVio folderDataBase { get; set; }
        BrideVio archiveDataBase { get; set; }

        bool Init(string archYear, string lastYear, string newYear, bool useLogFields, BrideVio folder, BrideVio archive);
        bool BeginFolderTransaction();
        bool CommitFolderTransaction();
        bool RollbackFolderTransaction();

        bool Create_Archive_Update_ArchAcfCsf(string tableName);

        bool Open_Newyear_Reopen_ACT(
            string archSocCur,
            string curOfReopen,
            string reopenDate,
            string comment,
            bool IsReopenFull);
        bool Open_Newyear_Update_ACT(string reopenDate);
        bool Open_Newyear_Zero_YY2(string tableName);
    }
}
