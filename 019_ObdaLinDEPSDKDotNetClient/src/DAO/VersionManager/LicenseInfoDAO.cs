/*
 * Reads and writes LicenseInfo records under the version manager plugin's licenseinfos resource.
 * Records can be fetched by serial or by license id, updated by their own id, or created. URLs are
 * built with the Url(connection, relative path) constructor, which receives the connection itself
 * rather than a host string assembled here. Each call resets the error state, sends one request,
 * and on an unexpected status records r.Error() in Error and returns null or false.
 */
using Newtonsoft.Json.Linq;
using System.Net;
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.OM.VersionManager;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;

namespace ObdaLin.DEP.SDK.DotNet.Client.DAO.VersionManager
{
    /// <summary>
    /// 
    /// </summary>
    public class LicenseInfoDAO : IDAO
    {
        /// <summary>
        /// 
        /// </summary>
        /// <param name="connection"></param>
        public LicenseInfoDAO(Connection connection) : base(connection)
        {
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="serial"></param>
        /// <returns></returns>
        public LicenseInfo GetBySerial(string serial)
        {
            // An empty serial returns null with no request, leaving Error untouched.
            if(string.IsNullOrEmpty(serial)) return null;
            Url url = new Url(connection, $"plugins/versionmanager/licenseinfos/serial/{serial}");
            
            resetError();
            Result r = connection.Query("GET", url.ToUri(), null);
            if (r.status == HttpStatusCode.OK)
                return r.Value<LicenseInfo>();
            else
                Error = r.Error();
            return null;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="licenseId"></param>
        /// <returns></returns>
        public LicenseInfo GetByLicense(string licenseId)
        {
            // An empty license id likewise returns null early. Otherwise the id goes in the path
            // under licenses/, not in the query string.
            if(string.IsNullOrEmpty(licenseId)) return null;
            Url url = new Url(connection, $"plugins/versionmanager/licenseinfos/licenses/{licenseId}");
            
            resetError();
            Result r = connection.Query("GET", url.ToUri(), null);
            if (r.status == HttpStatusCode.OK)
                return r.Value<LicenseInfo>();
            else
                Error = r.Error();
            return null;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="infos"></param>
        /// <returns></returns>
        public bool Update(LicenseInfo infos)
        {
            // A null record returns false. Otherwise the whole object is the PUT body and its id
            // chooses the path, so id must be set. Success is 204 NoContent only.
            if(infos == null) return false;

            Url url = new Url(connection, $"plugins/versionmanager/licenseinfos/{infos.id}");

            resetError();
            Result r = connection.Query("PUT", url.ToUri(), infos);
            if (r.status == HttpStatusCode.NoContent)
                return true;
            else
                Error = r.Error();
            return false;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="infos"></param>
        /// <returns></returns>
        public LicenseInfo Create(LicenseInfo infos)
        {
            // The full object is POSTed, and on 201 Created the method returns the server's
            // version deserialized from the response rather than the object passed in.
            Url url = new Url(connection, $"plugins/versionmanager/licenseinfos");

            resetError();
            Result r = connection.Query("POST", url.ToUri(), infos);
            if (r.status == HttpStatusCode.Created)
                return r.Value<LicenseInfo>();
            else
                Error = r.Error();
            return null;
        }
    }
}
