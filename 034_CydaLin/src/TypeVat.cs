using System;
using System.Runtime.InteropServices;

namespace CydaLin
{
    /// <summary> 
    /// Type de TVA pour le journal défini
    /// </summary>
    [ComVisible(true)]
    [Guid("4BCB7566-869F-43BF-8BA1-4EBFB67C6D1F")]
    public enum TypeVat : int
    {
        /// <summary>
        /// -1 marks no VAT type; real types use multiples of 10.
        /// </summary>
        Nothing = -1,
        National = 0,
        Intracom = 10,
        Extracom = 20,
        Cocontractor = 30,
        Mixte = 40
    }
}
