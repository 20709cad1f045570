/*
 * One invoice line, holding the item both as a nested ItemViewModel and as flat ItemName and
 * ItemCode, with quantity, rates and amounts before and after discount and VAT.
 */
using System;

namespace Obdalin.Serializer.ObdalinLight
{
    public class InvoiceDetailViewModel
    {
        public ItemViewModel Item { get; set; }
        public Guid WbId { get; set; }
        public string DetailNumber { get; set; }
        public Guid WbDocumentRowId { get; set; }
        public decimal Amount { get; set; }
        /// <summary>
        /// Quantity is an int, so a line holds whole units only, while prices and amounts are
        /// decimals.
        /// </summary>
        public int Quantity { get; set; }
        public string ItemName { get; set; }
        public string ItemCode { get; set; }
        public decimal TaxRate { get; set; }
        public decimal DiscountRate { get; set; }
        public decimal UnitPrice { get; set; }
        public string VatCode { get; set; }
        public decimal VatRate { get; set; }
        public decimal UnitPriceAfterDiscount { get; set; }
        public decimal OriginalAmount { get; set; }
        public decimal AmountAfterDiscount { get; set; }
        public decimal VatAmount { get; set; }
    }
}
