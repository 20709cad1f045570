using System;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Object identified by a Guid
    /// </summary>
    public interface IHasId
    {
        /// <summary>
        /// Guid identity of the object.
        /// </summary>
        Guid Id { get; set; }
    }
}
