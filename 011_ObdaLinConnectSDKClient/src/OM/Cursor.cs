/*
 * Paging position: nullable current, prev and next values plus a count.
 */
namespace ObdaLin.Connect.SDK.Client.OM
{
	public class Cursor
	{
		public int? current;
		public int? prev;
		public int? next;
		public int count;
	}
}
