/*
 * Maps one database row of a debit note line into a DebitNoteDetail object for the generic global
 * data-access base class. Each column is read through its constant on DebitNoteDetail.Names and
 * converted by DbConverter to the type of the matching property.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Global
{
    public class DebitNoteDetailDAO : BaseGlobalDAO<DebitNoteDetail>
    {
        protected override DebitNoteDetail GetObject(DataRow row, ResultState state)
        {
            // A null row is handed to the base implementation instead of building an empty object,
            // so for missing data the caller gets whatever the base returns.
            if (row == null) return base.GetObject(null, state);
            DebitNoteDetail res = new DebitNoteDetail();

            // Every property assignment sits between BeginBinding and EndBinding, which bracket
            // the load with the given result state. A newly added column must be assigned inside
            // this window.
            res.BeginBinding(state);

            res.Id = DbConverter.ToGuid(row[DebitNoteDetail.Names.Id]);
            res.Version = DbConverter.ToInt32(row[DebitNoteDetail.Names.Version]);
            res.Modified = DbConverter.ToDateTimeNullable(row[DebitNoteDetail.Names.Modified]);
            res.ModifiedBy = DbConverter.ToGuid(row[DebitNoteDetail.Names.ModifiedBy]);
            res.Created = DbConverter.ToDateTimeNullable(row[DebitNoteDetail.Names.Created]);
            res.CreatedBy = DbConverter.ToGuid(row[DebitNoteDetail.Names.CreatedBy]);
            res.DebitNoteHeader_Id = DbConverter.ToGuid(row[DebitNoteDetail.Names.DebitNoteHeader_Id]);
            res.DebitNoteDetail_Id = DbConverter.ToGuid(row[DebitNoteDetail.Names.DebitNoteDetail_Id]);
            res.RowNumber = DbConverter.ToInt32(row[DebitNoteDetail.Names.RowNumber]);
            res.ItemCode = DbConverter.ToString(row[DebitNoteDetail.Names.ItemCode]);
            res.Quantity = DbConverter.ToDecimal(row[DebitNoteDetail.Names.Quantity]);
            res.UnitPrice = DbConverter.ToDecimal(row[DebitNoteDetail.Names.UnitPrice]);
            res.CustomerDebitNoteVat_Id = DbConverter.ToGuid(row[DebitNoteDetail.Names.CustomerDebitNoteVat_Id]);
            res.CustomerDiscountRate = DbConverter.ToDecimal(row[DebitNoteDetail.Names.CustomerDiscountRate]);
            // CustomerAmount is the only amount on the line read as a nullable decimal, so a
            // database null stays null here. DealerAmount below goes through the non-nullable
            // converter instead, and the property types must stay in step with these choices.
            res.CustomerAmount = DbConverter.ToDecimalNullable(row[DebitNoteDetail.Names.CustomerAmount]);
            res.DealerDebitNoteVat_Id = DbConverter.ToGuid(row[DebitNoteDetail.Names.DealerDebitNoteVat_Id]);
            res.DealerDiscountRate = DbConverter.ToDecimal(row[DebitNoteDetail.Names.DealerDiscountRate]);
            res.DealerAmount = DbConverter.ToDecimal(row[DebitNoteDetail.Names.DealerAmount]);
            res.EndBinding();
            return res;
        }
    }
}
