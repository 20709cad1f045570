/*
 * Declares an empty class with no members, state or behaviour.
 */
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    class StructuFile
    {
    }
}
