/*
 * User levels, numbered in steps of five from Standard at 0 to Partner at 15.
 */
using System.Runtime.InteropServices;

namespace Obdalin.DataExchange
{
    [Guid("6C0FA00C-237D-49BE-B84F-0767697255B0")]
    [ComVisible(true)]
    public enum UserLevelType {
        Standard = 0,
        Admin = 5,
        InvoiceCustomer = 10,
        Partner = 15,
    }
}
