/*
 * Extends BaseCustomer with a TotalBalanceCurrent value. It adds a CloneObject that copies the
 * inherited customer fields, Id included, into a new CustomerBal. TotalBalanceCurrent is a plain
 * auto-property, so unlike the setters in the other entity classes it does not go through
 * SetProperty.
 */
using System;
using Obdalin.CYTELIO.OM.Accounting;
using Obdalin.CYTELIO.OM.Logistics;


namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// CustomerBal contains Customer balance data. 
    /// </summary>
    public class CustomerBal : BaseCustomer
    {
        /// <summary>
        /// Current Total Balance
        /// </summary>
        public virtual TotalBalance TotalBalanceCurrent { get; set; }

        /// <summary>
        /// Copy Constructor
        ///
        /// Copy the instance including this.Id
        ///
        /// </summary>
        /// <returns>A copy of object if copy constructor has been implemented, else returns null</returns>
        /// <developer>auto-generated</developer>
        public CustomerBal CloneObject()
        {
            // The object initializer assigns each inherited property through its setter, in the
            // order listed. Reference-typed values are assigned, not duplicated.
            // TotalBalanceCurrent is not copied, so the clone's balance stays at its default until
            // someone sets it. A field added to BaseCustomer has to be added to this list, or
            // clones will silently leave it at its default.
            return new CustomerBal
            {
                Id = this.Id,
                Version = this.Version,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                Folder_Id = this.Folder_Id,
                Third_Id = this.Third_Id,
                Vat_Id = this.Vat_Id,
                CustomerCategory_Id = this.CustomerCategory_Id,
                GLTemplate_Id = this.GLTemplate_Id,
                GLAccount_Id = this.GLAccount_Id,
                GLAccount2_Id = this.GLAccount2_Id,
                PayCode_Id = this.PayCode_Id,
                DiscountCategory_Id = this.DiscountCategory_Id,
                Tariff_Id = this.Tariff_Id,
                PayMode_Id = this.PayMode_Id,
                PayTerm_Id = this.PayTerm_Id,
                DeliveryTerm_Id = this.DeliveryTerm_Id,
                Agent_Id = this.Agent_Id,
                ThirdAccountGroup_Id = this.ThirdAccountGroup_Id,
                Code = this.Code,
                VatApplicable = this.VatApplicable,
                LastReminderLevel = this.LastReminderLevel,
                LastReminderDate = this.LastReminderDate,
                DiscountRate = this.DiscountRate,
                GlobalDiscountRate = this.GlobalDiscountRate,
                IsPartialDelivery = this.IsPartialDelivery,
                IsPartialDeliveryClosed = this.IsPartialDeliveryClosed,
                IsGroupOrderAllowed = this.IsGroupOrderAllowed,
                IsGroupOrderDifferentAgent = this.IsGroupOrderDifferentAgent,
                IsGroupOrderDifferentReference = this.IsGroupOrderDifferentReference,
                IsGroupDeliveryAllowed = this.IsGroupDeliveryAllowed,
                IsGroupDeliveryDifferentAgent = this.IsGroupDeliveryDifferentAgent,
                IsGroupDeliveryDifferentAddress = this.IsGroupDeliveryDifferentAddress,
                IsGroupDeliveryDifferentReference = this.IsGroupDeliveryDifferentReference,
                IsReminderBlocked = this.IsReminderBlocked,
                IsLocked = this.IsLocked,
                IsHidden = this.IsHidden,
                MemoType = this.MemoType,
                Memo = this.Memo,
                ConditionalDiscountRate = this.ConditionalDiscountRate,
                ConditionalDiscountDays = this.ConditionalDiscountDays,
                CommodityCode = this.CommodityCode,
                ElectronicInvoiceFormat = this.ElectronicInvoiceFormat,
                IncludePDF = this.IncludePDF,
                CreditLimit = this.CreditLimit
            };
        }
    }
}
