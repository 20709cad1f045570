using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.DAL
{
	/// <summary>
	/// Base Class from which all the dao of the project will be inherited.
	/// </summary>	
	public class BaseGlobalDAO<T> : BaseDAO<T>
	{
		/// <summary>
		/// Internal, so only code in this assembly can set or read it.
		/// </summary>
		internal bool DefaultFilter { get; set; }
	}
}
