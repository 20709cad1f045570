using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.OM
{
    ///<summary>
    /// Describe the type of event (Query) to log
    ///</summary>
    [EnumProperty(Name = "Profiler.ProfilerEvent.Type")]
    public enum EventType
	{
        /// <summary>
        /// Whether a profiled query reads or writes.
        /// </summary>
        QueryRead = 0,
        QueryWrite = 1,
	}

}
