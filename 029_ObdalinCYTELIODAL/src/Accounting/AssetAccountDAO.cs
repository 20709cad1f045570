/*
 * Turns one DataRow into an AssetAccount when BaseDAO<AssetAccount> calls this GetObject override.
 * A null row is handed back to the base implementation along with the ResultState. Any other row
 * yields a new object filled column by column between BeginBinding(state) and EndBinding().
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class AssetAccountDAO : BaseDAO<AssetAccount>
    {
        protected override AssetAccount GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state); //for the error state
            // The row must carry every column named through AssetAccount.Names, because the
            // DataRow string indexer throws for an unknown column name.
            AssetAccount value = new AssetAccount();
            value.BeginBinding(state);
            value.Id = DbConverter.ToGuid(row[AssetAccount.Names.Id]);
            value.Version = DbConverter.ToInt32(row[AssetAccount.Names.Version]);
            value.Modified = DbConverter.ToDateTimeNullable(row[AssetAccount.Names.Modified]);
            value.ModifiedBy = DbConverter.ToGuid(row[AssetAccount.Names.ModifiedBy]);
            value.Created = DbConverter.ToDateTimeNullable(row[AssetAccount.Names.Created]);
            value.CreatedBy = DbConverter.ToGuid(row[AssetAccount.Names.CreatedBy]);
            value.Folder_Id = DbConverter.ToGuid(row[AssetAccount.Names.Folder_Id]);
            // The four GL account links are each read the same way, from their own Guid column.
            value.GLAccount_Id = DbConverter.ToGuid(row[AssetAccount.Names.GLAccount_Id]);
            value.GLAccount2_Id = DbConverter.ToGuid(row[AssetAccount.Names.GLAccount2_Id]);
            value.GLAccount3_Id = DbConverter.ToGuid(row[AssetAccount.Names.GLAccount3_Id]);
            value.GLAccount4_Id = DbConverter.ToGuid(row[AssetAccount.Names.GLAccount4_Id]);
            value.EndBinding();
            return value;
        }
    }
}
