/*
 * Creates an AssetTransaction from one DataRow on behalf of BaseDAO<AssetTransaction>. With no row
 * it defers to the base GetObject and the given ResultState. With a row it fills a new object
 * between BeginBinding(state) and EndBinding(), linking it by Guid to an asset and an asset
 * setting and copying its operation type, period count and three comment texts.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class AssetTransactionDAO : BaseDAO<AssetTransaction>
    {
        protected override AssetTransaction GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state); //for the error state
            AssetTransaction value = new AssetTransaction();
            value.BeginBinding(state);
            value.Id = DbConverter.ToGuid(row[AssetTransaction.Names.Id]);
            value.Version = DbConverter.ToInt32(row[AssetTransaction.Names.Version]);
            value.Modified = DbConverter.ToDateTimeNullable(row[AssetTransaction.Names.Modified]);
            value.ModifiedBy = DbConverter.ToGuid(row[AssetTransaction.Names.ModifiedBy]);
            value.Created = DbConverter.ToDateTimeNullable(row[AssetTransaction.Names.Created]);
            value.CreatedBy = DbConverter.ToGuid(row[AssetTransaction.Names.CreatedBy]);
            value.Folder_Id = DbConverter.ToGuid(row[AssetTransaction.Names.Folder_Id]);
            value.Asset_Id = DbConverter.ToGuid(row[AssetTransaction.Names.Asset_Id]);
            value.AssetSetting_Id = DbConverter.ToGuid(row[AssetTransaction.Names.AssetSetting_Id]);
            // The operation type is converted to a string before ToEnum parses it into
            // AssetOperationType.
            value.OperationType = DbConverter.ToEnum<AssetOperationType>(Convert.ToString(row[AssetTransaction.Names.OperationType]));
            // DepreciationNoOfPeriod is read with the nullable integer converter, so the property
            // may end up without a value.
            value.DepreciationNoOfPeriod = DbConverter.ToInt32Nullable(row[AssetTransaction.Names.DepreciationNoOfPeriod]);
            value.CommentBooking = DbConverter.ToString(row[AssetTransaction.Names.CommentBooking]);
            value.CommentBooking2 = DbConverter.ToString(row[AssetTransaction.Names.CommentBooking2]);
            value.CommentExternal = DbConverter.ToString(row[AssetTransaction.Names.CommentExternal]);
            value.EndBinding();
            return value;
        }
    }
}
