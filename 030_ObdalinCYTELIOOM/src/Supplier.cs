/*
 * Supplier adds to BaseSupplier a mapping to its owning Third and a copy method. GetMappings
 * declares one reference to Third keyed by the Third_Id column with Cascade.OnlyReferences, the
 * other side of Third's Suppliers list, which Third maps with Cascade.Delete. CloneObject copies
 * the identifiers, flags, rates and audit values into a new Supplier.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Xml.Serialization;

namespace Obdalin.CYTELIO.OM
{
	public class Supplier : BaseSupplier, IHasEvent
	{
		internal override IList<MapItem> GetMappings()
		{
			List<MapItem> mappings = new List<MapItem>();
			mappings.Add(new MapItem("Third", typeof(Third), Names.Third_Id, Cascade.OnlyReferences));
			return mappings;
		}

		#region Public
		/// <summary>
		/// Assigns only ids and scalar values; no bound object such as Third is set on the copy,
		/// and Id is copied too, so the clone carries the source's identity.
		/// </summary>
		public Supplier CloneObject()
		{
			return new Supplier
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
				SupplierCategory_Id = this.SupplierCategory_Id,
				GLTemplate_Id = this.GLTemplate_Id,
				GLAccount_Id = this.GLAccount_Id,
				GLAccount2_Id = this.GLAccount2_Id,
				PayCode_Id = this.PayCode_Id,
				DeliveryTerm_Id = this.DeliveryTerm_Id,
				PayTerm_Id = this.PayTerm_Id,
				PayMode_Id = this.PayMode_Id,
				ThirdAccountGroup_Id = this.ThirdAccountGroup_Id,
				Code = this.Code,
				VatApplicable = this.VatApplicable,
				DiscountRate = this.DiscountRate,
				IsLocked = this.IsLocked,
				IsPaymentBlocked = this.IsPaymentBlocked,
				IsInvoiceApproval = this.IsInvoiceApproval,
				IsHidden = this.IsHidden,
				IsTemplate = this.IsTemplate,
				MemoType = this.MemoType,
				Memo = this.Memo,
				ConditionalDiscountRate = this.ConditionalDiscountRate,
				ConditionalDiscountDays = this.ConditionalDiscountDays,
				CommodityCode = this.CommodityCode,
				Agent_Id = this.Agent_Id,
				IsWorkplace = this.IsWorkplace,
				WorkplaceWarehouse_Id = this.WorkplaceWarehouse_Id,
				GlobalDiscountRate = this.GlobalDiscountRate,
				CreditLimit = this.CreditLimit,
			};
		}
		#endregion
	}
}
