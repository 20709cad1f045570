/*
 * Maps one DataRow onto a new AssetSetting for BaseDAO<AssetSetting>. A null row is forwarded to
 * the base GetObject together with the ResultState. Otherwise the setting's audit columns, its
 * Asset_Id link, two book periods, four GL accounts and its depreciation parameters are copied in
 * between BeginBinding(state) and EndBinding().
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class AssetSettingDAO : BaseDAO<AssetSetting>
    {
        protected override AssetSetting GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state); //for the error state
            AssetSetting value = new AssetSetting();
            value.BeginBinding(state);
            // The row must carry every column named by AssetSetting.Names, because looking up a
            // missing name through the DataRow indexer throws rather than returning null.
            value.Id = DbConverter.ToGuid(row[AssetSetting.Names.Id]);
            value.Version = DbConverter.ToInt32(row[AssetSetting.Names.Version]);
            value.Modified = DbConverter.ToDateTimeNullable(row[AssetSetting.Names.Modified]);
            value.ModifiedBy = DbConverter.ToGuid(row[AssetSetting.Names.ModifiedBy]);
            value.Created = DbConverter.ToDateTimeNullable(row[AssetSetting.Names.Created]);
            value.CreatedBy = DbConverter.ToGuid(row[AssetSetting.Names.CreatedBy]);
            value.Folder_Id = DbConverter.ToGuid(row[AssetSetting.Names.Folder_Id]);
            value.Asset_Id = DbConverter.ToGuid(row[AssetSetting.Names.Asset_Id]);
            value.BookPeriod_Id = DbConverter.ToGuid(row[AssetSetting.Names.BookPeriod_Id]);
            value.BookPeriod2_Id = DbConverter.ToGuid(row[AssetSetting.Names.BookPeriod2_Id]);
            value.GLAccount_Id = DbConverter.ToGuid(row[AssetSetting.Names.GLAccount_Id]);
            value.GLAccount2_Id = DbConverter.ToGuid(row[AssetSetting.Names.GLAccount2_Id]);
            value.GLAccount3_Id = DbConverter.ToGuid(row[AssetSetting.Names.GLAccount3_Id]);
            value.GLAccount4_Id = DbConverter.ToGuid(row[AssetSetting.Names.GLAccount4_Id]);
            // The method column is read through Convert.ToString first, so ToEnum always receives
            // the value's string form.
            value.DepreciationMethod = DbConverter.ToEnum<AssetDepreciationMethod>(Convert.ToString(row[AssetSetting.Names.DepreciationMethod]));
            // DepreciationRate uses the plain decimal converter, not the nullable one.
            value.DepreciationRate = DbConverter.ToDecimal(row[AssetSetting.Names.DepreciationRate]);
            value.IsHidden = DbConverter.ToBool(row[AssetSetting.Names.IsHidden]);
            value.EndBinding();
            return value;
        }
    }
}
