/*
 * COM-visible contract for the SafT queries. init takes an accounting folder path and an org path,
 * and the other init methods pass in a database object, account types and SafT types. getTableData
 * maps a SafTItem to a list of SafTItemResult.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Obdalin.Database.Core.Sql.SafT;

namespace Obdalin.Database.Core.Sql
{
    [ComVisible(true), Guid("7B23FE6F-D7F3-4BE5-9131-0DAC79B9589A")]
    public interface ISqlSafT
    {
        void init(string accountingFolderPath, string orgPath);
        bool isSQL();
        (string pcnFrom, string pcnTo) checkReferencePCN(string startYear);
        /// <summary>
        /// Both previous-item arguments default to null, so a call may pass only the current item.
        /// </summary>
        public List<SafTItemResult> getTableData(SafTItem safTItem, SafTItem safTItemPrevious = null, List<SafTItem> listSaftItemPrevious = null);

        void initObdaLinDatabase(object brideVio);
        void initSaftAccountType(List<SafTAccountType> accountType);
        void initSaftType(List<SafTType> saftTypes);
    }
}
