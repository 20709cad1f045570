/*
 * Rate-limit numbers: limit and remaining from headers, and the retry delay in seconds.
 */
namespace ObdaLin.Connect.SDK.Client.Tools
{
	public class RateLimiting
	{
		public int Limit;
		public int Remaining;
		public int RetryTime;
	}
}
