/*
 * Maps one database row into an AssetTransaction_GLTrans object for the generic BaseDAO. GetObject
 * hands a null row to the base class. Otherwise it builds a new item, fills every column between
 * BeginBinding and EndBinding, and returns it.
 */
using System;
using System.Data;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class AssetTransaction_GLTransDAO : BaseDAO<AssetTransaction_GLTrans>
    {
        protected override AssetTransaction_GLTrans GetObject(DataRow row, ResultState state)
        {
            // A null row is passed on to the base implementation rather than handled here, so the
            // base class decides what an empty result yields.
            if (row == null) return base.GetObject(null, state);
            AssetTransaction_GLTrans item = new AssetTransaction_GLTrans();
            item.BeginBinding(state);
            item.Id = DbConverter.ToGuid(row[AssetTransaction_GLTrans.Names.Id]);
            item.Version = DbConverter.ToInt32(row[AssetTransaction_GLTrans.Names.Version]);
            item.Modified = DbConverter.ToDateTimeNullable(row[AssetTransaction_GLTrans.Names.Modified]);
            item.ModifiedBy = DbConverter.ToGuid(row[AssetTransaction_GLTrans.Names.ModifiedBy]);
            item.Created = DbConverter.ToDateTimeNullable(row[AssetTransaction_GLTrans.Names.Created]);
            item.CreatedBy = DbConverter.ToGuid(row[AssetTransaction_GLTrans.Names.CreatedBy]);
            item.Folder_Id = DbConverter.ToGuid(row[AssetTransaction_GLTrans.Names.Folder_Id]);
            item.AssetTransaction_Id = DbConverter.ToGuid(row[AssetTransaction_GLTrans.Names.AssetTransaction_Id]);
            item.GLTrans_Id = DbConverter.ToGuid(row[AssetTransaction_GLTrans.Names.GLTrans_Id]);
            // Amount is read as a plain decimal, while Amount2 and CurrencyAmount use the nullable
            // converter, so only those two can come back empty.
            item.Amount = DbConverter.ToDecimal(row[AssetTransaction_GLTrans.Names.Amount]);
            item.Amount2 = DbConverter.ToDecimalNullable(row[AssetTransaction_GLTrans.Names.Amount2]);
            item.CurrencyAmount = DbConverter.ToDecimalNullable(row[AssetTransaction_GLTrans.Names.CurrencyAmount]);
            item.EndBinding();
            return item;
        }      
    }
}
