using System;
using System.Xml.Serialization;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Type d'opération
    /// </summary>
    [EnumProperty(Name = "OM.Accounting.ThirdAccountGroup.InputType")]
    [EnumProperty(Name = "OM.Accounting.Vat.InputType")]
    public enum InputOperationType : short
    {
        /// <summary>
        /// Opération de ventes
        /// </summary>
        Sales = 2,
        /// <summary>
        /// Opération d'achats
        /// </summary>
        Purchase = 1

    }
}
