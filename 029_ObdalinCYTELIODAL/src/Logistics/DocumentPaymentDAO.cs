/*
 * Builds a DocumentPayment from one DataRow. The entity is tied to a DocumentHeader and holds a
 * pay mode, a currency, the currency amount, rate and amount, a comment, a payment date, a deposit
 * flag and a GL match reference. Unlike the other DAOs in this group, it reads no Folder_Id
 * column. A null row is passed to BaseDAO, and all assignments are bracketed by BeginBinding and
 * EndBinding.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM.Logistics;
using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.DAL.Logistics
{
	public class DocumentPaymentDAO : BaseDAO<DocumentPayment>
	{
		protected override DocumentPayment GetObject(DataRow row, ResultState state)
		{
			if ( row == null ) 
				return base.GetObject(row, state);
			
			DocumentPayment oDocumentPayment = new DocumentPayment();
			oDocumentPayment.BeginBinding(state);

			oDocumentPayment.Id = DbConverter.ToGuid( row[DocumentPayment.Names.Id]);

			oDocumentPayment.Version = DbConverter.ToInt32( row[DocumentPayment.Names.Version]);

			oDocumentPayment.Modified = DbConverter.ToDateTimeNullable( row[DocumentPayment.Names.Modified]);

			oDocumentPayment.ModifiedBy = DbConverter.ToGuid( row[DocumentPayment.Names.ModifiedBy]);

			oDocumentPayment.Created = DbConverter.ToDateTimeNullable( row[DocumentPayment.Names.Created]);

			oDocumentPayment.CreatedBy = DbConverter.ToGuid( row[DocumentPayment.Names.CreatedBy]);

			// DocumentHeader_Id links the payment to the header it belongs to.
			oDocumentPayment.DocumentHeader_Id = DbConverter.ToGuid( row[DocumentPayment.Names.DocumentHeader_Id]);

			oDocumentPayment.PayMode_Id = DbConverter.ToGuid( row[DocumentPayment.Names.PayMode_Id]);

			oDocumentPayment.Currency_Id = DbConverter.ToGuid( row[DocumentPayment.Names.Currency_Id]);

			// CurrencyAmount, CurrencyRate and Amount are each read from their own column with the
			// non-nullable ToDecimal. This method does not derive Amount from the other two, so
			// the stored values are taken as they are.
			oDocumentPayment.CurrencyAmount = DbConverter.ToDecimal( row[DocumentPayment.Names.CurrencyAmount]);

			oDocumentPayment.CurrencyRate = DbConverter.ToDecimal( row[DocumentPayment.Names.CurrencyRate]);

			oDocumentPayment.Amount = DbConverter.ToDecimal( row[DocumentPayment.Names.Amount]);

			oDocumentPayment.Comment = DbConverter.ToString( row[DocumentPayment.Names.Comment]);

			// PaymentDate uses the non-nullable ToDateTime, unlike Modified and Created above.
			oDocumentPayment.PaymentDate = DbConverter.ToDateTime( row[DocumentPayment.Names.PaymentDate]);

			oDocumentPayment.IsDeposit = DbConverter.ToBool( row[DocumentPayment.Names.IsDeposit]);

			oDocumentPayment.GLMatch_Id = DbConverter.ToGuid( row[DocumentPayment.Names.GLMatch_Id]);

			oDocumentPayment.EndBinding();
			return oDocumentPayment;
		}
	}
}
