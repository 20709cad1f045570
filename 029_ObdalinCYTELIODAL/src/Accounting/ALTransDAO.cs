/*
 * Maps one database row of accounting transaction data onto an ALTrans object by overriding
 * BaseDAO's GetObject. Each column is looked up through the ALTrans.Names constants and converted
 * by DbConverter, so a column rename only touches that constant.
 */
using System;
using System.Data;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class ALTransDAO : BaseDAO<ALTrans>
    {
        #region BaseDAO methods

        protected override ALTrans GetObject(DataRow row, ResultState state)
        {
            // A null row is not mapped here; it goes straight to the base implementation, which
            // decides what a missing row yields.
            if (row == null)
                return base.GetObject(null, state);

            var alTrans = new ALTrans();
            // All property assignments sit between BeginBinding(state) and EndBinding(), with the
            // caller's ResultState passed in first; a new column must be assigned inside this
            // bracket like the others.
            alTrans.BeginBinding(state);
            alTrans.Id = DbConverter.ToGuid(row[ALTrans.Names.Id]);
            alTrans.Version = DbConverter.ToInt32(row[ALTrans.Names.Version]);
            alTrans.Modified = DbConverter.ToDateTimeNullable(row[ALTrans.Names.Modified]);
            alTrans.ModifiedBy = DbConverter.ToGuid(row[ALTrans.Names.ModifiedBy]);
            alTrans.Created = DbConverter.ToDateTimeNullable(row[ALTrans.Names.Created]);
            alTrans.CreatedBy = DbConverter.ToGuid(row[ALTrans.Names.CreatedBy]);
            alTrans.Folder_Id = DbConverter.ToGuid(row[ALTrans.Names.Folder_Id]);
            alTrans.GLTrans_Id = DbConverter.ToGuid(row[ALTrans.Names.GLTrans_Id]);
            alTrans.Currency_Id = DbConverter.ToGuid(row[ALTrans.Names.Currency_Id]);
            // Amount uses the non-nullable decimal converter, while Amount2 and CurrencyAmount
            // below use the nullable one, so only those two properties can carry no value.
            alTrans.Amount = DbConverter.ToDecimal(row[ALTrans.Names.Amount]);
            alTrans.Amount2 = DbConverter.ToDecimalNullable(row[ALTrans.Names.Amount2]);
            alTrans.CurrencyAmount = DbConverter.ToDecimalNullable(row[ALTrans.Names.CurrencyAmount]);
            alTrans.LineOrder = DbConverter.ToInt32Nullable(row[ALTrans.Names.LineOrder]);
            alTrans.CommentBooking = DbConverter.ToString(row[ALTrans.Names.CommentBooking]);
            alTrans.CommentBooking2 = DbConverter.ToString(row[ALTrans.Names.CommentBooking2]);
            alTrans.CommentExternal = DbConverter.ToString(row[ALTrans.Names.CommentExternal]);
            alTrans.IsNegativeBooking = DbConverter.ToBool(row[ALTrans.Names.IsNegativeBooking]);
            alTrans.IsImported = DbConverter.ToBool(row[ALTrans.Names.IsImported]);
            alTrans.IsLocked = DbConverter.ToBool(row[ALTrans.Names.IsLocked]);
            alTrans.IsTemp = DbConverter.ToBool(row[ALTrans.Names.IsTemp]);

            // Unlike the other columns, MemoType is first turned into a string by Convert.ToString
            // and then parsed into the MemoType enum by DbConverter.ToEnum, so the stored value
            // must match an enum member name or value as that parser accepts it.
            alTrans.MemoType = DbConverter.ToEnum<MemoType>(Convert.ToString(row[ALTrans.Names.MemoType]));
            alTrans.Memo = DbConverter.ToString(row[ALTrans.Names.Memo]);

            alTrans.EndBinding();
            return alTrans;
        }

        #endregion BaseDAO methods
    }
}
