/*
 * Fills a COM-visible document model from name/value pairs. Each SetInformation call, or each
 * element passed to SetInformations, is routed by its upper-cased name to one slot in the
 * reference, folder, journal type, third-party or field objects that this class creates when it is
 * built. Most tags overwrite a single value, so the last call for a tag wins. VATNUM and names
 * starting with VATBASE or BNKNUM instead build a new object on every call and hand it to an Add
 * method. Names that match nothing are ignored without error.
 */
using System;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("43B6F4A9-C1CA-49E6-8631-B778A4638A82")]
    public class CydaLinOcr : ICydaLinOcr
    {
        /// <summary>
        /// Holds the time this instance was created, not the time any tag was set, until the setter
        /// overwrites it.
        /// </summary>
        private DateTime _datelog = DateTime.Now;
        public DateTime datelog
        {
            get { return _datelog; }
            set { _datelog = value; }
        }

        /// <summary>
        /// Starts at -1, and SetInformation never touches it; only the setter changes it.
        /// </summary>
        private int _source = -1;
        public int source
        {
            get { return _source; }
            set { _source = value; }
        }

        /// <summary>
        /// Created here so that DOCUMENT_NAME and DEP_DOCUMENT_ID have an object to write into;
        /// DEP_DOCUMENT_ID overwrites the GUID id that Reference generates.
        /// </summary>
        private Reference _reference = new Reference();
        /// <summary>
        /// Like the other object properties, the setter replaces the backing field that
        /// SetInformation writes to, so tags set after an assignment go into the new object.
        /// </summary>
        public Reference reference
        {
            get { return _reference; }
            set { _reference = value; }
        }

        /// <summary>
        /// Folder's constructor also creates its Party, which the FOLDER_VAT_NUMBER, FOLDER_CODE
        /// and FOLDER_NAME cases write through.
        /// </summary>
        private Folder _folder = new Folder();
        public Folder folder
        {
            get { return _folder; }
            set { _folder = value; }
        }

        private JournalType _journalType = new JournalType();
        public JournalType journalType
        {
            get { return _journalType; }
            set { _journalType = value; }
        }

        private Party _party = new Party();
        public Party party
        {
            get { return _party; }
            set { _party = value; }
        }

        private Field _fields = new Field();
        public Field fields
        {
            get { return _fields; }
            set { _fields = value; }
        }

        public CydaLinOcr() { }

        public void SetInformation(string elementname, string elementvalue)
        {
            SetInformation(new GenericElement(elementname, elementvalue, -1, -1, -1, -1));
        }

        /// <summary>
        /// The router reads only Name, Value and subclass extras, so these coordinates never change
        /// where a value is stored.
        /// </summary>
        public void SetInformation(string elementname, string elementvalue, int x, int y, int width, int height)
        {
            SetInformation(new GenericElement(elementname, elementvalue, x, y, width, height));
        }

        /// <summary>
        /// The switch compares the upper-cased name, so "date" and "DATE" both reach the issue
        /// date, and a null Name throws here. Example: TOT with "100", then TOT with "120", leaves
        /// the tax-inclusive amount at "120".
        /// </summary>
        private void SetInformation(GenericElement genericelement)
        {
            string elementname = genericelement.Name.ToUpper();
            switch (elementname)
            {
                case TagName._DOCUMENT_NAME:
                    _reference.name = genericelement.Value;
                    break;

                case TagName._DEP_DOCUMENT_ID:
                    _reference.id = genericelement.Value;
                    break;

                case TagName._DEP_FOLDER_ID:
                    _folder.id = genericelement.Value;
                    break;

                case TagName._FOLDER_VAT_NUMBER:
                    _folder.party.endpoint.value = genericelement.Value;
                    break;

                case TagName._FOLDER_CODE:
                    _folder.party.partyname.code = genericelement.Value;
                    break;

                case TagName._FOLDER_NAME:
                    _folder.party.partyname.name = genericelement.Value;
                    break;

                case TagName._JOURNAL_CODE:
                    _journalType.name = genericelement.Value;
                    break;

                case TagName._JOURNAL_NAME:
                    _journalType.value = genericelement.Value;
                    break;

                case TagName._THIRD_INFORMATION:
                    // Endpoint and code are set only when the caller passed a
                    // GenericElementThird. The string overloads never create one.
                    GenericElementThird genericElementThird = genericelement as GenericElementThird;
                    _party.partyname.name = genericelement.Value;
                    if (genericElementThird != null)
                    {
                        _party.endpoint.value = genericElementThird.EndPoint;
                        _party.partyname.code = genericElementThird.Code;
                    }
                    break;

                case TagName._VATTYPE:
                    _fields.documentvattype.value = genericelement.Value;
                    break;

                case TagName._VATNUM:
                    // Each VATNUM builds a fresh PartyField and passes it to AddParty instead of
                    // overwriting one slot, so repeated calls each supply a separate entry.
                    PartyField fieldparty = new PartyField();
                    fieldparty.endpoint.value = genericelement.Value;
                    _fields.AddParty(fieldparty);
                    break;

                case TagName._NUMBER:
                    _fields.documentnumber.value = genericelement.Value;
                    break;

                case TagName._DATE:
                    _fields.issuedate.value = genericelement.Value;
                    break;

                case TagName._DUEDATE:
                    fields.paymentmeans.paymentduedate.value = genericelement.Value;
                    break;

                case TagName._TOTXVAT:
                    _fields.legalmonetarytotal.taxexclusiveamount.value = genericelement.Value;
                    break;

                case TagName._TOTVAT:
                    _fields.taxtotal.taxamount.value = genericelement.Value;
                    break;

                case TagName._TOT:
                    _fields.legalmonetarytotal.taxinclusiveamount.value = genericelement.Value;
                    break;

                case TagName._CURRENCY:
                    _fields.documentcurrencycode.value = genericelement.Value;
                    break;

                case TagName._INVOICE_TYPE:
                    _fields.documenttypecode.value = genericelement.Value;
                    break;

                case TagName._COMPAY:
                    _fields.paymentmeans.paymentid.value = genericelement.Value;
                    break;

                case TagName._DEPOSIT:
                    _fields.deposit.positive.value = genericelement.Value;
                    break;

                case TagName._DEPOSIT_NEG:
                    _fields.deposit.negative.value = genericelement.Value;
                    break;

                case TagName._DISCOUNT:
                    _fields.paymentterms.settlementdiscountamount.value = genericelement.Value;
                    break;

                case TagName._FREIGHTCOSTS:
                    _fields.shipping.value = genericelement.Value;
                    break;

                default:
                    // The prefix tests use the name as given, not upper-cased. "VATBASE2" reaches
                    // this branch and adds a subtotal, while "vatbase2" matches no case and is
                    // dropped. A bare "VATBASE" also lands here.
                    if (genericelement.Name.StartsWith(TagName._VATBASE))
                    {
                        // A plain GenericElement, as the string overloads make, gives only the
                        // taxable amount, from its value.
                        GenericElementVATBase genericElementVATBase = genericelement as GenericElementVATBase ?? new GenericElementVATBase { BaseAmount = genericelement.Value };
                        TaxSubTotal fieldtaxsubtatal = new TaxSubTotal();
                        fieldtaxsubtatal.taxcategory.percent.value = genericElementVATBase.Percent;
                        fieldtaxsubtatal.taxableamount.value = genericElementVATBase.BaseAmount;
                        fieldtaxsubtatal.taxamount.value = genericElementVATBase.VATAmount;
                        _fields.AddTaxTotal(fieldtaxsubtatal);
                    }
                    else
                    {
                        // Reached only when the name does not start with VATBASE. Each
                        // BNKNUM-prefixed element adds one payee account, and any other unknown
                        // name falls through with no effect.
                        if (genericelement.Name.StartsWith(TagName._BNKNUM))
                        {
                            PayeeFinancialAccount payeefinancialaccount = new PayeeFinancialAccount();
                            payeefinancialaccount.id.value = genericelement.Value;
                            _fields.paymentmeans.AddPayeeFinancialAccount(payeefinancialaccount);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Elements are handled in array order, so for overwriting tags the last one wins, and a
        /// null array does nothing. Unlike the string overloads, this accepts GenericElementThird
        /// and GenericElementVATBase instances.
        /// </summary>
        public void SetInformations(GenericElement[] _jsonElements)
        {
            if (_jsonElements != null)
            {
                foreach (GenericElement item in _jsonElements)
                {
                    SetInformation(item);
                }
            }
        }
    }
}
