/*
 * Fills a new CodeNAE from a single DataRow for BaseDAO<CodeNAE>. A null row is handed to the base
 * GetObject with the ResultState. Otherwise the code, name, layout order, validity window, hidden
 * flag and memo are copied between BeginBinding(state) and EndBinding().
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class CodeNAEDAO : BaseDAO<CodeNAE>
    {
        protected override CodeNAE GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state); //for the error state
            CodeNAE value = new CodeNAE();
            value.BeginBinding(state);
            value.Id = DbConverter.ToGuid(row[CodeNAE.Names.Id]);
            value.Version = DbConverter.ToInt32(row[CodeNAE.Names.Version]);
            value.Modified = DbConverter.ToDateTimeNullable(row[CodeNAE.Names.Modified]);
            value.ModifiedBy = DbConverter.ToGuid(row[CodeNAE.Names.ModifiedBy]);
            value.Created = DbConverter.ToDateTimeNullable(row[CodeNAE.Names.Created]);
            value.CreatedBy = DbConverter.ToGuid(row[CodeNAE.Names.CreatedBy]);
            value.Folder_Id = DbConverter.ToGuid(row[CodeNAE.Names.Folder_Id]);
            value.Code = DbConverter.ToString(row[CodeNAE.Names.Code]);
            value.Name = DbConverter.ToString(row[CodeNAE.Names.Name]);
            value.LayoutOrder = DbConverter.ToString(row[CodeNAE.Names.LayoutOrder]);
            // ValidFrom and ValidTo are both read as nullable, so either end of the validity
            // window may be open.
            value.ValidFrom = DbConverter.ToDateTimeNullable(row[CodeNAE.Names.ValidFrom]);
            value.ValidTo = DbConverter.ToDateTimeNullable(row[CodeNAE.Names.ValidTo]);
            value.IsHidden = DbConverter.ToBool(row[CodeNAE.Names.IsHidden]);
            // MemoType is first turned into text and then parsed by ToEnum; the memo text itself
            // follows as a plain string.
            value.MemoType = DbConverter.ToEnum<MemoType>(Convert.ToString(row[CodeNAE.Names.MemoType]));
            value.Memo = DbConverter.ToString(row[CodeNAE.Names.Memo]);
            value.EndBinding();
            return value;
        }
    }
}
