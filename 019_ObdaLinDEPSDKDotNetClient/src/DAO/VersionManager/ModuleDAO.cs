/*
 * Manages version manager modules under plugins/versionmanager/modules: lookup by reference within
 * a license, paged listing, update, create and delete. The using alias fixes Module to the type in
 * OM.VersionManager. Every call builds its URL from the connection and resets the error state. It
 * then sends one request and maps the expected status (200, 201 or 204) to a result, storing
 * r.Error() in Error for any other status.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Net;
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.OM.VersionManager;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;
using Module = ObdaLin.DEP.SDK.DotNet.Client.OM.VersionManager.Module;

namespace ObdaLin.DEP.SDK.DotNet.Client.DAO.VersionManager
{
    /// <summary>
    /// 
    /// </summary>
    public class ModuleDAO : IDAO
    {
        /// <summary>
        /// 
        /// </summary>
        /// <param name="connection"></param>
        public ModuleDAO(Connection connection) : base(connection)
        {
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="reference"></param>
        /// <returns></returns>
        public Module GetByReference(string reference, string licenseId)
        {
            // Only reference is checked, and an empty one returns null with no request. licenseId
            // is passed to the query unchecked.
            if(string.IsNullOrEmpty(reference)) return null;
            Url url = new Url(connection, $"plugins/versionmanager/modules/reference/{reference}");
            url.Add("license_id", licenseId);

            resetError();
            Result r = connection.Query("GET", url.ToUri(), null);
            if (r.status == HttpStatusCode.OK)
                return r.Value<Module>();
            else
                Error = r.Error();
            return null;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="licenseId"></param>
        /// <param name="per_page"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public List<Module> List(string licenseId, int page, int per_page, string sort = "reference", Product.ProductType? product = null)
        {
            Url url = new Url(connection, $"plugins/versionmanager/modules");
            url.Add("license_id", licenseId);
            // page and per_page are always sent, and sort defaults to "reference".
            url.Add("page", page)
                .Add("per_page", per_page)
                .Add("sort", sort);
            // product_type is sent as the enum's underlying integer, not its name, and only when a
            // value is given.
            if(product.HasValue)
                url.Add("product_type", (int)product);

            resetError();
            Result r = connection.Query("GET", url.ToUri(), null);
            if (r.status == HttpStatusCode.OK)
                return r.Value<List<Module>>();
            else
                Error = r.Error();
            return null;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="module"></param>
        /// <returns></returns>
        public bool Update(Module module)
        {
            // A null module returns false. module.id chooses the path and the whole object is the
            // PUT body.
            if(module == null) return false;

            Url url = new Url(connection, $"plugins/versionmanager/modules/{module.id}");

            resetError();
            Result r = connection.Query("PUT", url.ToUri(), module);
            if (r.status == HttpStatusCode.NoContent)
                return true;
            else
                Error = r.Error();
            return false;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="module"></param>
        /// <returns></returns>
        public Module Create(Module module)
        {
            // The object is POSTed, and on 201 Created the deserialized response is returned as a
            // new Module.
            Url url = new Url(connection, $"plugins/versionmanager/modules");

            resetError();
            Result r = connection.Query("POST", url.ToUri(), module);
            if (r.status == HttpStatusCode.Created)
                return r.Value<Module>();
            else
                Error = r.Error();
            return null;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="module"></param>
        /// <returns></returns>
        public bool Delete(Module module)
        {
            // Delete sends no body and needs only module.id. 204 NoContent is the only success, so
            // any other status, including 404, returns false with Error set.
            if(module == null) return false;

            Url url = new Url(connection, $"plugins/versionmanager/modules/{module.id}");

            resetError();
            Result r = connection.Query("DELETE", url.ToUri(), null);
            if (r.status == HttpStatusCode.NoContent)
                return true;
            else
                Error = r.Error();
            return false;
        }
    }
}
