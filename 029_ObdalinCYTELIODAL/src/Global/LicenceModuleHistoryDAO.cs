/*
 * Loads LicenceModuleHistory rows from the global database into objects; like the other global
 * DAOs it overrides only GetObject. Each row holds a module's edition, release, counts, dates and
 * prices for one licence, together with a change date and an apply-from date. Every column is
 * copied between BeginBinding and EndBinding.
 */
using Obdalin.CYTELIO.OM.Global;
using System.Data;
using Obdalin.CYTELIO.OM;
using System;

namespace Obdalin.CYTELIO.DAL.Global
{
    #region LicenceModuleHistoryDAO

    public class LicenceModuleHistoryDAO : BaseGlobalDAO<LicenceModuleHistory>
    {
        protected override LicenceModuleHistory GetObject(DataRow row , ResultState state)
        {
            // A null row is passed through to the base class rather than bound.
            if (row == null)
                return base.GetObject(row, state);

            LicenceModuleHistory item = new LicenceModuleHistory();
            #region from database
            item.BeginBinding(state);
            item.Id = DbConverter.ToGuid(row[LicenceModuleHistory.Names.Id]);
            item.Version = DbConverter.ToInt32(row[LicenceModuleHistory.Names.Version]);
            item.Modified = DbConverter.ToDateTimeNullable(row[LicenceModuleHistory.Names.Modified]);
            item.ModifiedBy = DbConverter.ToGuid(row[LicenceModuleHistory.Names.ModifiedBy]);
            item.Created = DbConverter.ToDateTimeNullable(row[LicenceModuleHistory.Names.Created]);
            item.CreatedBy = DbConverter.ToGuid(row[LicenceModuleHistory.Names.CreatedBy]);
            item.Licence_Id = DbConverter.ToGuid(row[LicenceModuleHistory.Names.Licence_Id]);
            // Edition is turned to text with Convert.ToString before DbConverter.ToEnum parses it
            // into LicenceEdition, the same enum that Licence uses.
            item.Edition = DbConverter.ToEnum<LicenceEdition>(Convert.ToString(row[LicenceModuleHistory.Names.Edition]));
            item.Release = DbConverter.ToString(row[LicenceModuleHistory.Names.Release]);
            item.DateOfChange = DbConverter.ToDateTimeNullable(row[LicenceModuleHistory.Names.DateOfChange]);
            item.DateApplyFrom = DbConverter.ToDateTimeNullable(row[LicenceModuleHistory.Names.DateApplyFrom]);
            // Count and ModuleCount are both nullable here, unlike ModuleCount in LicenceModule,
            // which is read with the non-nullable ToInt32.
            item.Count = DbConverter.ToInt32Nullable(row[LicenceModuleHistory.Names.Count]);
            item.ModuleCode = DbConverter.ToString(row[LicenceModuleHistory.Names.ModuleCode]);
            item.ModuleItemCode = DbConverter.ToString(row[LicenceModuleHistory.Names.ModuleItemCode]);
            item.ModuleCount = DbConverter.ToInt32Nullable(row[LicenceModuleHistory.Names.ModuleCount]);
            item.ModuleDateFrom = DbConverter.ToDateTimeNullable(row[LicenceModuleHistory.Names.ModuleDateFrom]);
            item.ModuleDateTo = DbConverter.ToDateTimeNullable(row[LicenceModuleHistory.Names.ModuleDateTo]);
            item.ModuleDateFreeFrom = DbConverter.ToDateTimeNullable(row[LicenceModuleHistory.Names.ModuleDateFreeFrom]);
            item.ModuleDateFreeTo = DbConverter.ToDateTimeNullable(row[LicenceModuleHistory.Names.ModuleDateFreeTo]);
            item.IsPriceFixed = DbConverter.ToBool(row[LicenceModuleHistory.Names.IsPriceFixed]);
            // Prices use ToDecimalNullable, so a history entry can hold a missing price where a
            // LicenceModule holds a plain decimal.
            item.ModulePurchasePrice = DbConverter.ToDecimalNullable(row[LicenceModuleHistory.Names.ModulePurchasePrice]);
            item.ModuleUpdatePrice = DbConverter.ToDecimalNullable(row[LicenceModuleHistory.Names.ModuleUpdatePrice]);
            item.ModuleRentingPrice = DbConverter.ToDecimalNullable(row[LicenceModuleHistory.Names.ModuleRentingPrice]);
            item.Comment = DbConverter.ToString(row[LicenceModuleHistory.Names.Comment]);
            item.Checksum = DbConverter.ToString(row[LicenceModuleHistory.Names.Checksum]);
            // ModuleIndex is read as a nullable decimal, not an integer.
            item.ModuleIndex = DbConverter.ToDecimalNullable(row[LicenceModuleHistory.Names.ModuleIndex]);
            item.DiscountRate = DbConverter.ToDecimalNullable(row[LicenceModuleHistory.Names.DiscountRate]);
            item.EndBinding();
            #endregion
            return item;
        }
    }
    #endregion
}
