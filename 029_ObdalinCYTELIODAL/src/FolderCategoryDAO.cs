/*
 * Declares an empty generic class in the DAL namespace.
 */
using System.Data.Common;
using Obdalin.CYTELIO.OM;


namespace Obdalin.CYTELIO.DAL
{
	public class FolderCategoryDAO<T>
	{
	}
}
