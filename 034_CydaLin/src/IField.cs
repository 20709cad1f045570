/*
 * COM contract for the fields of one document: typed parts such as number, issue date, payment,
 * totals, currency and deposit, plus two lists, parties and tax subtotals, that can grow.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("CEC262FD-CA20-4C9D-9676-9944CEA8354B")]
    public interface IField
    {
        Id documentnumber { get; set; }
        IssueDate issuedate { get; set; }
        PaymentMeans paymentmeans { get; set; } 
        LegalMonetaryTotal legalmonetarytotal { get; set; }
        PaymentTerms paymentterms { get; set; }
        TaxTotal taxtotal { get; set; }
        DocumentCurrencyCode documentcurrencycode { get; set; }
        Id documenttypecode { get; set; }
        Id documentvattype { get; set; }
        Deposit deposit { get; set; }
        Amount shipping { get; set; }
        
        /// <summary>
        /// COM clients reach the party list only through AddParty, CountParty and ItemParty, since
        /// the List property is hidden from COM; the tax subtotal trio works the same way.
        /// </summary>
        void AddParty(PartyField party);
        int CountParty();
        PartyField ItemParty(int index);

        void AddTaxTotal(TaxSubTotal taxsubtotal);
        int CountTaxTotal();
        TaxSubTotal ItemTaxTotal(int index);

        [System.Runtime.InteropServices.ComVisible(false)]
        List<PartyField> parties { get; set; }

        [System.Runtime.InteropServices.ComVisible(false)]
        List<TaxSubTotal> taxsubtotals { get; set; }
    }
}
