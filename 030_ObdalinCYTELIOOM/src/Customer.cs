/*
 * Adds to the fields of BaseCustomer the child mappings and the value copy a customer needs.
 * GetMappings names the related Third, four balance sets from Accounting and the price discounts
 * from Logistics, each with its key column and cascade flags. CloneObject copies the scalar and id
 * properties inherited from BaseCustomer into a new Customer.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM
{
    public class Customer : BaseCustomer, IHasEvent
    {
        internal override IList<MapItem> GetMappings()
        {
            // Third is keyed by BaseCustomer.Names.Third_Id, a column on the customer itself, with
            // insert and delete cascading and both booleans false. The four balance sets match
            // their Parent_Id to this customer and cascade only delete. PriceDiscounts matches
            // Customer_Id and cascades insert, update and delete.
            List<MapItem> mappings = new List<MapItem>();
            mappings.Add(new MapItem("Third", typeof(Third), BaseCustomer.Names.Third_Id, Cascade.Insert | Cascade.Delete, false, false));
            mappings.Add(new MapItem("TotalBalancesCurrency", typeof(Accounting.CustomerBalance_TotCurrency), Accounting.CustomerBalance_TotCurrency.Names.Parent_Id, Cascade.Delete, true, true));
            mappings.Add(new MapItem("TotalBalances", typeof(Accounting.CustomerBalance_Tot), Accounting.CustomerBalance_Tot.Names.Parent_Id, Cascade.Delete, true, true));
            mappings.Add(new MapItem("BalancesCurrency", typeof(Accounting.CustomerBalanceCurrency), Accounting.CustomerBalanceCurrency.Names.Parent_Id, Cascade.Delete, true, true));
            mappings.Add(new MapItem("Balances", typeof(Accounting.CustomerBalance), Accounting.CustomerBalance.Names.Parent_Id, Cascade.Delete, true, true));
            mappings.Add(new MapItem("PriceDiscounts", typeof(Logistics.CustomerPriceDiscount), Logistics.CustomerPriceDiscount.Names.Customer_Id, Cascade.Insert | Cascade.Update | Cascade.Delete, true, true));
            return mappings;
        }

        public Customer CloneObject()
        {
            // Copies ids, codes, flags, rates and memo values one by one, but none of the mapped
            // children. A property added to BaseCustomer is not cloned until it is listed here.
            return new Customer()
            {
                Id = Id,
                Version = Version,
                Modified = Modified,
                ModifiedBy = ModifiedBy,
                Created = Created,
                CreatedBy = CreatedBy,
                Folder_Id = Folder_Id,
                Third_Id = Third_Id,
                Vat_Id = Vat_Id,
                CustomerCategory_Id = CustomerCategory_Id,
                GLTemplate_Id = GLTemplate_Id,
                GLAccount_Id = GLAccount_Id,
                GLAccount2_Id = GLAccount2_Id,
                PayCode_Id = PayCode_Id,
                DiscountCategory_Id = DiscountCategory_Id,
                Tariff_Id = Tariff_Id,
                PayMode_Id = PayMode_Id,
                PayTerm_Id = PayTerm_Id,
                DeliveryTerm_Id = DeliveryTerm_Id,
                Agent_Id = Agent_Id,
                ThirdAccountGroup_Id = ThirdAccountGroup_Id,
                Code = Code,
                VatApplicable = this.VatApplicable,
                LastReminderLevel = LastReminderLevel,
                LastReminderDate = LastReminderDate,
                DiscountRate = DiscountRate,
                GlobalDiscountRate = GlobalDiscountRate,
                IsPartialDelivery = IsPartialDelivery,
                IsPartialDeliveryClosed = IsPartialDeliveryClosed,
                IsGroupOrderAllowed = IsGroupOrderAllowed,
                IsGroupOrderDifferentAgent = IsGroupOrderDifferentAgent,
                IsGroupOrderDifferentReference = IsGroupOrderDifferentReference,
                IsGroupDeliveryAllowed = IsGroupDeliveryAllowed,
                IsGroupDeliveryDifferentAgent = IsGroupDeliveryDifferentAgent,
                IsGroupDeliveryDifferentAddress = IsGroupDeliveryDifferentAddress,
                IsGroupDeliveryDifferentReference = IsGroupDeliveryDifferentReference,
                IsReminderBlocked = IsReminderBlocked,
                IsLocked = IsLocked,
                IsHidden = IsHidden,
                MemoType = this.MemoType,
                Memo = Memo,
                ConditionalDiscountRate = ConditionalDiscountRate,
                ConditionalDiscountDays = ConditionalDiscountDays,
                CommodityCode = CommodityCode,
                ElectronicInvoiceFormat = ElectronicInvoiceFormat,
                IncludePDF = IncludePDF,
                CreditLimit = CreditLimit
            };
        }
    }
}
