using System;
using System.Collections.Generic;
using ObdaLin.DEP.SDK.DotNet.Client.DAO;

namespace ObdaLin.DEP.SDK.DotNet.Client
{
	/// <summary>
	/// factory pour l'accès au différents DAO de l'API
	/// </summary>
	public class Factory
    {
		protected List<IDAO> _dao;

		/// <summary>
		/// connexion HTTP/HTTPS nécessaire afin de communiquer avec l'API
		/// </summary>
		public Connection Connection;

		/// <summary>
		/// obtenir le DAO fourni en parametre admin DAO
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <returns></returns>
		public T Get<T>() where T : IDAO
		{
			for (int i = 0; i < _dao.Count; i++)
				if (_dao[i] is T)
					return (T)_dao[i];

			T r = (T)Activator.CreateInstance(typeof(T), new object[] { this.Connection });
			_dao.Add(r);
			return r;
		}

		/// <summary>
		/// constructeur
		/// </summary>
		/// <param name="auth">objet qui contient les informations nécessaire à la connexion et afin de currifier chaque requête</param>
		public Factory(Authentication auth)
        {
            this.Connection = new Connection(auth);
            this._dao = new List<IDAO>();
        }

        /// <summary>
        /// constructeur
        /// </summary>
        /// <param name="connection">connexion existante utilisée pour communiquer avec l'API</param>
        public Factory(Connection connection)
        {
            this.Connection = connection;
            this._dao = new List<IDAO>();
        }

		/// <summary>
		/// rafraichir la connexion (demande un nouveau token)
		/// </summary>
		/// <param name="force_refresh">actualise l'access_token peut importe sa validité</param>
		/// <returns></returns>
		public bool Refresh(bool force_refresh = false)
		{
			return this.Connection.Refresh(force_refresh);
		}

		/// <summary>
		/// fermer la connexion d'accès à l'API
		/// </summary>
		/// <returns></returns>
		public bool Close()
		{
			if (this.Connection == null) return false;
			return this.Connection.Close();
		}
	}
}
