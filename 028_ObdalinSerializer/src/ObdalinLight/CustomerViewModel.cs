/*
 * Flat view of a customer extending BaseViewModel. Civility, category and language each come as
 * both a name and a code, alongside amounts, personal name fields and three Guid links.
 */
using System;

namespace Obdalin.Serializer.ObdalinLight
{
    public class CustomerViewModel : BaseViewModel
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string CompanyName { get; set; }
        public int DaysOverDue { get; set; }
        public decimal Amount { get; set; }
        public decimal TotalToPay { get; set; }
        public string CivilityName { get; set; }
        public string CivilityCode { get; set; }
        public string CustomerCategoryName { get; set; }
        public string CategoryCode { get; set; }
        public string LanguageName { get; set; }
        public string LanguageCode { get; set; }
        public string VatNumber { get; set; }
        public string IBAN { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Title { get; set; }
        public string Salutation { get; set; }
        /// <summary>
        /// The three Guids are independent properties; nothing here keeps them consistent with each
        /// other or with the name fields.
        /// </summary>
        public Guid ContactId { get; set; }
        public Guid ThirdId { get; set; }
        public Guid Third_Contact_Id { get; set; }
    }
}
