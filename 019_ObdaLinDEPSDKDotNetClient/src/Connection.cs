using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mime;
using System.Text;
using ObdaLin.DEP.SDK.DotNet.Client.Exceptions;
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;

namespace ObdaLin.DEP.SDK.DotNet.Client
{
	/// <summary>
	/// requête client/serveur (http/https)
	/// </summary>
	public class Connection
    {
        /// <summary>
        /// in case the api answer with Unauthorized, the error is throw as ApiException Error
        /// </summary>
        public static bool ThrowUnauthorized = false;

        /// <summary>
        /// fournir un timeout pour les requêtes de téléchargement et d'envoi
        /// </summary>
        public int? Timeout = null;
        /// <summary>
        /// infos d'une erreur provenant de l'api
        /// </summary>
        public Error Error;
        /// <summary>
        /// objet de connection http/https
        /// </summary>
        public Authentication Auth;

        /// <summary>
        /// constructeur open
        /// </summary>
        /// <param name="auth">objet de connection http/https</param>
        public Connection( Authentication auth)
		{
			this.Auth = auth;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
        }

		/// <summary>
		/// permet d'obtenir un token à partir d'un code (généré par le navigateur & AuthorizationProvider)
		/// </summary>
		/// <param name="host">adresse de l'API</param>
		/// <param name="client_id">identifieur</param>
		/// <param name="code"></param>
		/// <returns></returns>
		public static Authentication Get(string host, string client_id, string code)
		{
			if (string.IsNullOrEmpty(host)) return null;

			Authentication auth = null;

			JObject data = new JObject();
			data.Add("client_id", client_id);
			data.Add("code", code);
			data.Add("grant_type", "authorization_code");

			Connection cnx = new Connection(null);

			Result result = cnx.query("POST", new Uri(Url.AddSeparator(host) + "auth/token"), data, null, false);

			if (result.status == HttpStatusCode.OK)
			{
				AuthResponse response = result.Value<AuthResponse>();
				if (response != null)
				{
					auth = new Authentication(host, client_id, response.refresh_token);
					auth.access_token = response.access_token;
					auth.expiration = DateTime.Now.AddSeconds(response.expires_in - 10);
				}
			}
			return auth;
		}

		/// <summary>
		/// obtenir le statut de l'access_token (envoie une requête GET afin d'obtenir le statut)
		/// </summary>
		/// <param name="autoRefresh">si false, la requête ne sera pas currifiée et la connexion renvoiera une autorisation non valide (Unauthorized)</param>
		/// <returns></returns>
		public bool IsValid(bool autoRefresh = true)
        {
			if (Auth == null) return false;

			if (string.IsNullOrEmpty(Auth.grant_type))
				return true;

			if (!string.IsNullOrEmpty(Auth.grant_type) && Auth.grant_type.CompareTo("access_token") == 0)
				return false;

			if (string.IsNullOrEmpty(Auth.access_token) || Auth.expiration <= DateTime.Now)
				return false;

			Result r = null;
			if (autoRefresh)
                r = Query("GET", new Uri(Auth.host + "auth"));
			else
				r = query("GET", new Uri(Auth.host + "auth"), null, null, true);

            if (r.status == HttpStatusCode.OK)
                return true;

            return false;
        }

        /// <summary>
        /// démarrer la connexion
        /// </summary>
        /// <returns></returns>
        protected bool Start()
		{
			if (Auth == null) return false;
			if (!string.IsNullOrEmpty(Auth.grant_type) && Auth.grant_type.CompareTo("access_token") == 0)
				return false;
			Error = null;

			Result result = query("POST", new Uri(Auth.host + "auth/token"), Auth);

			if (result.status == HttpStatusCode.OK)
			{
				AuthResponse response = result.Value<AuthResponse>();
				if (response != null)
				{
					Auth.access_token = response.access_token;
					Auth.expiration = DateTime.Now.AddSeconds(response.expires_in - 10);
				}
				return true;
			}
			Error = result.Error();
            if (Error == null)
                Error = new Error(1, "Internal error, cannot establish a connection to the rest api.");

			return false;
		}

		/// <summary>
		/// actualisation de l'access_token
		/// </summary>
		/// <param name="force_refresh">force l'actualisation de l'access_token</param>
		/// <returns></returns>
		public bool Refresh(bool force_refresh = false)
        {
            if (Auth == null) return false;
			//refresh peut ne pas être nécessaire
			if (string.IsNullOrEmpty(Auth.grant_type)) 
				return true;

			if (force_refresh)
			{
				Auth.access_token = "";
				Auth.expiration = DateTime.Now;
			}

			if (!string.IsNullOrEmpty(Auth.access_token))
				if (Auth.expiration > DateTime.Now.AddSeconds(120))
					return true;
			return Start();
        }

        /// <summary>
        /// fermer la connexion, supprime le token côté serveur et local
        /// </summary>
        /// <returns></returns>
        public bool Close()
        {
            if (Auth == null) return false;
			Result r = this.Query("POST", new Uri(Auth.host + "auth/logout"));
			if (r.status == HttpStatusCode.OK || r.status == HttpStatusCode.Unauthorized || 
				r.status == HttpStatusCode.NoContent)
			{
				this.Auth.access_token = "";
				return true;
			}
			return false;
        }

        /// <summary>
        /// démarrer une requête
        /// </summary>
        /// <param name="method">méthode (POST, GET, PUT, DELETE, etc)</param>
        /// <param name="uri">adresse</param>
        /// <param name="data">objet même contenant des informations à fournir</param>
        /// <param name="headers">données afin de currifier la requête durant l'envoie de la requête</param>
        /// <returns></returns>
        public Result Query(string method, Uri uri, object data = null, System.Collections.Generic.Dictionary<string, string> headers = null)
        {
            Result r = this.query(method, uri, data, headers, true);
            if (r.status == HttpStatusCode.Unauthorized)
            {
                this.Refresh(true);
                r = this.query(method, uri, data, headers, true);
				if (r.status == HttpStatusCode.Unauthorized && Connection.ThrowUnauthorized)
					throw new ApiException(r.Error());
			}
            return r;
        }

        /// <summary>
        /// démarrer une requête de téléchargement
        /// </summary>
        /// <param name="method">méthode que l'on désire appliquer POST, PUT, DELETE, etc</param>
        /// <param name="uri">url h^te de l'API + la commande à envoyer</param>
        /// <param name="data">objet de type json permet à l'api de permettre de filtrer les données renvoyé sur un champ prédéfini</param>
        /// <returns></returns>
        public ResultByte Download(string method, Uri uri, object data = null)
        {
            ResultByte r = this.download(method, uri, data);
            if (r.status == HttpStatusCode.Unauthorized)
            {
                this.Refresh(true);
				r = this.download(method, uri, data);
                if (r.status == HttpStatusCode.Unauthorized && Connection.ThrowUnauthorized)
					throw new ApiException(r.Error());
			}
            return r;
        }

        /// <summary>
        /// démarrer une requête d'envoie
        /// </summary>
        /// <param name="method">méthode que l'on désire appliquer POST, PUT, DELETE, etc</param>
        /// <param name="uri">url h^te de l'API + la commande à envoyer</param>
        /// <param name="headers">en-têtes à rajouter à la requête</param>
		/// <param name="files">fichier à rajouter à la requête</param>
		/// <returns></returns>
		public Result Upload(string method, Uri uri, System.Collections.Generic.List<FileData> files, System.Collections.Generic.IDictionary<string, string> headers = null)
        {
            Result r = this.upload(method, uri, files, headers);
            if (r.status == HttpStatusCode.Unauthorized)
            {
                this.Refresh(true);
                r = this.upload(method, uri, files, headers);
                if (r.status == HttpStatusCode.Unauthorized && Connection.ThrowUnauthorized)
					throw new ApiException(r.Error());
			}
            return r;
        }

        /// <summary>
        /// démarrer une requête
        /// </summary>
        /// <param name="method">méthode (POST, GET, PUT, DELETE, etc)</param>
        /// <param name="uri">adresse</param>
        /// <param name="check_auth">tester si le token est valide</param>
        /// <param name="data">objet même contenant des informations à fournir</param>
        /// <param name="headers">données afin de currifier la requête durant l'envoie de la requête</param>
        /// <returns></returns>
        protected Result query(string method, Uri uri, object data, System.Collections.Generic.Dictionary<string, String> headers = null, bool check_auth = true)
        {
            if (check_auth && Auth == null)
				return new Result(HttpStatusCode.Unauthorized, Newtonsoft.Json.JsonConvert.SerializeObject(new Error(1, "Internal error, auth is empty.")));
            
            Result result;

			HttpWebRequest request = WebRequest.Create(uri) as HttpWebRequest;
			request.Method = method;
			request.ContentType = "application/json";

			//des informations sont absolument nécessaire
			if (check_auth)
			{
				if (!string.IsNullOrEmpty(Auth.access_token))
					request.Headers.Add(HttpRequestHeader.Authorization, ("Bearer " + Auth.access_token));
				if (!string.IsNullOrEmpty(Auth.client_id))
					request.Headers.Add("client_id", Auth.client_id);
			}

			// ajout d'headers si requis
			if (headers != null)
			{
				foreach (System.Collections.Generic.KeyValuePair<string, string> kvpair in headers)
				{
					request.Headers.Add(kvpair.Key, kvpair.Value);
				}
			}

			//corps de la requête
			if (data == null)
				request.ContentLength = 0;
			else
			{
				string json = Newtonsoft.Json.JsonConvert.SerializeObject(data);
				var textPayload = new UTF8Encoding().GetBytes(json);
				request.ContentLength = textPayload.Length;
				try
				{
					using (var stream = request.GetRequestStream())
					{
						if (stream == null)
							return new Result(HttpStatusCode.ServiceUnavailable, Newtonsoft.Json.JsonConvert.SerializeObject(new Error(1, "Internal error, cannot get request stream.")));
						stream.Write(textPayload, 0, textPayload.Length);
					}
				}
				catch
				{
					return new Result(HttpStatusCode.ServiceUnavailable, Newtonsoft.Json.JsonConvert.SerializeObject(new Error(1, "Internal error, cannot get request stream.")));
				}
			}

			//réception de la requête
			result = new Result();
            result.status = HttpStatusCode.ServiceUnavailable;
            result.result = "";

            try
            {
                HttpWebResponse httpResponse = (HttpWebResponse)request.GetResponse();
                result.status = httpResponse.StatusCode;

                using (Stream stream = httpResponse.GetResponseStream())
                {
                    StreamReader streamReader = new StreamReader(stream, Encoding.UTF8);
                    result.result = streamReader.ReadToEnd();
                }
            }
			catch (WebException e)
			{
				result = manageError(e, result);
			}
			catch (Exception e)
			{
				return new Result(HttpStatusCode.ServiceUnavailable, Newtonsoft.Json.JsonConvert.SerializeObject(new Error(1, e.Message)));
			}
			return result;
        }

        /// <summary>
        /// démarrer une requête de téléchargement
        /// </summary>
        /// <param name="method">méthode que l'on désire appliquer POST, PUT, DELETE, etc</param>
        /// <param name="uri">url h^te de l'API + la commande à envoyer</param>
        /// <param name="data">objet de type json permet à l'api de permettre de filtrer les données renvoyé sur un champ prédéfini</param>
        /// <returns></returns>
        protected ResultByte download(string method, Uri uri, object data = null)
        {
            if (Auth == null)
				return new ResultByte(HttpStatusCode.Unauthorized, Newtonsoft.Json.JsonConvert.SerializeObject(new Error(1, "Internal error, auth is empty.")));
			ResultByte result;

            HttpWebRequest request = WebRequest.Create(uri) as HttpWebRequest;
			request.Method = method;
			request.ContentType = "application/octet-stream";
            request.Headers.Add(HttpRequestHeader.Authorization, ("Bearer " + Auth.access_token));
			request.Headers.Add("client_id", Auth.client_id);
			if (this.Timeout != null)
				request.Timeout = this.Timeout.Value;

            //corps de la requête
            if (data == null)
                request.ContentLength = 0;
            else
            {
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(data);
                var textPayload = new UTF8Encoding().GetBytes(json);
                request.ContentLength = textPayload.Length;
                try
                {
                    using (var stream = request.GetRequestStream())
                    {
                        if (stream == null)
                            return new ResultByte(HttpStatusCode.ServiceUnavailable, Newtonsoft.Json.JsonConvert.SerializeObject(new Error(1, "Internal error, cannot get request stream.")));
                        stream.Write(textPayload, 0, textPayload.Length);
                    }
                }
                catch
                {
                    return new ResultByte(HttpStatusCode.ServiceUnavailable, Newtonsoft.Json.JsonConvert.SerializeObject(new Error(1, "Internal error, cannot get request stream.")));
                }
            }

			//réception de la requête
			result = null;

            try
            {
                HttpWebResponse httpResponse = (HttpWebResponse)request.GetResponse();
                if (httpResponse.StatusCode == HttpStatusCode.OK)
                {
                    int contentLength = (int)Math.Max(httpResponse.ContentLength, 0);

                    using (Stream stream = httpResponse.GetResponseStream())
                    {
                        byte[] buffer = new byte[contentLength > 0 ? contentLength : 1024];
						using (MemoryStream ms = new MemoryStream())
						{
							int read;
							while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
							{
								ms.Write(buffer, 0, read);
							}
							result = new ResultByte(httpResponse.StatusCode, ms.ToArray());
							try
							{
								ContentDisposition contentDisposition = new ContentDisposition(httpResponse.Headers["Content-Disposition"]);
								if (contentDisposition != null)
									result.filename = GetNameFromContentHeader(contentDisposition.FileName);
								result.content_type = httpResponse.Headers["Content-Type"];
							}
							catch { }
						}
                    }
                }
                else
                    result = new ResultByte(httpResponse.StatusCode, new byte[0]);
            }
            catch (WebException we)
            {
                result = manageError(we, result);
            }
            catch (Exception e)
            {
                return new ResultByte(HttpStatusCode.ServiceUnavailable, Newtonsoft.Json.JsonConvert.SerializeObject(new Error(1, e.Message)));
            }
			return result;
        }

        protected static string GetNameFromContentHeader(string value)
		{
			const string encodingData = "=?utf-8?B?";
			if (!string.IsNullOrEmpty(value))
			{
				int startIndex = value.IndexOf(encodingData);
				if (startIndex == 0)
				{
					const string stop = "?=";
					if (value.IndexOf(stop) > startIndex)
					{
						startIndex += encodingData.Length;
						value = value.Substring(startIndex, value.Length - (startIndex + stop.Length));
						byte[] buffer = System.Convert.FromBase64String(value);
						return Encoding.UTF8.GetString(buffer);
					}
				}
			}
			return value;
		}

		/// <summary>
		/// démarrer une requête d'envoie
		/// </summary>
		/// <param name="method">méthode que l'on désire appliquer POST, PUT, DELETE, etc</param>
		/// <param name="uri">url h^te de l'API + la commande à envoyer</param>
		/// <param name="headers">en-têtes à rajouter à la requête</param>
		/// <param name="files">fichier à rajouter à la requête</param>
		/// <returns></returns>
		protected Result upload(string method, Uri uri, System.Collections.Generic.List<FileData> files, System.Collections.Generic.IDictionary<string, string> headers = null)
		{
			if (Auth == null)
				return new Result(HttpStatusCode.Unauthorized, Newtonsoft.Json.JsonConvert.SerializeObject(new Error(1, "Internal error, auth is empty.")));

			string boundary = string.Format("----------{0:N}", Guid.NewGuid());
			string contentType = "multipart/form-data; boundary=" + boundary;
			byte[] formData = GetMultipartFormData(files, boundary);

			HttpWebRequest request = WebRequest.Create(uri) as HttpWebRequest;
			request.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + this.Auth.access_token);
			request.Headers.Add("client_id", this.Auth.client_id);
			if (headers != null)
				for (int i = 0; i < headers.Keys.Count; ++i)
					request.Headers.Add(headers.Keys.ElementAt(i), headers[headers.Keys.ElementAt(i)]);

			request.Method = method;
			request.ContentType = contentType;
			request.CookieContainer = new CookieContainer();
			request.ContentLength = formData.Length;
			if (this.Timeout != null)
				request.Timeout = this.Timeout.Value;

			try
			{
				using (Stream s = request.GetRequestStream())
				{
					if (s == null)
						return new ResultByte(HttpStatusCode.ServiceUnavailable, Newtonsoft.Json.JsonConvert.SerializeObject(new Error(1, "Internal error, cannot get request stream.")));
					s.Write(formData, 0, formData.Length);
				}
			}
			catch
			{
				return new ResultByte(HttpStatusCode.ServiceUnavailable, Newtonsoft.Json.JsonConvert.SerializeObject(new Error(1, "Internal error, cannot get request stream.")));
			}

			//réception de la requête
			Result result = new Result();
			result.status = HttpStatusCode.ServiceUnavailable;
			result.result = "";

			try
			{
				HttpWebResponse httpResponse = (HttpWebResponse)request.GetResponse();
				result.status = httpResponse.StatusCode;

				using (Stream stream = httpResponse.GetResponseStream())
				{
					StreamReader streamReader = new StreamReader(stream, Encoding.UTF8);
					result.result = streamReader.ReadToEnd();
				}
			}
			catch (WebException we)
			{
				result = manageError(we, result);
			}
			catch (Exception e)
			{
				return new ResultByte(HttpStatusCode.ServiceUnavailable, Newtonsoft.Json.JsonConvert.SerializeObject(new Error(1, e.Message)));
			}

			return result;
		}

		/// <summary>
		/// récupération de l'erreur côté serveur
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="e">WebException</param>
		/// <param name="result">résultat</param>
		/// <returns>T result</returns>
		protected T manageError<T>(WebException e, T result) where T : Result, new()
        {
            if (result == null) result = new T();
            try
            {
                using (WebResponse response = e.Response)
                {
                    HttpWebResponse httpResponse = (HttpWebResponse)response;
                    result.status = httpResponse.StatusCode;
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
                result.result = Newtonsoft.Json.JsonConvert.SerializeObject(new Error(1, e.Message));
            }
            return result;
        }

		/// <summary>
		/// génera un stream permettant le contenu de la requête
		/// </summary>
		/// <param name="files">liste des fichiers</param>
		/// <param name="boundary"></param>
		/// <returns></returns>
		public static byte[] GetMultipartFormData(System.Collections.Generic.List<FileData> files, string boundary)
		{
			Stream formDataStream = new MemoryStream();
			bool needsCLRF = false;
			for (int i = 0; i < files.Count; ++i)
			{
				if (needsCLRF)
					formDataStream.Write(Encoding.UTF8.GetBytes("\r\n"), 0, Encoding.UTF8.GetByteCount("\r\n"));
				needsCLRF = true;

				var file = files[i];

				string headerdata = "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + file.name + "\";";
				if (file.headers != null)
					for (int j = 0; j < file.headers.Keys.Count; ++j)
					{
						string key = file.headers.Keys.ElementAt(j);
						headerdata += " " + key + "=\"" + file.headers[key] + "\";";
					}
				headerdata += " filename=\"" + file.name + "\"\r\nContent-Type: application/octet-stream\r\n\r\n";
				formDataStream.Write(Encoding.UTF8.GetBytes(headerdata), 0, Encoding.UTF8.GetByteCount(headerdata));

				formDataStream.Write(file.data, 0, file.data.Length);
			}

			string footer = "\r\n--" + boundary + "--\r\n";
			formDataStream.Write(Encoding.UTF8.GetBytes(footer), 0, Encoding.UTF8.GetByteCount(footer));

			formDataStream.Position = 0;
			byte[] formData = new byte[formDataStream.Length];
			formDataStream.Read(formData, 0, formData.Length);
			formDataStream.Close();
			return formData;
		}
	}
}
