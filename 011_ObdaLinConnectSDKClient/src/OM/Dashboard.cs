/*
 * Three string fields: a path, a version and an end_version.
 */
namespace ObdaLin.Connect.SDK.Client.OM
{
	public class Dashboard
	{
		public string path;
		public string version;
		public string end_version;
	}
}
