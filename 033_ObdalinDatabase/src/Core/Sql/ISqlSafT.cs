/*
 * Declares a COM-visible contract for SafT data extraction. It is set up with two folder paths,
 * SafT type and account-type lists, and a database passed as object. getTableData maps a SafTItem,
 * optionally with previous items, to result rows.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Obdalin.Database.Core.Sql.SafT;

namespace Obdalin.Database.Core.Sql;


[ComVisible(true)]
[Guid("7B23FE6F-D7F3-4BE5-9131-0DAC79B9589A")]
public interface ISqlSafT
{
    void init(string accountingFolderPath, string orgPath);
    bool isSQL();
    (string, string) checkReferencePCN(string startYear);
    /// <summary>
    /// Both previous-item parameters default to null, so callers may pass only the current item.
    /// </summary>
    List<SafTItemResult> getTableData(SafTItem safTItem, SafTItem? safTItemPrevious = null, List<SafTItem>? listSaftItemPrevious = null);
    void initObdaLinDatabase(object brideVio);
    void initSaftAccountType(List<SafTAccountType> accountType);
    void initSaftType(List<SafTType> saftTypes);
}
