/*
 * Turns one DataRow into a DocumentRow entity by overriding the GetObject hook of the generic
 * BaseDAO<T>. A null row goes back to the base implementation. Otherwise a new entity is filled
 * column by column between BeginBinding and EndBinding, and each value passes through the
 * DbConverter method that matches its property type.
 */
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Logistics;
using System.Data;

namespace Obdalin.CYTELIO.DAL.Logistics
{
    public class DocumentRowDAO: BaseDAO<Obdalin.CYTELIO.OM.Logistics.DocumentRow>
    {
        #region GetObject

        /// <summary>
        /// Columns are looked up by the names in DocumentRow.Names. The DataRow string indexer
        /// throws ArgumentException when a column is missing, so the query behind this mapper must
        /// return every column read here.
        /// </summary>
        protected override Obdalin.CYTELIO.OM.Logistics.DocumentRow  GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            Obdalin.CYTELIO.OM.Logistics.DocumentRow item = new Obdalin.CYTELIO.OM.Logistics.DocumentRow();
            item.BeginBinding(state);
            item.Id = DbConverter.ToGuid(row[DocumentRow.Names.Id]);
            item.Version = DbConverter.ToInt32(row[DocumentRow.Names.Version]);
            item.Modified = DbConverter.ToDateTimeNullable(row[DocumentRow.Names.Modified]);
            item.ModifiedBy = DbConverter.ToGuid(row[DocumentRow.Names.ModifiedBy]);
            item.Created = DbConverter.ToDateTimeNullable(row[DocumentRow.Names.Created]);
            item.CreatedBy = DbConverter.ToGuid(row[DocumentRow.Names.CreatedBy]);
            item.Folder_Id = DbConverter.ToGuid(row[DocumentRow.Names.Folder_Id]);
            item.Vat_Id = DbConverter.ToGuid(row[DocumentRow.Names.Vat_Id]);
            item.Item_Id = DbConverter.ToGuid(row[DocumentRow.Names.Item_Id]);
            item.Name = DbConverter.ToString(row[DocumentRow.Names.Name]);
            item.Name2 = DbConverter.ToString(row[DocumentRow.Names.Name2]);
            item.UnitPrice = DbConverter.ToDecimal(row[DocumentRow.Names.UnitPrice]);
            // UnitPrice and UnitPriceVatIncluded use different converters, so only the
            // VAT-included price is nullable.
            item.UnitPriceVatIncluded = DbConverter.ToDecimalNullable(row[DocumentRow.Names.UnitPriceVatIncluded]);
            item.DiscountRate = DbConverter.ToDecimal(row[DocumentRow.Names.DiscountRate]);
            item.Comment = DbConverter.ToString(row[DocumentRow.Names.Comment]);
            item.TaxRate = DbConverter.ToDecimalNullable(row[DocumentRow.Names.TaxRate]);
            item.EndBinding();
            return item;
        }
        #endregion
    }
}
