/*
 * Data carrier for an invoice view that Json.NET serializes, holding totals, dates, line lists and
 * linked customer, journal and payment objects.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obdalin.Serializer.ObdalinLight
{
    public class InvoiceViewModel : BaseViewModel
    {
        public string InvoiceNumber { get; set; }
        /// <summary>
        /// The override exists only to rename the inherited Id to "DocumentHeaderId" in JSON. The
        /// value is still stored by the base property, so code reading it through BaseViewModel
        /// sees the same Guid.
        /// </summary>
        [JsonProperty("DocumentHeaderId")]
        public override Guid Id
        {
            get { return base.Id; }
            set { base.Id = value; }
        }
        public int DayOverdue { get; set; }
        public decimal Amount { get; set; }
        public DateTime DateCreated { get; set; }
        public DateTime DateOverdue { get; set; }
        public int TotalQuantity { get; set; }
        public decimal Discount { get; set; }
        public decimal VatAmount { get; set; }
        public decimal AmountToPay { get; set; }
        public IList<InvoiceDetailViewModel> ListDetails { get; set; }
        /// <summary>
        /// Uses the same item type as ListDetails, and both lists stay null until assigned.
        /// </summary>
        public IList<InvoiceDetailViewModel> ListAddedItems { get; set; }
        public CustomerViewModel Customer { get; set; }
        public decimal SumOriginalAmount { get; set; }
        public decimal SumAmountWithDiscount { get; set; }
        public decimal DiscountValue { get; set; }
        public string[] ListAddedItemString { get; set; }
        public string VatCode { get; set; }
        public string Description { get; set; }
        public bool IsPaid { get; set; }
        public JournalLogViewModel JournalLog { get; set; }
        public PaymentSettingViewModel PaymentCode { get; set; }
    }
}
