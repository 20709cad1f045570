/*
 * COM-visible journal kinds with fixed integers; Nothing is -1, below the 0 to 5 range of the
 * other members.
 */
using System;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("885665DA-EF37-46F3-BFE5-C53582C1599C")]
    public enum TypeJournal : int
    {
        Nothing = -1,
        Purchases = 0,
        PurchasesCreditNote = 1,
        Sales = 2,
        SalesCreditNote = 3,
        Cashbook = 4,
        MiscOperation = 5
    }
}
