/*
 * Turns one DataRow into an Asset_AssetTransaction object for BaseDAO, which links an asset to up
 * to four asset transactions. Each column is read by its Asset_AssetTransaction.Names constant and
 * converted with DbConverter between BeginBinding and EndBinding.
 */
using System.Data;

using Newtonsoft.Json;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class Asset_AssetTransactionDAO : BaseDAO<Asset_AssetTransaction>
    {
        #region BaseDAO methods

        protected override Asset_AssetTransaction GetObject(DataRow row, ResultState state)
        {
            // The null case is passed to the base GetObject unchanged instead of being mapped.
            if (row == null)
                return base.GetObject(null, state);

            // The local variable has the same name as its type. C# still resolves
            // Asset_AssetTransaction.Names below to the type's member, because the variable is of
            // that same type. Renaming the variable keeps this working, but giving it a different
            // type would not.
            var Asset_AssetTransaction = new Asset_AssetTransaction();
            Asset_AssetTransaction.BeginBinding(state);
            Asset_AssetTransaction.Id = DbConverter.ToGuid(row[Asset_AssetTransaction.Names.Id]);
            Asset_AssetTransaction.Version = DbConverter.ToInt32(row[Asset_AssetTransaction.Names.Version]);
            Asset_AssetTransaction.Modified = DbConverter.ToDateTimeNullable(row[Asset_AssetTransaction.Names.Modified]);
            Asset_AssetTransaction.ModifiedBy = DbConverter.ToGuid(row[Asset_AssetTransaction.Names.ModifiedBy]);
            Asset_AssetTransaction.Created = DbConverter.ToDateTimeNullable(row[Asset_AssetTransaction.Names.Created]);
            Asset_AssetTransaction.CreatedBy = DbConverter.ToGuid(row[Asset_AssetTransaction.Names.CreatedBy]);
            Asset_AssetTransaction.Folder_Id = DbConverter.ToGuid(row[Asset_AssetTransaction.Names.Folder_Id]);
            Asset_AssetTransaction.Asset_Id = DbConverter.ToGuid(row[Asset_AssetTransaction.Names.Asset_Id]);
            // All four transaction links are read with the non-nullable Guid converter, so none of
            // them is turned into a nullable value here.
            Asset_AssetTransaction.AssetTransaction_Id = DbConverter.ToGuid(row[Asset_AssetTransaction.Names.AssetTransaction_Id]);
            Asset_AssetTransaction.AssetTransaction2_Id = DbConverter.ToGuid(row[Asset_AssetTransaction.Names.AssetTransaction2_Id]);
            Asset_AssetTransaction.AssetTransaction3_Id = DbConverter.ToGuid(row[Asset_AssetTransaction.Names.AssetTransaction3_Id]);
            Asset_AssetTransaction.AssetTransaction4_Id = DbConverter.ToGuid(row[Asset_AssetTransaction.Names.AssetTransaction4_Id]);
            Asset_AssetTransaction.EndBinding();
            return Asset_AssetTransaction;
        }
        #endregion BaseDAO methods
    }
}
