/*
 * Entity with a settable Guid Id and a read-only Version number.
 */
using System;

namespace Obdalin.CYTELIO.DAL
{
    public interface IObdalinClass
    {
        Guid Id { get; set; }
        int Version { get; }
    }
}
