using System;
using System.Net;
using System.Net.Sockets;

namespace ObdaLin.Functions.ObdaLinXml
{
	public class ObdaLinXmlHttpRequest : ObdaLinXmlHttp, _ObdaLinXmlHttpRequest
	{
		public ObdaLinXmlHttpRequest()
		{
		}

		/// <summary>
		/// Intialises the request.
		/// </summary>
		public void Open(string method, string url, bool async = false, string user = "", string password = "")
		{
			try
			{
				// The request is reused only when the URL text matches exactly and it was not sent
				// yet; otherwise a new one replaces it.
				if(_myWebRequest == null || _requestSent || _myWebRequest.RequestUri.OriginalString != url)
				{
					_myWebRequest = WebRequest.CreateHttp(url);
					_requestSent = false;
				}

				_myWebRequest.Method = method;

				_requestAsync = async;
				// Status is reset so a failed Send leaves 0, not the previous code.
				_status = 0;
				
				// Credentials are set only when a non-blank user is given; a blank password leaves
				// the password unset.
				if (!string.IsNullOrWhiteSpace(user))
				{
					var nwCred = new NetworkCredential();
					nwCred.UserName = user;
					
					if (!string.IsNullOrWhiteSpace(password))
						nwCred.Password = password;

					_myWebRequest.Credentials = nwCred;
				}
			}
			catch(System.Exception exc)
			{
				// The password is left out of the logged parameters.
				Logger.WriteException(exc, "", inputStrings: new string[] { method, url, async.ToString(), user });
			}
		}

		/// <summary>
		/// Returns whether the request was ever set up.
		/// </summary>
		public bool IsNull()
		{
			if(_myWebRequest == null)
				return true;

			return false;
		}
	}
}
