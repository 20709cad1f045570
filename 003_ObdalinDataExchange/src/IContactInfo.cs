/*
 * COM-visible, read-write contract for a contact held as plain strings: first and last name,
 * company, phone, email, VAT number, and an address split into street line, zip, country and city.
 */
using System.Runtime.InteropServices;

namespace Obdalin.DataExchange
{
    [Guid("4F4E9D86-F03D-40B0-9604-5CEAB85B29E0")]
    [ComVisible(true)]
    public interface IContactInfo  //  (contact associé au folder)
    {
        string FirstName { get; set; }
        string LastName { get; set; }
        string CompanyName { get; set; }
        string Phone { get; set; }
        string Email { get; set; }
        string VatNumber { get; set; }
        string Address { get; set; }
        string Zip { get; set; }
        string Country { get; set; }
        string City { get; set; }
    }
}
