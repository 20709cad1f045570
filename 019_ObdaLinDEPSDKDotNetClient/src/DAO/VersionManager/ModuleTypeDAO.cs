/*
 * Manages version manager module types under plugins/versionmanager/modulestypes: lookup by
 * reference, a paged listing optionally filtered by product type, update and create. The class
 * shares its name with DAO.ModuleTypeDAO but lives in the VersionManager namespace and works on
 * OM.VersionManager.ModuleType, which the using alias selects. Each call resets the error state
 * and sends one request through the connection. It returns the deserialized body, true, null or
 * false according to the status.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Net;
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.OM.VersionManager;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;
using ModuleType = ObdaLin.DEP.SDK.DotNet.Client.OM.VersionManager.ModuleType;

namespace ObdaLin.DEP.SDK.DotNet.Client.DAO.VersionManager
{
    /// <summary>
    /// 
    /// </summary>
    public class ModuleTypeDAO : IDAO
    {
        /// <summary>
        /// 
        /// </summary>
        /// <param name="connection"></param>
        public ModuleTypeDAO(Connection connection) : base(connection)
        {
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="reference"></param>
        /// <returns></returns>
        public ModuleType GetByReference(string reference)
        {
            // An empty reference returns null with no request and without resetting Error.
            if(string.IsNullOrEmpty(reference)) return null;
            Url url = new Url(connection, $"plugins/versionmanager/modulestypes/reference/{reference}");
            
            resetError();
            Result r = connection.Query("GET", url.ToUri(), null);
            if (r.status == HttpStatusCode.OK)
                return r.Value<ModuleType>();
            else
                Error = r.Error();
            return null;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="page"></param>
        /// <param name="per_page"></param>
        /// <param name="productType"></param>
        /// <returns></returns>
        public List<ModuleType> List(int page, int per_page, Product.ProductType? productType = null)
        {
            Url url = new Url(connection, $"plugins/versionmanager/modulestypes");
            // Unlike the module listing, this call sends no license or sort parameter, only page,
            // per_page and optionally product_type.
            url.Add("page", page)
                .Add("per_page", per_page);
            // product_type goes as the enum's underlying integer, and only when a value is given.
            if(productType.HasValue)
                url.Add("product_type", (int)productType);

            resetError();
            Result r = connection.Query("GET", url.ToUri(), null);
            if (r.status == HttpStatusCode.OK)
                return r.Value<List<ModuleType>>();
            else
                Error = r.Error();
            return null;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool Update(ModuleType type)
        {
            // A null type returns false. Its id forms the path, the whole object is the PUT body,
            // and 204 NoContent is the only success.
            if(type == null) return false;

            Url url = new Url(connection, $"plugins/versionmanager/modulestypes/{type.id}");

            resetError();
            Result r = connection.Query("PUT", url.ToUri(), type);
            if (r.status == HttpStatusCode.NoContent)
                return true;
            else
                Error = r.Error();
            return false;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public ModuleType Create(ModuleType type)
        {
            // The object is POSTed, and the 201 Created body is returned as a new ModuleType
            // instead of the one passed in.
            Url url = new Url(connection, $"plugins/versionmanager/modulestypes");

            resetError();
            Result r = connection.Query("POST", url.ToUri(), type);
            if (r.status == HttpStatusCode.Created)
                return r.Value<ModuleType>();
            else
                Error = r.Error();
            return null;
        }
    }
}
