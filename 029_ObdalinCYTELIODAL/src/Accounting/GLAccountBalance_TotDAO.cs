/*
 * Fills a GLAccountBalance_Tot from one data row. A null row is deferred to the base class;
 * otherwise a new item receives the audit and key columns and seven nullable totals inside a
 * BeginBinding/EndBinding bracket. The column set matches CustomerBalance_TotDAO apart from the
 * entity type, and it has no BookPeriod_Id, so rows carry a book year but no period.
 */
using System;
using System.Data;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class GLAccountBalance_TotDAO : BaseDAO<GLAccountBalance_Tot>
    {
        protected override GLAccountBalance_Tot GetObject(DataRow row, ResultState state)
        {
            // Null input is not mapped here; the base GetObject decides the result.
            if (row == null) return base.GetObject(null, state);
            GLAccountBalance_Tot item = new GLAccountBalance_Tot();
            item.BeginBinding(state);
            item.Id = DbConverter.ToGuid(row[GLAccountBalance_Tot.Names.Id]);
            item.Version = DbConverter.ToInt32(row[GLAccountBalance_Tot.Names.Version]);
            item.Modified = DbConverter.ToDateTimeNullable(row[GLAccountBalance_Tot.Names.Modified]);
            item.ModifiedBy = DbConverter.ToGuid(row[GLAccountBalance_Tot.Names.ModifiedBy]);
            item.Created = DbConverter.ToDateTimeNullable(row[GLAccountBalance_Tot.Names.Created]);
            item.CreatedBy = DbConverter.ToGuid(row[GLAccountBalance_Tot.Names.CreatedBy]);
            item.Folder_Id = DbConverter.ToGuid(row[GLAccountBalance_Tot.Names.Folder_Id]);
            item.Parent_Id = DbConverter.ToGuid(row[GLAccountBalance_Tot.Names.Parent_Id]);
            item.BookYear_Id = DbConverter.ToGuid(row[GLAccountBalance_Tot.Names.BookYear_Id]);
            // Initial, Total, Final and their debit/credit splits are copied as stored; none is
            // computed from another, and each may be null.
            item.Initial = DbConverter.ToDecimalNullable(row[GLAccountBalance_Tot.Names.Initial]);
            item.Total = DbConverter.ToDecimalNullable(row[GLAccountBalance_Tot.Names.Total]);
            item.Final = DbConverter.ToDecimalNullable(row[GLAccountBalance_Tot.Names.Final]);
            item.TotalDebit = DbConverter.ToDecimalNullable(row[GLAccountBalance_Tot.Names.TotalDebit]);
            item.TotalCredit = DbConverter.ToDecimalNullable(row[GLAccountBalance_Tot.Names.TotalCredit]);
            item.FinalDebit = DbConverter.ToDecimalNullable(row[GLAccountBalance_Tot.Names.FinalDebit]);
            item.FinalCredit = DbConverter.ToDecimalNullable(row[GLAccountBalance_Tot.Names.FinalCredit]);
            item.EndBinding();
            return item;
        }      
    }
}
