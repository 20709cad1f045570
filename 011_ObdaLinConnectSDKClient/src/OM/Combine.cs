/*
 * A single int array field named with.
 */
namespace ObdaLin.Connect.SDK.Client.OM
{
	public class Combine
	{
		public int[] with;
	}
}
