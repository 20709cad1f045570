/*
 * Turns a row of the VAT table into a DebitNoteVat object holding country, code, name and rate,
 * plus the usual version and audit columns, for the generic global data-access base. Debit note
 * lines point at these rows through their customer and dealer VAT ids.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Global
{
    public class DebitNoteVatDAO : BaseGlobalDAO<DebitNoteVat>
    {
        protected override DebitNoteVat GetObject(DataRow row, ResultState state)
        {
            // A null row goes to the base GetObject; otherwise every field is set between
            // BeginBinding and EndBinding.
            if (row == null) return base.GetObject(null, state);
            DebitNoteVat res = new DebitNoteVat();

            res.BeginBinding(state);

            res.Id = DbConverter.ToGuid(row[DebitNoteVat.Names.Id]);
            res.Version = DbConverter.ToInt32(row[DebitNoteVat.Names.Version]);
            res.Modified = DbConverter.ToDateTimeNullable(row[DebitNoteVat.Names.Modified]);
            res.ModifiedBy = DbConverter.ToGuid(row[DebitNoteVat.Names.ModifiedBy]);
            res.Created = DbConverter.ToDateTimeNullable(row[DebitNoteVat.Names.Created]);
            res.CreatedBy = DbConverter.ToGuid(row[DebitNoteVat.Names.CreatedBy]);
            res.Country = DbConverter.ToString(row[DebitNoteVat.Names.Country]);
            res.Code = DbConverter.ToString(row[DebitNoteVat.Names.Code]);
            res.Name = DbConverter.ToString(row[DebitNoteVat.Names.Name]);
            // Rate is read as a non-nullable decimal exactly as stored, with no scaling applied
            // here.
            res.Rate = DbConverter.ToDecimal(row[DebitNoteVat.Names.Rate]);
            res.EndBinding();
            return res;
        }
    }
}
