/*
 * Data object for a fiduciary with contact details, a nested LegalEntity and four allows_ flags;
 * each flag reads false when not set.
 */
using System.Runtime.InteropServices;

namespace ObdaLin.CodaBox
{
    [Guid("C304ABCA-1A0D-494F-9637-1F4C6255CF45")]
    [ComVisible(true)]
    public class Fiduciary
    {
        public string id;
        public string name;
        public string contact_name;
        public string contact_email;
        public string language;
        public LegalEntity legal_entity;
        public bool allows_social_mandates;
        public bool allows_doccle_delivery;
        public bool allows_purchase_invoice_mandate;
        public bool allows_client_delivery;
    }
}
