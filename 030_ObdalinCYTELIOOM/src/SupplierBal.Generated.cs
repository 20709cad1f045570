/*
 * Defines a supplier view extended with a current total balance. It keeps all BaseSupplier
 * properties, adds TotalBalanceCurrent, and extends Names with a BookYear_Id name.
 */
using Obdalin.CYTELIO.OM.Accounting;
using System;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Declares no constructors, so new SupplierBal() runs only the base parameterless constructor.
    /// </summary>
    public class SupplierBal : BaseSupplier
    {

        /// <summary>
        /// Names of the properties, with the book year of the joined total balance.
        /// </summary>
        public new class Names : BaseSupplier.Names
        {
            /// <summary>
            /// Adds a name only: no property of SupplierBal stores a BookYear_Id value.
            /// </summary>
            public static string BookYear_Id { get { return "BookYear_Id"; } }
        }

        #region Sub Objects

        /// <summary>
        /// A plain auto-property that does not go through SetProperty or Bind, so assigning it only
        /// stores the reference.
        /// </summary>
        public virtual TotalBalance TotalBalanceCurrent { get; set; }

        #endregion

        /// <summary>
        /// Returns a copy of the entity
        /// </summary>
        public SupplierBal CloneObject()
        {
            // Copies the supplier columns, Id included. TotalBalanceCurrent is not assigned, so
            // the clone's balance stays null until it is set.
            return new SupplierBal()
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
                SupplierCategory_Id = SupplierCategory_Id,
                GLTemplate_Id = GLTemplate_Id,
                GLAccount_Id = GLAccount_Id,
                GLAccount2_Id = GLAccount2_Id,
                PayCode_Id = PayCode_Id,
                DeliveryTerm_Id = DeliveryTerm_Id,
                PayTerm_Id = PayTerm_Id,
                PayMode_Id = PayMode_Id,
                ThirdAccountGroup_Id = ThirdAccountGroup_Id,
                Code = Code,
                VatApplicable = this.VatApplicable,
                DiscountRate = DiscountRate,
                IsLocked = IsLocked,
                IsPaymentBlocked = IsPaymentBlocked,
                IsInvoiceApproval = IsInvoiceApproval,
                IsHidden = IsHidden,
                IsTemplate = IsTemplate,
                MemoType = this.MemoType,
                Memo = Memo,
                ConditionalDiscountRate = ConditionalDiscountRate,
                ConditionalDiscountDays = ConditionalDiscountDays,
                CommodityCode = CommodityCode,
                Agent_Id = Agent_Id,
                IsWorkplace = IsWorkplace,
                WorkplaceWarehouse_Id = WorkplaceWarehouse_Id,
                GlobalDiscountRate = GlobalDiscountRate,
                CreditLimit = CreditLimit
            };
        }

    }
}
