/*
 * Wraps HttpWebRequest calls to a REST service that uses bearer tokens, sending JSON bodies,
 * multipart file uploads and binary downloads. Query, Upload and Download each call their matching
 * Base method once, then ask IsRetryAllowed whether to repeat it one time; that check either
 * renews the token through Refresh and Start on a 401 or sleeps on a 429. Failures reported by the
 * web stack come back as a Result carrying a status and body text: ManageError builds them from a
 * WebException, and BindLimit copies the rate-limit headers. The shared Auth object holds the
 * host, token and expiry, and it is changed in place by Start, Refresh and Close.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using ObdaLin.Connect.SDK.Client.OM;
using ObdaLin.Connect.SDK.Client.Tools;

namespace ObdaLin.Connect.SDK.Client
{
	public class Connection
	{
		public Authentication Auth;
		public bool SleepOnTooManyRequests = true;

		public Connection(Authentication auth)
		{
			this.Auth = auth;
			// This is set on every construction and is process-wide, so it applies to all
			// ServicePointManager-based requests in the process, not just this connection.
			ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
		}

		/// <summary>
		/// Requests a new token by posting the Auth object itself as JSON to v1/auth/token. A
		/// grant_type of "access_token" makes Start return false without any request. Because no
		/// headers are passed, QueryBase still attaches "Bearer " plus whatever token is currently
		/// stored.
		/// </summary>
		protected bool Start()
		{
			if (this.Auth == null)
			{
				return false;
			}
			if (!String.IsNullOrEmpty(this.Auth.grant_type) && this.Auth.grant_type.CompareTo("access_token") == 0)
			{
				return false;
			}
			Result result = this.QueryBase("POST", new Uri(this.Auth.host + "v1/auth/token"), this.Auth, null);
			// These statuses return before IsRetryAllowed runs. This matters because
			// IsRetryAllowed answers a 401 by calling Refresh(true), which calls Start again and
			// would recurse.
			if (result.status == HttpStatusCode.Unauthorized ||
				result.status == HttpStatusCode.BadGateway)
			{
				return false;
			}
			if (this.IsRetryAllowed(result))
			{
				result = this.QueryBase("POST", new Uri(this.Auth.host + "v1/auth/token"), this.Auth, null);
			}
			if (result.status == HttpStatusCode.OK)
			{
				AuthResponse auth = result.Value<AuthResponse>();
				if (auth != null)
				{
					this.Auth.access_token = auth.access_token;
					// The expiry is moved 10 seconds early. With expires_in 3600 it becomes
					// now+3590s, and Refresh demands more than 60s left, so the token is renewed
					// about 3530s after issue.
					this.Auth.expiration = DateTime.Now.AddSeconds(auth.expires_in - 10);
					return true;
				}	
			}

			return false;
		}

		public bool Close()
		{
			if (this.Auth == null)
			{
				return false;
			}
			// The logout goes through Query, so a 401 first triggers a forced refresh and one
			// retry. Either OK or Unauthorized clears the stored token locally.
			Result ret = this.Query("DELETE", new Uri(this.Auth.host + "v1/auth/logout"));
			if (ret.status == HttpStatusCode.OK || ret.status == HttpStatusCode.Unauthorized)
			{
				this.Auth.access_token = "";
				return true;
			}
			return false;
		}

		/// <summary>
		/// Keeps the current token while it has more than 60 seconds left; otherwise, or when
		/// force_refresh blanks it, fetches a new one through Start.
		/// </summary>
		public bool Refresh(bool force_refresh = false)
		{
			if (this.Auth == null)
			{
				return false;
			}

			if (force_refresh)
			{
				this.Auth.access_token = "";
				this.Auth.expiration = DateTime.Now;
			}

			if (!String.IsNullOrEmpty(this.Auth.access_token))
			{
				if (this.Auth.expiration > DateTime.Now.AddSeconds(60))
				{
					return true;
				}
			}

			return Start();
		}

		/// <summary>
		/// Decides whether the caller may repeat a request once. On 401 the retry is allowed only
		/// if a forced refresh got a new token. On 429 it blocks the calling thread for RetryTime
		/// seconds (Retry-After 5 gives 5000 ms), then allows it.
		/// </summary>
		protected bool IsRetryAllowed(Result result)
		{
			bool ret = false;
			if (result.status == HttpStatusCode.Unauthorized)
			{
				ret = Refresh(true);
			}
			else if (result.status == (HttpStatusCode)429 && SleepOnTooManyRequests)
			{
				if (result.Limiting.RetryTime > 0)
				{
					Thread.Sleep(result.Limiting.RetryTime * 1000);
				}
				ret = true;
			}
			return ret;
		}

		/// <summary>
		/// At most one retry is made; the second result is returned as is, even if it failed again.
		/// </summary>
		public Result Query(String method, Uri uri, Object data = null, IDictionary<String, String> headers = null)
		{
			Result ret = this.QueryBase(method, uri, data, headers);
			if (IsRetryAllowed(ret))
			{
				ret = this.QueryBase(method, uri, data, headers);
			}
			return ret;
		}

		public Result Upload(String method, Uri uri, List<FileData> files, IDictionary<String, String> headers = null)
		{
			Result ret = this.UploadBase(method, uri, files, headers);
			if (IsRetryAllowed(ret))
			{
				ret = this.UploadBase(method, uri, files, headers);
			}
			return ret;
		}

		public ResultByte Download(String method, Uri uri, Object data = null)
		{
			ResultByte ret = this.DownloadBase(method, uri, data);
			if (IsRetryAllowed(ret))
			{
				ret = this.DownloadBase(method, uri, data);
			}
			return ret;
		}

		protected Result QueryBase(String method, Uri uri, Object data, IDictionary<String, String> headers)
		{
			if (this.Auth == null)
			{
				return new Result(HttpStatusCode.Unauthorized, JsonConvert.SerializeObject(new Error(1, "Internal error, auth is empty.")));
			}
			HttpWebRequest request = WebRequest.Create(uri) as HttpWebRequest;
			request.Method = method;
			request.ContentType = "application/json";

			//Check for "AUTHORIZATION" in header
			bool authInHeader = false;

			//Manage headers
			if (headers != null)
			{
				for (int i = 0; i < headers.Keys.Count; i++)
				{
					// Caller headers are copied as given. A key equal to Authorization in any
					// letter case suppresses the default bearer header below.
					request.Headers.Add(headers.Keys.ElementAt(i), headers[headers.Keys.ElementAt(i)]);
					if (headers.Keys.ElementAt(i).ToUpperInvariant().CompareTo("AUTHORIZATION") == 0)
					{
						authInHeader = true;
					}
				}
			}

			if (!authInHeader)
			{
				request.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + this.Auth.access_token);
			}

			//Manage data
			if (data == null)
			{
				// Requests with no body send an explicit zero length.
				request.ContentLength = 0;
			}
			else
			{
				String str = Newtonsoft.Json.JsonConvert.SerializeObject(data);
				// ContentLength must be the UTF-8 byte count, not the string length, because
				// non-ASCII characters take several bytes.
				byte[] bytes = new UTF8Encoding().GetBytes(str);
				request.ContentLength = bytes.Length;
				try
				{
					using (Stream stream = request.GetRequestStream())
					{
						if (stream == null)
						{
							return new Result(HttpStatusCode.ServiceUnavailable, JsonConvert.SerializeObject(new Error(1, "Internal error, cannot get request stream.")));
						}
						stream.Write(bytes, 0, bytes.Length);
					}
				}
				catch
				{
					return new Result(HttpStatusCode.ServiceUnavailable, JsonConvert.SerializeObject(new Error(1, "Internal error, cannot get request stream.")));
				}
			}
			
			// These defaults are what ManageError starts from if the request fails before any
			// response status is known.
			Result result = new Result() { status = HttpStatusCode.ServiceUnavailable, result = "" };
			try
			{
				HttpWebResponse response = (HttpWebResponse)request.GetResponse();
				result.status = response.StatusCode;
				BindLimit(response, result);
				using (Stream stream = response.GetResponseStream())
				{
					var streamReader = new StreamReader(stream, Encoding.UTF8);
					result.result = streamReader.ReadToEnd();
				}
			}
			catch (WebException ex)
			{
				result = ManageError<Result>(ex, result);
			}
			return result;
		}

		protected Result UploadBase(String method, Uri uri, List<FileData> files, IDictionary<String, String> headers = null)
		{
			if (this.Auth == null)
			{
				return new Result(HttpStatusCode.Unauthorized, JsonConvert.SerializeObject(new Error(1, "Internal error, auth is empty.")));
			}

			// The boundary is ten dashes plus the 32 hex digits of a fresh GUID, so it is unlikely
			// to occur inside file bytes.
			String boundary = String.Format("----------{0:N}", Guid.NewGuid());
			String contentType = "multipart/form-data; boundary=" + boundary;

			byte[] formdata = GetMultipartFormData(files, boundary);

			HttpWebRequest request = WebRequest.Create(uri) as HttpWebRequest;

			// Unlike QueryBase, the bearer header is always added here, before any caller headers,
			// with no check for a caller-supplied Authorization.
			request.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + this.Auth.access_token);

			//Manage headers
			if (headers != null)
			{
				for (int i = 0; i < headers.Keys.Count; i++)
				{
					request.Headers.Add(headers.Keys.ElementAt(i), headers[headers.Keys.ElementAt(i)]);
				}
			}

			request.Method = method;
			request.ContentType = contentType;
			request.CookieContainer = new CookieContainer();
			request.ContentLength = formdata.Length;

			try
			{
				using (Stream stream = request.GetRequestStream())
				{
					if (stream == null)
					{
						return new Result(HttpStatusCode.ServiceUnavailable, JsonConvert.SerializeObject(new Error(1, "Internal error, cannot get request stream.")));
					}
					stream.Write(formdata, 0, formdata.Length);
				}
			}
			catch
			{
				return new Result(HttpStatusCode.ServiceUnavailable, JsonConvert.SerializeObject(new Error(1, "Internal error, cannot get request stream.")));
			}

			Result result = new Result();
			try
			{
				HttpWebResponse response = (HttpWebResponse)request.GetResponse();
				result.status = response.StatusCode;
				BindLimit(response, result);
				using (Stream stream = response.GetResponseStream())
				{
					var streamReader = new StreamReader(stream, Encoding.UTF8);
					result.result = streamReader.ReadToEnd();
				}
			}
			catch (WebException ex)
			{
				result = ManageError<Result>(ex, result);
			}
			return result;
		}

		/// <summary>
		/// Builds the multipart body in memory. Each file becomes one part named file[], its
		/// optional headers are added as extra key="value" disposition parameters, and parts are
		/// separated by CRLF plus the boundary line. An empty list yields only the closing
		/// boundary.
		/// </summary>
		static byte[] GetMultipartFormData(List<FileData> files, string boundary)
		{
			Stream formDataStream = new System.IO.MemoryStream();
			bool needsCLRF = false;

			for (int i=0; i < files.Count; i++)
			{
				// Add a CRLF to allow multiple parameters to be added.
				// Skip it on the first parameter, add it to subsequent parameters.
				if (needsCLRF)
				{
					formDataStream.Write(Encoding.UTF8.GetBytes("\r\n"), 0, Encoding.UTF8.GetByteCount("\r\n"));
				}

				needsCLRF = true;

				FileData file = files[i];

				// For boundary B and file a.pdf with no extra headers, the part header reads --B
				// CRLF Content-Disposition: form-data; name="file[]"; filename="a.pdf" CRLF
				// Content-Type: application/octet-stream CRLF CRLF.
				string headerTemplate = "--" + boundary + "\r\nContent-Disposition: form-data; name=\"file[]\";";

				if (file.headers != null)
				{
					for (int j = 0; j < file.headers.Keys.Count; j++)
					{
						String key = file.headers.Keys.ElementAt(j);
						headerTemplate += " " + key + "=\"" + file.headers[key] + "\";";
					}
				}

				headerTemplate += " filename=\"" + file.name + "\"\r\nContent-Type: application/octet-stream\r\n\r\n";

				formDataStream.Write(Encoding.UTF8.GetBytes(headerTemplate), 0, Encoding.UTF8.GetByteCount(headerTemplate));

				// Write the file data directly to the Stream, rather than serializing it to a string.
				formDataStream.Write(file.data, 0, file.data.Length);
			}

			// Add the end of the request.  Start with a newline
			string footer = "\r\n--" + boundary + "--\r\n";
			formDataStream.Write(Encoding.UTF8.GetBytes(footer), 0, Encoding.UTF8.GetByteCount(footer));

			// Dump the Stream into a byte[]
			formDataStream.Position = 0;
			byte[] formData = new byte[formDataStream.Length];
			formDataStream.Read(formData, 0, formData.Length);
			formDataStream.Close();

			return formData;
		}

		protected ResultByte DownloadBase(String method, Uri uri, Object data = null)
		{
			if (this.Auth == null)
			{
				return new ResultByte(HttpStatusCode.Unauthorized, JsonConvert.SerializeObject(new Error(1, "Internal error, auth is empty.")));
			}
			HttpWebRequest request = WebRequest.Create(uri) as HttpWebRequest;
			request.Method = method;
			request.ContentType = "application/pdf";
			request.Accept = "text/html";
			request.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + this.Auth.access_token);

			if (data == null)
			{
				request.ContentLength = 0;
			}
			else
			{
				String str = Newtonsoft.Json.JsonConvert.SerializeObject(data);
				byte[] bytes = new UTF8Encoding().GetBytes(str);
				request.ContentLength = bytes.Length;
				try
				{
					using (Stream stream = request.GetRequestStream())
					{
						if (stream == null)
						{
							return new ResultByte(HttpStatusCode.ServiceUnavailable, JsonConvert.SerializeObject(new Error(1, "Internal error, cannot get request stream.")));
						}
						stream.Write(bytes, 0, bytes.Length);
					}
				}
				catch
				{
					return new ResultByte(HttpStatusCode.ServiceUnavailable, JsonConvert.SerializeObject(new Error(1, "Internal error, cannot get request stream.")));
				}
			}

			ResultByte result = null;
			try
			{
				HttpWebResponse response = (HttpWebResponse)request.GetResponse();
				// Only an OK response has its body read; other non-exception statuses return with
				// no data.
				result = new ResultByte() { status = response.StatusCode };
				BindLimit(response, result);
				if (response.StatusCode == HttpStatusCode.OK)
				{
					using (Stream stream = response.GetResponseStream())
					{
						byte[] buffer = new byte[1024];
						using (MemoryStream ms = new MemoryStream())
						{
							int read;
							while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
							{
								ms.Write(buffer, 0, read);
							}

							// The result is rebuilt here around the collected bytes and the same
							// status.
							result = new ResultByte(response.StatusCode, ms.ToArray());
							try
							{
								// A missing or malformed Content-Disposition throws, and the empty
								// catch swallows it. That leaves filename unset and also skips
								// setting content_type.
								System.Net.Mime.ContentDisposition disposition = new System.Net.Mime.ContentDisposition(response.Headers["Content-Disposition"]);
								if (disposition != null)
								{
									result.filename = disposition.FileName;
								}								
								result.content_type = response.Headers["Content-Type"];

							}
							catch {
							}
						}
					}
				}
			}
			catch (WebException ex)
			{
				// The result is still null if GetResponse threw, so ManageError creates a new one.
				result = ManageError<ResultByte>(ex, result);
			}
			return result;
		}

		/// <summary>
		/// Turns a WebException into a result, taking the status and body from the error response.
		/// A 429 gets its RetryTime from Retry-After, or 60 seconds if that header is absent. With
		/// no response at all (timeout, DNS failure) the cast yields null, and the catch reports
		/// ServiceUnavailable with the exception message.
		/// </summary>
		protected T ManageError<T>(WebException e, T result) where T : Result, new()
		{
			if (result == null)
			{
				result = new T();
			}

			try
			{
				using (WebResponse response = e.Response)
				{
					var httpResponse = (HttpWebResponse)response;
					result.status = httpResponse.StatusCode;
					if (httpResponse.StatusCode == (HttpStatusCode)429)
					{
						int? duration = HttpTools.GetHeaderInt(httpResponse, "Retry-After", null);
						if (!duration.HasValue)
						{
							duration = 60;
						}
						result.Limiting = new RateLimiting() { RetryTime = duration.Value };
					}
					using (Stream data = response.GetResponseStream())
					using (var reader = new StreamReader(data))
					{
						result.result = reader.ReadToEnd();
					}
				}
			}
			catch
			{
				result.status = HttpStatusCode.ServiceUnavailable;
				result.result = JsonConvert.SerializeObject(new Error(1, e.Message));
			}
			return result;
		}

		/// <summary>
		/// Limiting is set only when X-RateLimit-Limit is present. If X-RateLimit-Remaining is
		/// missing, Remaining becomes -1; for example, headers 100 and 37 give Limit 100 and
		/// Remaining 37.
		/// </summary>
		protected void BindLimit(HttpWebResponse response, Result result)
		{
			if (result == null || response == null)
			{
				return;
			}
			int? limit = HttpTools.GetHeaderInt(response, "X-RateLimit-Limit", null);
			int? remaining = HttpTools.GetHeaderInt(response, "X-RateLimit-Remaining", null);

			if (limit.HasValue)
			{
				result.Limiting = new RateLimiting() { Limit = limit.Value, Remaining = remaining.HasValue ? remaining.Value : -1 };
			}
		}
	}
}
