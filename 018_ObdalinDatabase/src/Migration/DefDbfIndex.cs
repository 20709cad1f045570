/*
 * Holds one index definition (name, key expression, filter condition and flags); DefTable turns
 * its key expression into a computed view column.
 */
using System.Runtime.InteropServices;

namespace Obdalin.Database.Migration;

[ComVisible(false)]
public class DefDbfIndex
{
    public string name;
    public string condition;
    public string expr;
    public bool isUnique;
    public bool isCustom;
    public bool isCompound;
    public bool isDescending;

    public DefDbfIndex(string name, string expr, string condition, bool isUnique, bool isCustom, bool isCompound,
        bool isDescending)
    {
        this.name = name;
        this.expr = expr;
        this.isUnique = isUnique;
        this.isCustom = isCustom;
        this.isCompound = isCompound;
        this.condition = condition;
        this.isDescending = isDescending;
    }
}
