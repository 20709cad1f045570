using PrineRex;
using PrineRex.DAO;
using PrineRex.OM;
using PrineRex.Tools;
using AlveTra.OM;
using System;
using System.Net;

namespace AlveTra.DAO
{
    /// <summary>
    /// Class SettingsDAO.
    /// </summary>
    public class SettingsDAO : IDAO
    {
        /// <summary>
        /// Instantiates a new instance of the SettingsDAO class.
        /// </summary>
        /// <param name="connection"> Connection with API Client librabry.</param>
        public SettingsDAO(Connection connection) : base(connection)
        {
        }

        /// <summary>
        /// Get the settings of the module.
        /// </summary>
        /// <param name="module_id">UID of the module.</param>
        /// <returns>Setting object</returns>
        public Settings Get(string module_id)
        {
            // An empty id returns null before resetError runs, so Error may still hold an earlier
            // call's error rather than describing this one.
            if (String.IsNullOrEmpty(module_id))
            {
                return null;
            }
            // module_id is appended to the path without escaping, so it must already be safe to
            // use in a URL.
            Url vurl = new Url(connection.Auth.host + "plugins/peppol/codabox/settings/" + module_id);
            resetError();
            Result vresult = connection.Query("GET", vurl.ToUri());
            if (vresult.status == HttpStatusCode.OK)
            {
                return vresult.Value<Settings>();
            }
            else
            {
                // A failed request also gives null, like an empty id, but only this branch sets
                // Error.
                Error = vresult.Error();
                return null;
            }
        }
    }
}
