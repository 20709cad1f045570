/*
 * Names the four sides of a text box; IToolPDF.PageTextRect takes one to choose which single
 * coordinate it returns.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ObdaLin.Images
{
    [ComVisibleAttribute(true), GuidAttribute("01c93bcf-c712-4593-9208-151e41938385")]
    public enum TextPosition
    {
        left,
        top,
        right,
        bottom
    }
}
