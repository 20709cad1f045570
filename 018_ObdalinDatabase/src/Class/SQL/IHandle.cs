/*
 * Internal contract for one read-write int property named handle, visible only inside this
 * assembly.
 */
using System.ComponentModel;

namespace Obdalin.Database.Class.SQL
{
    [Browsable(true)]
    [ReadOnly(true)]
    internal interface IHandle
    {
        int handle
        { get; set; }
    }  
}
