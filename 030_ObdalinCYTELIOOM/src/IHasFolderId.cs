using System;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Object linked to a folder
    /// </summary>
    public interface IHasFolderId
    {
        /// <summary>
        /// Folder the object belongs to; read only.
        /// </summary>
        Guid Folder_Id { get; }
    }
}
