/*
 * Exception that carries an API Error object as its payload.
 */
using System;
using ObdaLin.Connect.SDK.Client.OM;

namespace ObdaLin.Connect.SDK.Client
{
	public class ApiException : Exception
	{
		public Error Error;
		public ApiException(Error error)
		{
			Error = error;
		}
	}
}
