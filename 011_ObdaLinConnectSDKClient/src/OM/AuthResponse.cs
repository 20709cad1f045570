/*
 * Token reply; Connection.Start uses its access_token and expires_in seconds.
 */
using System;

namespace ObdaLin.Connect.SDK.Client.OM
{
	public class AuthResponse
	{
		public String access_token = "";
		public String token_type = "";
		public int expires_in;
		public String refresh_token = "";
	}
}
