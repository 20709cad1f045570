/*
 * Builds an Asset from one DataRow when BaseDAO<Asset> asks its GetObject override for a row's
 * object. A null row goes to the base implementation with the same ResultState. A present row
 * yields a new Asset whose audit fields, links, depreciation settings, amounts and flags are read
 * one column at a time between BeginBinding(state) and EndBinding().
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class AssetDAO : BaseDAO<Asset>
    {
        protected override Asset GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state); //for the error state
            Asset value = new Asset();
            // The incoming state reaches the object here, before any property is set, and
            // EndBinding closes the bracket only after the last column. A new field therefore
            // belongs between the two calls.
            value.BeginBinding(state);
            value.Id = DbConverter.ToGuid(row[Asset.Names.Id]);
            value.Version = DbConverter.ToInt32(row[Asset.Names.Version]);
            value.Modified = DbConverter.ToDateTimeNullable(row[Asset.Names.Modified]);
            value.ModifiedBy = DbConverter.ToGuid(row[Asset.Names.ModifiedBy]);
            value.Created = DbConverter.ToDateTimeNullable(row[Asset.Names.Created]);
            value.CreatedBy = DbConverter.ToGuid(row[Asset.Names.CreatedBy]);
            value.Folder_Id = DbConverter.ToGuid(row[Asset.Names.Folder_Id]);
            value.Parent_Id = DbConverter.ToGuid(row[Asset.Names.Parent_Id]);
            value.AssetCategory_Id = DbConverter.ToGuid(row[Asset.Names.AssetCategory_Id]);
            value.Code = DbConverter.ToString(row[Asset.Names.Code]);
            value.Name = DbConverter.ToString(row[Asset.Names.Name]);
            value.Description = DbConverter.ToString(row[Asset.Names.Description]);
            // The start date uses the plain ToDateTime converter, while LastDepreciationDate below
            // uses the nullable one, so only the last date is read as possibly absent.
            value.DepreciationStartDate = DbConverter.ToDateTime(row[Asset.Names.DepreciationStartDate]);
            value.LastDepreciationDate = DbConverter.ToDateTimeNullable(row[Asset.Names.LastDepreciationDate]);
            // Convert.ToString first turns the raw column value into text, and only that string
            // reaches ToEnum; Type and MemoType below take the same path.
            value.DepreciationFrequency = DbConverter.ToEnum<AssetDepreciationFrequency>(Convert.ToString(row[Asset.Names.DepreciationFrequency]));
            value.ProrataDays = DbConverter.ToInt32Nullable(row[Asset.Names.ProrataDays]);
            value.NetValue = DbConverter.ToDecimal(row[Asset.Names.NetValue]);
            value.IsTitle = DbConverter.ToBool(row[Asset.Names.IsTitle]);
            value.IsFullAnnualCharge = DbConverter.ToBool(row[Asset.Names.IsFullAnnualCharge]);
            value.IsDepreciable = DbConverter.ToBool(row[Asset.Names.IsDepreciable]);
            value.IsSold = DbConverter.ToBool(row[Asset.Names.IsSold]);
            value.Type = DbConverter.ToEnum<AssetType>(Convert.ToString(row[Asset.Names.Type]));
            value.IsLocked = DbConverter.ToBool(row[Asset.Names.IsLocked]);
            value.IsHidden = DbConverter.ToBool(row[Asset.Names.IsHidden]);
            value.MemoType = DbConverter.ToEnum<MemoType>(Convert.ToString(row[Asset.Names.MemoType]));
            value.Memo = DbConverter.ToString(row[Asset.Names.Memo]);                
            // NetValue above is read as a plain decimal, whereas NetValue2, CurrencyNetValue and
            // the two quantity columns use the nullable converter.
            value.NetValue2 = DbConverter.ToDecimalNullable(row[Asset.Names.NetValue2]);
            value.CurrencyNetValue = DbConverter.ToDecimalNullable(row[Asset.Names.CurrencyNetValue]);
            // ProrataType is read as a nullable 16-bit integer, unlike the 32-bit ProrataDays.
            value.ProrataType = DbConverter.ToInt16Nullable(row[Asset.Names.ProrataType]);
            value.IsEqualForEachMonth = DbConverter.ToBool(row[Asset.Names.IsEqualForEachMonth]);
            value.Quantity = DbConverter.ToDecimalNullable(row[Asset.Names.Quantity]);
            value.CurrentQuantity = DbConverter.ToDecimalNullable(row[Asset.Names.CurrentQuantity]);
            value.EndBinding();
            return value;
        }
    }
}
