/*
 * Copies a contact record from the DEP web service into a COM-visible object whose string
 * properties COM clients can read or set.
 */
using System.Runtime.InteropServices;

namespace Obdalin.DataExchange
{
    /// <summary>
    /// COM view of the contact linked to a folder.
    /// </summary>
    [Guid("85E973E5-CF50-4B1D-B469-473EF4E0C961")]
    [ComVisible(true)]
    public class ContactInfo : IContactInfo
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string CompanyName { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string VatNumber { get; set; }
        public string Address { get; set; }
        public string Zip { get; set; }
        public string Country { get; set; }
        public string City { get; set; }

        public ContactInfo()
        {
        }

        public ContactInfo(DepWebService.Contact contact)
        {
            // A null contact gives an object with every property null instead of throwing.
            if (contact == null) return;
            FirstName = contact.FirstName;
            LastName = contact.LastName;
            CompanyName = contact.CompanyName;
            Phone = contact.Phone;
            Email = contact.Email;
            VatNumber = contact.VatNumber;
            Address = contact.Address;
            Zip = contact.Zip;
            Country = contact.Country;
            City = contact.City;
        }
    }
}
