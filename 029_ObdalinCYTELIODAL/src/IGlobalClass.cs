/*
 * Entity exposing a read-only Guid Id; callers cannot change it.
 */
using System;

namespace Obdalin.CYTELIO.DAL
{
    public interface IGlobalClass
    {
        Guid Id { get; }
    }
}
