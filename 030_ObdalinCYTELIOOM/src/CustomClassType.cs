/*
 * Kind of custom class entry, registered under two EnumProperty names: Field is 0, Entity 1 and
 * System 2.
 */
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.OM
{
    [EnumProperty(Name = "OM.CustomClassEntry.IType")]
    [EnumProperty(Name = "OM.CustomClassEntry.Type")]
    public enum CustomClassType : short
    {
        Field = 0,
        Entity = 1,
        // the names the DAL (029) uses
        System = 2,
 
    }
}
