/*
 * Builds a JournalLog from one DataRow for BaseDAO<JournalLog>; this is the widest mapping among
 * these DAOs. GetObject hands a null row to the base implementation. Otherwise it creates a new
 * object and opens binding with the caller's ResultState. It then copies the audit fields, the
 * Guid ids, a long run of boolean flags and the subscription and deposit settings, each by its
 * JournalLog.Names constant, and closes binding before returning. Every column read must exist in
 * the row's table, since DataRow's name indexer throws for an unknown column.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.DAL;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Logistics;

namespace Obdalin.CYTELIO.DAL.Logistics
{
    public class JournalLogDAO : BaseDAO<JournalLog>
    {
        protected override JournalLog GetObject(DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(row, state);

            JournalLog obj = new JournalLog();
            obj.BeginBinding(state);
            
            obj.Id = DbConverter.ToGuid(row[JournalLog.Names.Id]);
            obj.Version = DbConverter.ToInt32(row[JournalLog.Names.Version]);
            obj.Modified = DbConverter.ToDateTimeNullable(row[JournalLog.Names.Modified]);
            obj.ModifiedBy = DbConverter.ToGuid(row[JournalLog.Names.ModifiedBy]);
            obj.Created = DbConverter.ToDateTimeNullable(row[JournalLog.Names.Created]);
            obj.CreatedBy = DbConverter.ToGuid(row[JournalLog.Names.CreatedBy]);
            obj.Folder_Id = DbConverter.ToGuid(row[JournalLog.Names.Folder_Id]);
            obj.JournalLogType_Id = DbConverter.ToGuid(row[JournalLog.Names.JournalLogType_Id]);
            obj.Warehouse_Id = DbConverter.ToGuid(row[JournalLog.Names.Warehouse_Id]);
            // Warehouse_Id and Warehouse2_Id come from two separate columns, and the mapping
            // treats them independently.
            obj.Warehouse2_Id = DbConverter.ToGuid(row[JournalLog.Names.Warehouse2_Id]);
            obj.Code = DbConverter.ToString(row[JournalLog.Names.Code]);
            obj.Name = DbConverter.ToString(row[JournalLog.Names.Name]);
            // The flags from here on are each read with DbConverter.ToBool from their own column.
            // Adding a flag means adding a name on JournalLog.Names and an assignment inside the
            // binding bracket.
            obj.IsDayOfDay = DbConverter.ToBool(row[JournalLog.Names.IsDayOfDay]);
            obj.IsFillQuantity = DbConverter.ToBool(row[JournalLog.Names.IsFillQuantity]);
            obj.IsInSleep = DbConverter.ToBool(row[JournalLog.Names.IsInSleep]);
            obj.IsVatIncluded = DbConverter.ToBool(row[JournalLog.Names.IsVatIncluded]);
            obj.IsChoiceLayouts = DbConverter.ToBool(row[JournalLog.Names.IsChoiceLayouts]);
            obj.IsLocked = DbConverter.ToBool(row[JournalLog.Names.IsLocked]);
            obj.IsNotBooked = DbConverter.ToBool(row[JournalLog.Names.IsNotBooked]);
            obj.IsNumberAlterable = DbConverter.ToBool(row[JournalLog.Names.IsNumberAlterable]);
            obj.IsTaxes = DbConverter.ToBool(row[JournalLog.Names.IsTaxes]);
            obj.IsSplittingCost = DbConverter.ToBool(row[JournalLog.Names.IsSplittingCost]);
            obj.IsAlternativeLanguage = DbConverter.ToBool(row[JournalLog.Names.IsAlternativeLanguage]);
            // The three Subscription flags are read next to the four nullable integer settings
            // below; no rule here links a flag to whether those settings hold a value.
            obj.Subscription = DbConverter.ToBool(row[JournalLog.Names.Subscription]);
            obj.SubscriptionAutomaticGeneration = DbConverter.ToBool(row[JournalLog.Names.SubscriptionAutomaticGeneration]);
            obj.SubscriptionAutomaticSending = DbConverter.ToBool(row[JournalLog.Names.SubscriptionAutomaticSending]);
            // These subscription settings use ToInt32Nullable, so their properties must accept a
            // nullable int, unlike the boolean flags around them.
            obj.SubscriptionReevaluationUnitPrice = DbConverter.ToInt32Nullable(row[JournalLog.Names.SubscriptionReevaluationUnitPrice]);
            obj.SubscriptionInvoicedPeriod = DbConverter.ToInt32Nullable(row[JournalLog.Names.SubscriptionInvoicedPeriod]);
            obj.SubscriptionFrequencyCount = DbConverter.ToInt32Nullable(row[JournalLog.Names.SubscriptionFrequencyCount]);
            obj.SubscriptionFrequency = DbConverter.ToInt32Nullable(row[JournalLog.Names.SubscriptionFrequency]);
            obj.IsSaleCondition = DbConverter.ToBool(row[JournalLog.Names.IsSaleCondition]);
            obj.IsIntrastat = DbConverter.ToBool(row[JournalLog.Names.IsIntrastat]);
            obj.IsPrintComponentItem = DbConverter.ToBool(row[JournalLog.Names.IsPrintComponentItem]);
            obj.IsShowComponentItem = DbConverter.ToBool(row[JournalLog.Names.IsShowComponentItem]);
            obj.ExcludeXML = DbConverter.ToBool(row[JournalLog.Names.ExcludeXML]);
            obj.IsPayment = DbConverter.ToBool(row[JournalLog.Names.IsPayment]);
            // LinkedPaymentJournalLog_Id, WalkingCustomer_Id and TransformToJournalLog_Id are read
            // like any other Guid column; nothing here follows them to another row.
            obj.LinkedPaymentJournalLog_Id = DbConverter.ToGuid(row[JournalLog.Names.LinkedPaymentJournalLog_Id]);
            // MinDepositType is read as a nullable int and MinDeposit as a nullable decimal, each
            // on its own; nothing here requires both to be present together.
            obj.MinDepositType = DbConverter.ToInt32Nullable(row[JournalLog.Names.MinDepositType]);
            obj.MinDeposit = DbConverter.ToDecimalNullable(row[JournalLog.Names.MinDeposit]);
            obj.WalkingCustomer_Id = DbConverter.ToGuid(row[JournalLog.Names.WalkingCustomer_Id]);
            obj.IsPOS = DbConverter.ToBool(row[JournalLog.Names.IsPOS]);
            obj.TransformToJournalLog_Id = DbConverter.ToGuid(row[JournalLog.Names.TransformToJournalLog_Id]);
            obj.TransformToJournalLocked = DbConverter.ToBool(row[JournalLog.Names.TransformToJournalLocked]);

            // EndBinding comes only after the last assignment, so the returned object carries
            // every column copied above.
            obj.EndBinding();
            return obj;
        }
    }
}
