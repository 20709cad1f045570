/*
 * Builds a DebitNoteHeader from one database row for the generic global data-access base class.
 * The header carries parallel customer and dealer sides (communication, currency, totals, balance
 * flag), the invoice and period dates, status flags and export dates. Each value is read through
 * its Names constant and converted by DbConverter.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Global
{
    public class DebitNoteHeaderDAO : BaseGlobalDAO<DebitNoteHeader>
    {
        protected override DebitNoteHeader GetObject(DataRow row, ResultState state)
        {
            // A null row is passed to the base GetObject rather than producing a half-filled
            // header.
            if (row == null) return base.GetObject(null, state);
            DebitNoteHeader res = new DebitNoteHeader();

            // All assignments happen between BeginBinding and EndBinding with the supplied result
            // state, so new columns belong inside this window.
            res.BeginBinding(state);

            res.Id = DbConverter.ToGuid(row[DebitNoteHeader.Names.Id]);
            res.Version = DbConverter.ToInt32(row[DebitNoteHeader.Names.Version]);
            res.Modified = DbConverter.ToDateTimeNullable(row[DebitNoteHeader.Names.Modified]);
            res.ModifiedBy = DbConverter.ToGuid(row[DebitNoteHeader.Names.ModifiedBy]);
            res.Created = DbConverter.ToDateTimeNullable(row[DebitNoteHeader.Names.Created]);
            res.CreatedBy = DbConverter.ToGuid(row[DebitNoteHeader.Names.CreatedBy]);
            res.Licence_Id = DbConverter.ToGuid(row[DebitNoteHeader.Names.Licence_Id]);
            res.Dealer_Id = DbConverter.ToGuid(row[DebitNoteHeader.Names.Dealer_Id]);
            // Both enum columns are first turned into text with Convert.ToString and then parsed
            // by DbConverter.ToEnum. The stored value must therefore correspond to a member of
            // LicenceInvoicingBy or LicenceProduct.
            res.InoivceBy = DbConverter.ToEnum<LicenceInvoicingBy>(Convert.ToString(row[DebitNoteHeader.Names.InoivceBy]));
            res.LicenceProduct = DbConverter.ToEnum<LicenceProduct>(Convert.ToString(row[DebitNoteHeader.Names.LicenceProduct]));
            // Number is read as a 64-bit integer, unlike the 32-bit Version.
            res.Number = DbConverter.ToInt64(row[DebitNoteHeader.Names.Number]);
            res.Date = DbConverter.ToDateTime(row[DebitNoteHeader.Names.Date]);
            res.DueDate = DbConverter.ToDateTime(row[DebitNoteHeader.Names.DueDate]);
            res.PeriodInvoicedFrom = DbConverter.ToDateTime(row[DebitNoteHeader.Names.PeriodInvoicedFrom]);
            res.PeriodInvoicedTo = DbConverter.ToDateTime(row[DebitNoteHeader.Names.PeriodInvoicedTo]);
            res.CustomerCommunication = DbConverter.ToString(row[DebitNoteHeader.Names.CustomerCommunication]);
            res.CustomerCurrency = DbConverter.ToString(row[DebitNoteHeader.Names.CustomerCurrency]);
            // The two TotalToPay values and CurrencyRate are nullable decimals, while the
            // corrections and paid totals use the non-nullable converter. Keep each property type
            // matched to the converter chosen here.
            res.CustomerTotalToPay = DbConverter.ToDecimalNullable(row[DebitNoteHeader.Names.CustomerTotalToPay]);
            res.CustomerTotalCorrections = DbConverter.ToDecimal(row[DebitNoteHeader.Names.CustomerTotalCorrections]);
            res.CustomerTotalPaid = DbConverter.ToDecimal(row[DebitNoteHeader.Names.CustomerTotalPaid]);
            res.CustomerIsBalanced = DbConverter.ToBool(row[DebitNoteHeader.Names.CustomerIsBalanced]);
            res.DealerCommunication = DbConverter.ToString(row[DebitNoteHeader.Names.DealerCommunication]);
            res.DealerCurrency = DbConverter.ToString(row[DebitNoteHeader.Names.DealerCurrency]);
            res.DealerTotalToPay = DbConverter.ToDecimalNullable(row[DebitNoteHeader.Names.DealerTotalToPay]);
            res.DealerTotalCorrections = DbConverter.ToDecimal(row[DebitNoteHeader.Names.DealerTotalCorrections]);
            res.DealerTotalPaid = DbConverter.ToDecimal(row[DebitNoteHeader.Names.DealerTotalPaid]);
            res.DealerIsBalanced = DbConverter.ToBool(row[DebitNoteHeader.Names.DealerIsBalanced]);
            res.IsObdalinPaid = DbConverter.ToBool(row[DebitNoteHeader.Names.IsObdalinPaid]);
            res.IsDealerPaid = DbConverter.ToBool(row[DebitNoteHeader.Names.IsDealerPaid]);
            res.IsPrinted = DbConverter.ToBool(row[DebitNoteHeader.Names.IsPrinted]);
            res.IsSent = DbConverter.ToBool(row[DebitNoteHeader.Names.IsSent]);
            // The two export dates are read as nullable DateTime, unlike Date, DueDate and the two
            // period bounds, which use the non-nullable converter.
            res.DateExportDealer = DbConverter.ToDateTimeNullable(row[DebitNoteHeader.Names.DateExportDealer]);
            res.DateExportGlobal = DbConverter.ToDateTimeNullable(row[DebitNoteHeader.Names.DateExportGlobal]);
            res.CurrencyRate = DbConverter.ToDecimalNullable(row[DebitNoteHeader.Names.CurrencyRate]);
            res.EndBinding();
            return res;
        }
    }
}
