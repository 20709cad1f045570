/*
 * Turns one DataRow into a DocumentHeader, the widest entity in this group. It reads references to
 * parties, terms, journal, currency, status, period, GL transaction headers and warehouses. It
 * then reads numbering, dates, flags, comments, totals, discount, subscription, Intrastat,
 * operation and reminder columns. Every value is fetched by its DocumentHeader.Names constant and
 * converted by the DbConverter method that fits the property's type. Three enum-typed columns go
 * through Convert.ToString before ToEnum. A null row goes to BaseDAO, and every assignment lies
 * between BeginBinding and EndBinding.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM.Logistics;
using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.DAL.Logistics
{
	public class DocumentHeaderDAO : BaseDAO<DocumentHeader>
	{
		protected override DocumentHeader GetObject(DataRow row, ResultState state)
		{
			// With no row to read, the base class's GetObject decides the result.
			if ( row == null ) 
				return base.GetObject(row, state);
			
			DocumentHeader oDocumentHeader = new DocumentHeader();
			// Binding starts with the caller's ResultState before the first property is assigned.
			// Any column added to this entity should be set after this call and before EndBinding.
			oDocumentHeader.BeginBinding(state);

			oDocumentHeader.Id = DbConverter.ToGuid( row[DocumentHeader.Names.Id]);

			oDocumentHeader.Version = DbConverter.ToInt32( row[DocumentHeader.Names.Version]);

			oDocumentHeader.Modified = DbConverter.ToDateTimeNullable( row[DocumentHeader.Names.Modified]);

			oDocumentHeader.ModifiedBy = DbConverter.ToGuid( row[DocumentHeader.Names.ModifiedBy]);

			oDocumentHeader.Created = DbConverter.ToDateTimeNullable( row[DocumentHeader.Names.Created]);

			oDocumentHeader.CreatedBy = DbConverter.ToGuid( row[DocumentHeader.Names.CreatedBy]);

			oDocumentHeader.Folder_Id = DbConverter.ToGuid( row[DocumentHeader.Names.Folder_Id]);

			// The block of references from JournalLog_Id to Warehouse2_Id is all read with ToGuid.
			// Because DataRow's indexer throws for an unknown name, every one of these columns
			// must be present in the result set.
			oDocumentHeader.JournalLog_Id = DbConverter.ToGuid( row[DocumentHeader.Names.JournalLog_Id]);

			oDocumentHeader.Journal_Id = DbConverter.ToGuid( row[DocumentHeader.Names.Journal_Id]);

			oDocumentHeader.PayTerm_Id = DbConverter.ToGuid( row[DocumentHeader.Names.PayTerm_Id]);

			oDocumentHeader.PayMode_Id = DbConverter.ToGuid( row[DocumentHeader.Names.PayMode_Id]);

			oDocumentHeader.DeliveryTerm_Id = DbConverter.ToGuid( row[DocumentHeader.Names.DeliveryTerm_Id]);

			oDocumentHeader.DeliveryThird_Id = DbConverter.ToGuid( row[DocumentHeader.Names.DeliveryThird_Id]);

			oDocumentHeader.Supplier_Id = DbConverter.ToGuid( row[DocumentHeader.Names.Supplier_Id]);

			oDocumentHeader.Prospect_Id = DbConverter.ToGuid( row[DocumentHeader.Names.Prospect_Id]);

			oDocumentHeader.Customer_Id = DbConverter.ToGuid( row[DocumentHeader.Names.Customer_Id]);

			oDocumentHeader.Contact_Id = DbConverter.ToGuid( row[DocumentHeader.Names.Contact_Id]);

			oDocumentHeader.RelatedThird_Id = DbConverter.ToGuid( row[DocumentHeader.Names.RelatedThird_Id]);

			oDocumentHeader.DocumentAddressing_Id = DbConverter.ToGuid( row[DocumentHeader.Names.DocumentAddressing_Id]);

			oDocumentHeader.Currency_Id = DbConverter.ToGuid( row[DocumentHeader.Names.Currency_Id]);

			oDocumentHeader.DocumentStatus_Id = DbConverter.ToGuid( row[DocumentHeader.Names.DocumentStatus_Id]);

			oDocumentHeader.BookPeriod_Id = DbConverter.ToGuid( row[DocumentHeader.Names.BookPeriod_Id]);

			oDocumentHeader.PayCode_Id = DbConverter.ToGuid( row[DocumentHeader.Names.PayCode_Id]);

			oDocumentHeader.Agent_Id = DbConverter.ToGuid( row[DocumentHeader.Names.Agent_Id]);

			oDocumentHeader.CostSupplier_Id = DbConverter.ToGuid( row[DocumentHeader.Names.CostSupplier_Id]);

			// GLTransactionHeader_Id and GLTransactionHeader2_Id are read here. GLTransHeader3_Id
			// is read near the end, under its own Names constant as spelled. Its place in the list
			// does not matter, because every column is fetched by name.
			oDocumentHeader.GLTransactionHeader_Id = DbConverter.ToGuid( row[DocumentHeader.Names.GLTransactionHeader_Id]);

			oDocumentHeader.GLTransactionHeader2_Id = DbConverter.ToGuid( row[DocumentHeader.Names.GLTransactionHeader2_Id]);

			oDocumentHeader.Warehouse_Id = DbConverter.ToGuid( row[DocumentHeader.Names.Warehouse_Id]);

			oDocumentHeader.Warehouse2_Id = DbConverter.ToGuid( row[DocumentHeader.Names.Warehouse2_Id]);

			// CurrencyRate is a nullable decimal here, while DocumentPayment reads its
			// CurrencyRate with the non-nullable ToDecimal. CurrencyRate2, further down, uses the
			// same nullable form as this one.
			oDocumentHeader.CurrencyRate = DbConverter.ToDecimalNullable( row[DocumentHeader.Names.CurrencyRate]);

			// Number is read as Int64 and Revision as Int32, so the two properties have different
			// types. For example, a stored number of 3000000000 fits Number but would not fit an
			// Int32 property.
			oDocumentHeader.Number = DbConverter.ToInt64( row[DocumentHeader.Names.Number]);

			oDocumentHeader.Revision = DbConverter.ToInt32( row[DocumentHeader.Names.Revision]);

			// Date is the only date on the header read with the non-nullable ToDateTime. DueDate,
			// the delivery dates, the discount due date, the subscription dates, OperationDate and
			// LastReminderDate all use ToDateTimeNullable.
			oDocumentHeader.Date = DbConverter.ToDateTime( row[DocumentHeader.Names.Date]);

			oDocumentHeader.DueDate = DbConverter.ToDateTimeNullable( row[DocumentHeader.Names.DueDate]);

			oDocumentHeader.DeliveryDateFrom = DbConverter.ToDateTimeNullable( row[DocumentHeader.Names.DeliveryDateFrom]);

			oDocumentHeader.DeliveryDateTo = DbConverter.ToDateTimeNullable( row[DocumentHeader.Names.DeliveryDateTo]);

			oDocumentHeader.IsVatIncluded = DbConverter.ToBool( row[DocumentHeader.Names.IsVatIncluded]);

			oDocumentHeader.IsNextPartial = DbConverter.ToBool( row[DocumentHeader.Names.IsNextPartial]);

			oDocumentHeader.IsNextTotal = DbConverter.ToBool( row[DocumentHeader.Names.IsNextTotal]);

			oDocumentHeader.IsInitial = DbConverter.ToBool( row[DocumentHeader.Names.IsInitial]);

			oDocumentHeader.IsClosed = DbConverter.ToBool( row[DocumentHeader.Names.IsClosed]);

			// InternalComment, ThirdReference, ThirdPartyComment and, later, ThirdReference2,
			// Reference and CommentExternal all go through DbConverter.ToString.
			oDocumentHeader.InternalComment = DbConverter.ToString( row[DocumentHeader.Names.InternalComment]);

			oDocumentHeader.ThirdReference = DbConverter.ToString( row[DocumentHeader.Names.ThirdReference]);

			oDocumentHeader.ThirdPartyComment = DbConverter.ToString( row[DocumentHeader.Names.ThirdPartyComment]);

			// TotalBase, TotalVat, TotalToPay and Cost are nullable decimals. GlobalDiscountRate
			// and TotalQuantity, just below, use the non-nullable ToDecimal instead. Each is
			// copied as stored, and no total is recomputed from another here.
			oDocumentHeader.TotalBase = DbConverter.ToDecimalNullable( row[DocumentHeader.Names.TotalBase]);

			oDocumentHeader.TotalVat = DbConverter.ToDecimalNullable( row[DocumentHeader.Names.TotalVat]);

			oDocumentHeader.TotalToPay = DbConverter.ToDecimalNullable( row[DocumentHeader.Names.TotalToPay]);

			oDocumentHeader.Cost = DbConverter.ToDecimalNullable( row[DocumentHeader.Names.Cost]);

			// As with the link type in DocumentDetailLinkDAO, the column is converted to text with
			// Convert.ToString before ToEnum<CostSplittingMethod> maps it.
			oDocumentHeader.CostSplittingMethod = DbConverter.ToEnum<CostSplittingMethod>( Convert.ToString(row[DocumentHeader.Names.CostSplittingMethod]));

			oDocumentHeader.GlobalDiscountRate = DbConverter.ToDecimal( row[DocumentHeader.Names.GlobalDiscountRate]);

			oDocumentHeader.TotalQuantity = DbConverter.ToDecimal( row[DocumentHeader.Names.TotalQuantity]);

			oDocumentHeader.IsOutput = DbConverter.ToBool( row[DocumentHeader.Names.IsOutput]);

			oDocumentHeader.IsSentByEDI = DbConverter.ToBool( row[DocumentHeader.Names.IsSentByEDI]);

			oDocumentHeader.IsSentByEmail = DbConverter.ToBool( row[DocumentHeader.Names.IsSentByEmail]);

			oDocumentHeader.IsSigned = DbConverter.ToBool( row[DocumentHeader.Names.IsSigned]);

			oDocumentHeader.IsPdfArchived = DbConverter.ToBool( row[DocumentHeader.Names.IsPdfArchived]);

			oDocumentHeader.IsGenerated = DbConverter.ToBool( row[DocumentHeader.Names.IsGenerated]);

			// IsMatched is read with ToEnum<IsMatched>, not ToBool like the Is* flags around it,
			// so it holds an enum value rather than a boolean.
			oDocumentHeader.IsMatched = DbConverter.ToEnum<IsMatched>( Convert.ToString(row[DocumentHeader.Names.IsMatched]));

			// ComputingMethod is kept as a plain Int16 number, not an enum, while OperationType
			// further down is an Int32.
			oDocumentHeader.ComputingMethod = DbConverter.ToInt16( row[DocumentHeader.Names.ComputingMethod]);

			oDocumentHeader.IsIgnoredEDI = DbConverter.ToBool( row[DocumentHeader.Names.IsIgnoredEDI]);

			oDocumentHeader.ThirdReference2 = DbConverter.ToString( row[DocumentHeader.Names.ThirdReference2]);

			oDocumentHeader.CurrencyRate2 = DbConverter.ToDecimalNullable( row[DocumentHeader.Names.CurrencyRate2]);

			oDocumentHeader.Reference = DbConverter.ToString( row[DocumentHeader.Names.Reference]);

			// The conditional discount columns are all optional, with nullable decimals for the
			// rate and the three amounts and a nullable date for the due date.
			oDocumentHeader.ConditionalDiscountRate = DbConverter.ToDecimalNullable( row[DocumentHeader.Names.ConditionalDiscountRate]);

			oDocumentHeader.ConditionalDiscountAmount = DbConverter.ToDecimalNullable( row[DocumentHeader.Names.ConditionalDiscountAmount]);

			oDocumentHeader.ConditionalDiscountAmount2 = DbConverter.ToDecimalNullable( row[DocumentHeader.Names.ConditionalDiscountAmount2]);

			oDocumentHeader.ConditionalDiscountDueDate = DbConverter.ToDateTimeNullable( row[DocumentHeader.Names.ConditionalDiscountDueDate]);

			oDocumentHeader.ConditionalDiscountCurrencyAmount = DbConverter.ToDecimalNullable( row[DocumentHeader.Names.ConditionalDiscountCurrencyAmount]);

			oDocumentHeader.SubscriptionDateNext = DbConverter.ToDateTimeNullable( row[DocumentHeader.Names.SubscriptionDateNext]);

			oDocumentHeader.SubscriptionDateEnd = DbConverter.ToDateTimeNullable( row[DocumentHeader.Names.SubscriptionDateEnd]);

			oDocumentHeader.SubscriptionIndexInitial = DbConverter.ToDecimalNullable( row[DocumentHeader.Names.SubscriptionIndexInitial]);

			// PaymentDiscountDays is read as a nullable decimal, not an integer count.
			oDocumentHeader.PaymentDiscountDays = DbConverter.ToDecimalNullable( row[DocumentHeader.Names.PaymentDiscountDays]);

			oDocumentHeader.TotalGrossWeightKg = DbConverter.ToDecimalNullable( row[DocumentHeader.Names.TotalGrossWeightKg]);

			// The three Intrastat columns are each read as a nullable Int16.
			oDocumentHeader.IntrastatTransaction = DbConverter.ToInt16Nullable( row[DocumentHeader.Names.IntrastatTransaction]);

			oDocumentHeader.IntrastatRegion = DbConverter.ToInt16Nullable( row[DocumentHeader.Names.IntrastatRegion]);

			oDocumentHeader.IntrastatTransport = DbConverter.ToInt16Nullable( row[DocumentHeader.Names.IntrastatTransport]);

			oDocumentHeader.CommentExternal = DbConverter.ToString( row[DocumentHeader.Names.CommentExternal]);

			oDocumentHeader.TotalPaid = DbConverter.ToDecimalNullable( row[DocumentHeader.Names.TotalPaid]);

			oDocumentHeader.OperationType = DbConverter.ToInt32( row[DocumentHeader.Names.OperationType]);

			oDocumentHeader.OperationDate = DbConverter.ToDateTimeNullable( row[DocumentHeader.Names.OperationDate]);

			oDocumentHeader.GLTransHeader3_Id = DbConverter.ToGuid( row[DocumentHeader.Names.GLTransHeader3_Id]);

			oDocumentHeader.LastReminderDate = DbConverter.ToDateTimeNullable( row[DocumentHeader.Names.LastReminderDate]);

			// ReminderLevel, a nullable Int16, is the last column read before binding ends.
			oDocumentHeader.ReminderLevel = DbConverter.ToInt16Nullable( row[DocumentHeader.Names.ReminderLevel]);

			// Binding is closed only after every column has been assigned, and then the populated
			// header is returned.
			oDocumentHeader.EndBinding();
			return oDocumentHeader;
		}
	}
}
