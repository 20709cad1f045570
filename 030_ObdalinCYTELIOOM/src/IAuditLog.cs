using System;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Object keeping track of its creation and last modification
    /// </summary>
    public interface IAuditLog
    {
        /// <summary>
        /// Audit fields; the date is null until it has been set.
        /// </summary>
        Nullable<DateTime> Modified { get; set; }

        Guid ModifiedBy { get; set; }

        Nullable<DateTime> Created { get; set; }

        Guid CreatedBy { get; set; }
    }
}
