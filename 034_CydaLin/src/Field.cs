using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace CydaLin
{
    /// <summary>Generic element for type Field</summary>
    [ComVisible(true)]
    [Guid("ACDAEF8D-1C33-46B5-B4FD-A1918F105356")]
    public class Field : IField
    {
        /// <summary>empty lis of parties</summary>
        private List<PartyField> _parties = new List<PartyField>();
        /// <summary>get and set parties</summary>           
        public List<PartyField> parties
        {
            // Setting null makes AddParty throw, while CountParty and ItemParty still handle it.
            get { return _parties; }
            set { _parties = value; }
        }

        /// <summary>empty DocumentNumber</summary>
        private Id _documentnumber = new Id();
        /// <summary>get and set DocumentNumber</summary>
        public Id documentnumber 
        {
            get { return _documentnumber; }
            set { _documentnumber = value; }
        }

        /// <summary>empty IssueDate</summary>
        private IssueDate _issuedate = new IssueDate();
        /// <summary>get and set IssueDate</summary>
        public IssueDate issuedate
        {
            get { return _issuedate; }
            set { _issuedate = value; }
        }

        /// <summary>empty PaymentMeans</summary>
        private PaymentMeans _paymentmeans = new PaymentMeans();
        /// <summary>get and set PaymentMeans</summary>
        public PaymentMeans paymentmeans 
        {
            get { return _paymentmeans; }
            set { _paymentmeans = value; }
        }

        /// <summary>empty LegalMonetaryTotal</summary>
        private LegalMonetaryTotal _legalmonetarytotal = new LegalMonetaryTotal();
        /// <summary>get and set LegalMonetaryTotal</summary>
        public LegalMonetaryTotal legalmonetarytotal
        {
            get { return _legalmonetarytotal; }
            set { _legalmonetarytotal = value; }
        }

        /// <summary>empty PaymentTerms</summary>
        private PaymentTerms _paymentterms = new PaymentTerms();
        /// <summary>get and set PaymentTerms</summary>
        public PaymentTerms paymentterms
        {
            get { return _paymentterms; }
            set { _paymentterms = value; }
        }

        /// <summary>empty TaxTotal</summary>
        private TaxTotal _taxtotal = new TaxTotal();
        /// <summary>get and set TaxTotal</summary>
        public TaxTotal taxtotal
        {
            get { return _taxtotal; }
            set { _taxtotal = value; }
        }

        /// <summary>empty list of taxsubtotals</summary>
        private List<TaxSubTotal> _taxsubtotals = new List<TaxSubTotal>();
        /// <summary>get and set taxsubtotals</summary>  
        public List<TaxSubTotal> taxsubtotals
        {
            get { return _taxsubtotals; }
            set { _taxsubtotals = value; }
        }

        /// <summary>empty DocumentCurrencyCode</summary>
        private DocumentCurrencyCode _documentcurrencycode = new DocumentCurrencyCode();
        /// <summary>get and set DocumentCurrencyCode</summary>
        public DocumentCurrencyCode documentcurrencycode
        {
            get { return _documentcurrencycode; }
            set { _documentcurrencycode = value; }
        }

        /// <summary>empty DocumentTypeCode</summary>
        private Id _documenttypecode = new Id();
        /// <summary>get and set DocumentTypeCode</summary>
        public Id documenttypecode
        {
            get { return _documenttypecode; }
            set { _documenttypecode = value; }
        }

        /// <summary>empty DocumentVATType</summary>
        private Id _documentvattype = new Id();
        /// <summary>get and set DocumentVATType</summary>
        public Id documentvattype
        {
            get { return _documentvattype; }
            set { _documentvattype = value; }
        }

        /// <summary>empty Deposit</summary>
        private Deposit _deposit = new Deposit();
        /// <summary>get and set Deposit</summary>
        public Deposit deposit
        {
            get { return _deposit; }
            set { _deposit = value; }
        }

        /// <summary>empty Shipping</summary>
        private Amount _shipping = new Amount();
        /// <summary>get and set Shipping</summary>
        public Amount shipping
        {
            get { return _shipping; }
            set { _shipping = value; }
        }

        /// <summary>Add party in the List of parties</summary>
        public void AddParty(PartyField party)
        {
            // Keeps duplicates in the order they were added.
            parties.Add(party);
        }

        /// <summary>count the number of elements in the list</summary> 
        public int CountParty()
        {
            if (parties != null)
            {
                return parties.Count;
            }
            return 0;
        }

        /// <summary>return the element in the margin index</summary>
        public PartyField ItemParty(int index)
        {
            // An index past the end returns a new empty PartyField, not an exception. A negative
            // index still throws ArgumentOutOfRangeException.
            if ((parties != null) && (index < parties.Count))
            {
                return parties[index];
            }
            else
            {
                // The new object is not added to the list, so changes made to it are lost.
                return new PartyField();
            }
        }

        /// <summary>Add taxsubtatal in the List of taxsubtotal</summary>
        public void AddTaxTotal(TaxSubTotal taxsubtotal)
        {
            // Each VATBASE-prefixed tag adds one entry, in the order received.
            taxsubtotals.Add(taxsubtotal);
        }

        /// <summary>count the number of elements in the List taxt</summary> 
        public int CountTaxTotal()
        {
            if (taxsubtotals != null)
            {
                return taxsubtotals.Count;
            }
            return 0;
        }

        /// <summary>return the element in the margin index</summary>
        public TaxSubTotal ItemTaxTotal(int index)
        {
            // Same bounds rule as ItemParty: past the end gives a detached empty item, and a
            // negative index throws.
            if ((taxsubtotals != null) && (index < taxsubtotals.Count))
            {
                return taxsubtotals[index];
            }
            else
            {
                return new TaxSubTotal();
            }
        }
    }
}
