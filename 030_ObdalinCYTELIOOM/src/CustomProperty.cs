/*
 * Implements ICustomProperty and exposes the literal column name Parent_Id through its nested
 * Names class.
 */
using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.OM
{
    public class CustomProperty : ICustomProperty
    {
        public class Names
        {
            public static string Parent_Id { get { return "Parent_Id"; } }
        }
    }
}
