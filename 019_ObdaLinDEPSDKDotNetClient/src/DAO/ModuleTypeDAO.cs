/*
 * Reads module types from the server's modulestypes resource, either one by id, one by code, or a
 * filtered page of them. Each method builds a Url from the connection's host, clears the inherited
 * error state, sends a GET through the shared Connection and deserializes the body only on 200 OK.
 * Any other status returns null and stores the server's error in Error, so callers check Error to
 * tell a failed request from a missing value.
 */
using System.Collections.Generic;
using System.Net;
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;

namespace ObdaLin.DEP.SDK.DotNet.Client.DAO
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
        /// <param name="type_id"></param>
        /// <returns></returns>
        public ModuleType Get(string type_id)
        {
            // An empty id returns null before resetError runs, so Error still holds whatever an
            // earlier call on this instance left there.
            if(string.IsNullOrEmpty(type_id))
            {
                return null;
            }
            Url url = new Url($"{this.connection.Auth.host}modulestypes/{type_id}");
            
            resetError();
            // GET requests here always pass a null body; only the URL carries the id.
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
        /// <param name="code"></param>
        /// <returns></returns>
        public ModuleType GetByCode(string code)
        {
            // This is the same guard as Get: an empty code returns null with no request and leaves
            // Error untouched.
            if(string.IsNullOrEmpty(code))
            {
                return null;
            }
            Url url = new Url($"{this.connection.Auth.host}modulestypes/code/{code}");
            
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
        /// <param name="q"></param>
        /// <param name="sort"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<ModuleType> List(int page, int per_page, string q = "", string sort = "", int? type = null, int? level = null)
        {
            Url url = new Url($"{this.connection.Auth.host}modulestypes");
            // type and level are passed to Url.Add only when they have a value, so null leaves
            // them out of the query. page, per_page, q and sort are always passed, even when q and
            // sort are empty.
            if(type.HasValue) url.Add("type", type.Value.ToString());
            if(level.HasValue) url.Add("level", level.Value.ToString());
            url.Add("page", page)
                .Add("per_page", per_page )
                .Add("q", q)
                .Add("sort", sort);
            
            resetError();
            Result r = connection.Query("GET", url.ToUri(), null);
            if (r.status == HttpStatusCode.OK)
                return r.Value<List<ModuleType>>();
            else
                Error = r.Error();
            // Null here means the status was not 200 OK, and Error then holds the server's error.
            return null;
        }
    }
}
