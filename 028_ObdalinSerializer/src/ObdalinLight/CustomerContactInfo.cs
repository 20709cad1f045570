/*
 * Holds a customer's contact details as text, each paired with a Guid id except Website, which has
 * no id field.
 */
using System;

namespace Obdalin.Serializer.ObdalinLight
{
    public class CustomerContactInfo
    {
        public string PhoneNumberMobile { get; set; }
        public string PhoneNumberBussiness { get; set; }
        public string PhoneNumberFax { get; set; }
        public string EmailAddress { get; set; }
        public string Skype { get; set; }
        public string Website { get; set; }
        public Guid PhoneNumberMobile_Id { get; set; }
        public Guid PhoneNumberBussiness_Id { get; set; }
        public Guid PhoneNumberFax_Id { get; set; }
        public Guid EmailAddress_Id { get; set; }
        public Guid Skype_Id { get; set; }
    }
}
