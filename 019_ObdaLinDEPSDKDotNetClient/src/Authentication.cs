using System;
using System.Linq;

namespace ObdaLin.DEP.SDK.DotNet.Client
{
	/// <summary>
	/// informations relatives à l'authentification de l'utilisateur
	/// </summary>
	public class Authentication
    {
        /// <summary>
        /// autorisation type, (access_token or password)
        /// </summary>
        public string grant_type = "password";
        /// <summary>
        /// adresse de base de l'API
        /// </summary>
        public string host;
        /// <summary>
        /// nom d'utilisateur
        /// laisser vide pour utilisation de l'API avec un access_token
        /// </summary>
        public string username;
        /// <summary>
        /// mot de passe de l'utilisateur
        /// laisser vide pour utilisation de l'API avec un access_token
        /// </summary>
        public string password;
        /// <summary>
        /// identifiant de l'API
        /// </summary>
        public string client_id;
        /// <summary>
        /// token d'authentification envoyé par l'API afin de currifier chaque requête
        /// </summary>
        public string access_token;
        /// <summary>
        /// token de refresh envoyé par l'API pour générer de nouvelles demandes d'access_token
        /// </summary>
        public string refresh_token;
        /// <summary>
        /// contient la date de validité de l'access_token
        /// </summary>
        public DateTime expiration;

        /// <summary>
        /// construct
        /// </summary>
        public Authentication() { }

        /// <summary>
        /// connexion à l'API dans un contexte utilisateur (client_id/username/password)
        /// plus d'info, documentation Swagger depuis l'adresse host/swagger/index.html
        /// </summary>
        /// <param name="host">adresse de base de l'API</param>
        /// <param name="client_id">identifiant de l'API</param>
        /// <param name="username">nom d'utilisateur</param>
        /// <param name="password">mot de passe de l'utilisateur</param>
        public Authentication(string host, string client_id, string username, string password)
        {
            this.host = host;
            this.username = username;
            this.password = password;
            grant_type = "password";
            this.client_id = client_id;

            if (!string.IsNullOrEmpty(this.host))
                if (this.host[this.host.Length - 1] != '/')
                    this.host += "/";
        }

        /// <summary>
        /// connexion à l'API dans un contexte utilisateur (client_id/access_token)
        /// plus d'info, documentation Swagger depuis l'adresse host/swagger/index.html
        /// </summary>
        /// <param name="host">adresse de base de l'API</param>
        /// <param name="client_id">identifiant de l'API</param>
        public Authentication(string host, string client_id)
        {
            this.host = host;
            grant_type = String.Empty;
            this.client_id = client_id;

            if (!string.IsNullOrEmpty(this.host))
                if (this.host[this.host.Length - 1] != '/')
                    this.host += "/";
        }

        /// <summary>
        /// connexion à l'API dans un contexte utilisateur (client_id/refresh_token)
        /// plus d'info, documentation Swagger depuis l'adresse host/swagger/index.html
        /// </summary>
        /// <param name="host">adresse de base de l'API</param>
        /// <param name="client_id">identifiant de l'API</param>
        /// <param name="refresh_token">token d'actualisation</param>
        public Authentication(string host, string client_id, string refresh_token)
        {
            this.host = host;
            this.refresh_token = refresh_token;
            grant_type = "refresh_token";
            this.client_id = client_id;

            if (!string.IsNullOrEmpty(this.host))
                if (this.host[this.host.Length - 1] != '/')
                    this.host += "/";
        }

        /// <summary>
        /// utiliser un access_token existant
        /// </summary>
        /// <param name="accessToken">access_token</param>
        /// <param name="expirationTime">date et heure de validité du token (DateTime)</param>
        /// <returns></returns>
        public Authentication SetAccessToken(string accessToken, DateTime expirationTime)
        {
            this.access_token = accessToken;
            this.expiration = expirationTime;
            grant_type = "access_token";
            return this;
        }
    }

    /// <summary>
    /// Objet permettant de l'utilisateur de s'authentifier en utilisant le navigateur
    /// </summary>
    public class AuthorizationProvider
    {
        /// <summary>
        /// déclenché à chaque requête pour générer manuellement une page html en fonction d'une erreur provenant de l'API
        /// </summary>
        /// <param name="sender">permet d'accéder à toutes les infos relatives a cet objet telles que l'adresse local d'écoute AuthorizationProvider.Url</param>
        /// <param name="error">informations relatives à l'erreur (code,message en rapport avec l'erreur)</param>
        /// <returns></returns>
        public delegate byte[] OnErrorHtmlRequest(object sender, OM.Error error);
        /// <summary>
        /// déclenché à chaque authentification d'un utilisteur avec succès depuis le navigateur
        /// il est possible de retourner un retourner tjr quelque chose (html, image, etc)
        /// </summary>
        /// <param name="sender">permet d'accéder à toutes les infos relatives a cet objet telles que l'adresse local d'écoute AuthorizationProvider.Url</param>
        /// <param name="auth">le token nouvellement généré pour se connecter à l'API</param>
        /// <returns></returns>
        public delegate byte[] OnSuccessHtmlRequest(object sender, Authentication auth);
        /// <summary>
        /// déclenché à chaque authentification d'un utilisteur avec succès depuis le navigateur
        /// </summary>
        /// <param name="sender">permet d'accéder à toutes les infos relatives a cet objet telles que l'adresse local d'écoute AuthorizationProvider.Url</param>
        /// <param name="auth">le token nouvellement généré pour se connecter à l'API</param>
        public delegate void OnAuthorization(object sender, Authentication auth);
        /// <summary>
        /// déclenché à chaque authentification d'un utilisteur avec échec depuis le navigateur
        /// </summary>
        /// <param name="sender">permet d'accéder à toutes les infos relatives a cet objet telles que l'adresse local d'écoute AuthorizationProvider.Url</param>
        /// <param name="error">informations de l'erreur</param>
        public delegate void OnAuthorizationError(object sender, OM.Error error);
        /// <summary>
        /// déclenché à chaque authentification d'un utilisteur avec succès depuis le navigateur
        /// </summary>
        public event OnAuthorization AuthorizationDone;
        /// <summary>
        /// déclenché à chaque authentification d'un utilisteur avec une erreur depuis le navigateur
        /// </summary>
        public event OnAuthorizationError AuthorizationError;
        /// <summary>
        /// déclenché à chaque requête pour générer manuellement une page html en fonction d'une erreur provenant de l'API
        /// </summary>
        public event OnErrorHtmlRequest OnErrorHtmlRequested;
        /// <summary>
        /// déclenché à chaque authentification d'un utilisteur avec succès depuis le navigateur
        /// permet de retourner au navigateur le contenu à afficher (html, image, etc)
        /// </summary>
        public event OnSuccessHtmlRequest OnSuccessHtmlRequested;

        /// <summary>
        /// adresse d'écoute de l'authentifieur sous la forme http://127.0.0.1:port/
        /// </summary>
        public string Url
        {
            get
            {
                return "http://127.0.0.1:" + this._port + "/";
            }
        }

        /// <summary>
        /// thread d'écoute locale
        /// </summary>
        protected System.Threading.Thread _thread;
        /// <summary>
        /// clas d'écoute locale pour recevoir l'access_token depuis le naviguateur
        /// </summary>
        protected System.Net.HttpListener _listener;
        /// <summary>
        /// booleen pour savoir si le thread a démarré ou non
        /// </summary>
        protected bool _isRun = true;
        /// <summary>
        /// adresse de base de l'API
        /// </summary>
        protected string _hostApi;
        /// <summary>
        /// adresse de la page d'authentification
        /// </summary>
        protected string _hostLogin;
        /// <summary>
        /// identifieur
        /// </summary>
        protected string _clientId;
        /// <summary>
        /// port d'écoute pour permettre à l'API de transférer le token
        /// </summary>
        protected int _port;

        /// <summary>
        /// période de validité transmise à la page d'authentification - [ :d (jours) | :m (mois) | :y (années) ]
        /// </summary>
        public string ValidityPeriod;
        /// <summary>
        /// adresse html à fournir au navigateur à chaque redirection en cas de succès - version manuelle ou customisé
        /// l'évènement OnSuccessHtmlRequested sera déclenché à la place de cette propriété
        /// </summary>
        public string OnSuccessHtmlPath;
        /// <summary>
        /// adresse html à fournir au navigateur à chaque redirection - version manuelle ou customisé
        /// l'évènement OnErrorHtmlRequested sera déclenché à la place de cette propriété
        /// </summary>
        public string OnErrorHtmlPath;
        /// <summary>
        /// la redirection en cas de succès permet de renvoyer le résultat obtenu par la connection (callback) 
        /// </summary>
        public string CallbackUri = "";

        /// <summary>
        /// Objet permettant de l'utilisateur de s'authentifier en utilisant le navigateur
        /// </summary>
        /// <param name="apiHost">host de base de l'api</param>
        /// <param name="loginHost">web host pour afficher le login utilisateur</param>
        /// <param name="clientId">identifieur</param>
        /// <param name="port">port d'écoute pour permettre à l'API de transférer le token</param>
        public AuthorizationProvider(string apiHost, string loginHost, string clientId, int port = 0)
        {
            this._hostApi = apiHost;
            this._hostLogin = loginHost;
            this._port = port;
            this._clientId = clientId;
        }

        /// <summary>
        /// démarrer le lancement de la page d'authentification
        /// </summary>
        /// <returns></returns>
        public bool Start()
        {
            if (string.IsNullOrEmpty(_hostApi)) return false;
            if (string.IsNullOrEmpty(_hostLogin)) return false;

            if (_port == 0)
            {
                var l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
                l.Start();
                _port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
                l.Stop();
            }

            _listener = new System.Net.HttpListener();
            _listener.Prefixes.Add(Url);
            _listener.Start();

            _thread = new System.Threading.Thread(Listen);
            _thread.Start();
            string host = _hostLogin;
            if (!host.Contains('?'))
                host += "?";
            else
                host += "&";
            host += "redirect_uri=" + Url + "&client_id=" + _clientId;
            if (!string.IsNullOrEmpty(ValidityPeriod))
                host += $"&validity_period={ValidityPeriod}";
            if (!string.IsNullOrEmpty(this.CallbackUri))
                host += $"&callback_uri={CallbackUri}";
            System.Diagnostics.Process.Start(host);
            return true;
        }

        /// <summary>
        /// arrêter l'écoute en cas d'inactivité
        /// </summary>
        public void Stop()
        {
            if (_isRun)
            {
                this._isRun = false;
                _listener.Stop();
            }
        }

        /// <summary>
        /// écoute locale pour transfert de l'access_token depuis le web login vers cette class
        /// </summary>
		protected void Listen()
        {
            while (_isRun)
            {
                try
                {
                    System.Net.HttpListenerContext context = _listener.GetContext();
                    Manage(context);
                }
                catch
                {
                    continue;
                }
                return;
            }
        }

        /// <summary>
        /// vérifie s'il y a une erreur renvoyée par l'API
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        protected OM.Error GetError(System.Net.HttpListenerRequest request)
        {
            if (request != null)
            {
                string error_code = request.QueryString["error_code"];
                string error_message = request.QueryString["error_message"];

                if (!string.IsNullOrEmpty(error_code))
                    if (error_code.CompareTo("0") != 0)
                    {
                        OM.Error e = new OM.Error { error_message = error_message };
                        if (int.TryParse(error_code, out int errorCode))
                            e.error_code = errorCode;
                        return e;
                    }
            }
            return null;
        }

        /// <summary>
        /// lecture du fichier html/image ... à afficher à l'utilisateur
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        protected byte[] GetHtml(string path)
        {
            if (System.IO.File.Exists(path))
            {
                try { return System.IO.File.ReadAllBytes(path); }
                catch { }
            }

            return null;
        }

        /// <summary>
        /// transfère d'information vers le client (navigateur) après authentification effectuée
        /// </summary>
        /// <param name="context"></param>
        /// <param name="data"></param>
        protected void Respond(System.Net.HttpListenerContext context, byte[] data)
        {
            if (data != null)
            {
                context.Response.ContentType = "text/html";
                context.Response.StatusCode = (int)System.Net.HttpStatusCode.OK;
                context.Response.ContentLength64 = data.Length;
                System.IO.Stream s = context.Response.OutputStream;
                s.Write(data, 0, data.Length);
                s.Close();
                context.Response.OutputStream.Close();
            }
        }

        /// <summary>
        /// génération de la réponse html/image/... pour le client (après erreur)
        /// </summary>
        /// <param name="error"></param>
        /// <returns></returns>
        protected byte[] GetErrorHtmlByte(OM.Error error)
        {
            if (OnErrorHtmlRequested != null)
                return OnErrorHtmlRequested(this, error);
            if (!string.IsNullOrEmpty(OnErrorHtmlPath))
                return GetHtml(OnErrorHtmlPath);
            return null;
        }

        /// <summary>
        /// génération de la réponse html/image/... pour le client (après succès)
        /// </summary>
        /// <param name="auth"></param>
        /// <returns></returns>
        protected byte[] GetSuccessHtmlByte(Authentication auth)
        {
            if (OnSuccessHtmlRequested != null)
                return OnSuccessHtmlRequested(this, auth);
            if (!string.IsNullOrEmpty(OnSuccessHtmlPath))
                return GetHtml(OnSuccessHtmlPath);
            return null;
        }

        /// <summary>
        /// lancement des évènements permettant à l'utilisateur de customiser les infos renvoyées au navigateur
        /// il est possible de personnaliser cette fonction afin de retourner par exemple ses propres html customisé
        /// </summary>
        /// <param name="context"></param>
        protected virtual void Manage(System.Net.HttpListenerContext context)
        {
            System.Net.HttpListenerRequest request = context.Request;

            OM.Error error = GetError(request);
            if (error != null)
            {
                Respond(context, GetErrorHtmlByte(error));
                AuthorizationError(this, error);
                return;
            }

            string code = request.QueryString["code"];
            _ = request.QueryString["client_id"];

            if (AuthorizationDone != null)
            {
                Authentication auth = null;
                if (!string.IsNullOrEmpty(code))
                    auth = Connection.Get(this._hostApi, this._clientId, code);

                Respond(context, GetSuccessHtmlByte(auth));
                AuthorizationDone(this, auth);
            }
        }
    }
}
