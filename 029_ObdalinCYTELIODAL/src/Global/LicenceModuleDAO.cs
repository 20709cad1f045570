/*
 * Turns LicenceModule data rows into LicenceModule objects for the global DAL. Only GetObject is
 * overridden, so querying and saving stay with BaseGlobalDAO. A null row goes to the base
 * GetObject; otherwise every column is copied between BeginBinding and EndBinding.
 */
using Obdalin.CYTELIO.OM.Global;
using System.Data;
using Obdalin.CYTELIO.OM;
using System;

namespace Obdalin.CYTELIO.DAL.Global
{
    #region LicenceModuleDAO

    public class LicenceModuleDAO : BaseGlobalDAO<LicenceModule>
    {
        protected override LicenceModule GetObject(DataRow row , ResultState state)
        {
            if (row == null)
                return base.GetObject(row, state);

            LicenceModule item = new LicenceModule();
            #region from database
            item.BeginBinding(state);
            item.Id = DbConverter.ToGuid(row[LicenceModule.Names.Id]);
            item.Version = DbConverter.ToInt32(row[LicenceModule.Names.Version]);
            item.Modified = DbConverter.ToDateTimeNullable(row[LicenceModule.Names.Modified]);
            item.ModifiedBy = DbConverter.ToGuid(row[LicenceModule.Names.ModifiedBy]);
            item.Created = DbConverter.ToDateTimeNullable(row[LicenceModule.Names.Created]);
            item.CreatedBy = DbConverter.ToGuid(row[LicenceModule.Names.CreatedBy]);
            // Licence_Id links the module to its Licence row and is read as a Guid.
            item.Licence_Id = DbConverter.ToGuid(row[LicenceModule.Names.Licence_Id]);
            item.ModuleCode = DbConverter.ToString(row[LicenceModule.Names.ModuleCode]);
            item.ModuleItemCode = DbConverter.ToString(row[LicenceModule.Names.ModuleItemCode]);
            // ModuleCount, and Order further down, are read with the non-nullable ToInt32, unlike
            // the nullable date columns and DiscountRate.
            item.ModuleCount = DbConverter.ToInt32(row[LicenceModule.Names.ModuleCount]);
            item.ModuleDateFrom = DbConverter.ToDateTimeNullable(row[LicenceModule.Names.ModuleDateFrom]);
            item.ModuleDateTo = DbConverter.ToDateTimeNullable(row[LicenceModule.Names.ModuleDateTo]);
            item.ModuleDateFreeFrom = DbConverter.ToDateTimeNullable(row[LicenceModule.Names.ModuleDateFreeFrom]);
            item.ModuleDateFreeTo = DbConverter.ToDateTimeNullable(row[LicenceModule.Names.ModuleDateFreeTo]);
            item.IsPriceFixed = DbConverter.ToBool(row[LicenceModule.Names.IsPriceFixed]);
            // The three module prices use ToDecimal rather than the nullable form used in
            // LicenceModuleHistory, so here they are plain decimals.
            item.ModulePurchasePrice = DbConverter.ToDecimal(row[LicenceModule.Names.ModulePurchasePrice]);
            item.ModuleUpdatePrice = DbConverter.ToDecimal(row[LicenceModule.Names.ModuleUpdatePrice]);
            item.ModuleRentingPrice = DbConverter.ToDecimal(row[LicenceModule.Names.ModuleRentingPrice]);
            item.Checksum = DbConverter.ToString(row[LicenceModule.Names.Checksum]);
            item.Order = DbConverter.ToInt32(row[LicenceModule.Names.Order]);
            item.DiscountRate = DbConverter.ToDecimalNullable(row[LicenceModule.Names.DiscountRate]);
            item.EndBinding();
            #endregion
            return item;
        }
    }
    #endregion
}
