/*
 * Instance returns a new SqlCommandGenerator on each read, never a shared one.
 */
namespace Obdalin.CYTELIO.DAL
{
	internal class DbCommandFactory
	{
		internal static IDbCommandGenerator Instance
		{
			get
			{
				return new SqlCommandGenerator();
			}
		}
	}
}
