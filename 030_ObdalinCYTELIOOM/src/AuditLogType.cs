using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.OM
{
    ///<summary>
    /// Type of log for the audit
    ///</summary>
    [EnumProperty(Name = "OM.Global.GlobalAuditLog.LogType")]
    [EnumProperty(Name = "OM.AuditLog.LogType")]
    public enum AuditLogType:short
    {
        /// <summary>
        /// Default so for us if a log is wrong 
        /// </summary>
        NA = 0,
        
        /// <summary>
        /// For object added
        /// </summary>
		ObjectAdded = 1,
        /// <summary>
        /// For object modified
        /// </summary>
		ObjectModified = 2,
        /// <summary>
        /// For object removed
        /// </summary>
		ObjectRemoved = 3
    }
}
