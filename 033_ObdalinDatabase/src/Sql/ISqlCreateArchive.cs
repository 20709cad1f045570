/*
 * COM-visible contract for creating a year archive and opening the new year. Init receives
 * archive, last and new years, a log-fields flag and two BrideVio databases, which are also
 * exposed as settable properties. The Open_Newyear methods reopen, update and zero tables for the
 * new year.
 */
using System.Runtime.InteropServices;
using Obdalin.Database.Interfaces;

namespace Obdalin.Database.Sql;

[ComVisible(true)]
[Guid("B7DEFFC0-6EC3-4F6C-91D2-668FB4389264")]
public interface ISqlCreateArchive
{
    string newSocCur { get; set; }

    string currencyArchive { get; set; }

    BrideVio folderDataBase { get; set; }

    BrideVio archiveDataBase { get; set; }

    #region Methods
    bool Init(string archYear, string lastYear, string newYear, bool useLogFields, BrideVio folder, BrideVio archive);
	bool BeginFolderTransaction(); // 17.00 (WB51430) Assure que la création d'une ARCHIVE est fait dans un transaction
	bool CommitFolderTransaction();
	bool RollbackFolderTransaction();
    bool Create_Archive_Update_ArchAcfCsf(string tableName);
    bool Open_Newyear_Reopen_ACT(string archSocCur, string curOfReopen, string reopenDate, string comment, bool IsReopenFull);
    bool Open_Newyear_Update_ACT(string reopenDate);
    bool Open_Newyear_Zero_YY2(string tableName);
    #endregion
}
