/*
 * Holder for one string field, api, with no behavior of its own.
 */
namespace ObdaLin.Connect.SDK.Client.OM
{
	public class Version
	{
		public string api;
	}
}
