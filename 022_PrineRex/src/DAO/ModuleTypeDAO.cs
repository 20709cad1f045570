/*
 * Reads module types from the "modulestypes" endpoints, by id, by code or as a filtered page, and
 * never writes them. Each method follows the same sequence of URL, resetError, GET, then
 * deserialization on 200 or Error plus null otherwise.
 */
using System;
using System.Collections.Generic;
using PrineRex.OM;
using Newtonsoft.Json.Linq;
using PrineRex.Tools;

namespace PrineRex.DAO
{
    /// <summary>
    /// Permet de gérer les types de modules
    /// </summary>
    public class ModuleTypeDAO : IDAO
    {
        public ModuleTypeDAO(Connection connection) : base(connection) { }
        public ModuleType Get(string type_id)
        {
            // An empty id returns null with no request and without clearing Error.
            if (String.IsNullOrEmpty(type_id)) return null;
            Url url = new Url(connection.Auth.host + "modulestypes/" + type_id);
            resetError();
            Result res = connection.Query("GET", url.ToUri());
            if (res.status == System.Net.HttpStatusCode.OK)
            {
                return res.Value<ModuleType>();
            }
            else
            {
                this.Error = res.Error();
                return null;
            }
        }
        /// <summary>
        /// Same as Get, but the code is appended after "modulestypes/code/" instead of the id.
        /// </summary>
        public ModuleType GetByCode(string code)
        {
            if (String.IsNullOrEmpty(code)) return null;
            Url url = new Url(connection.Auth.host + "modulestypes/code/" + code);
            resetError();
            Result res = connection.Query("GET", url.ToUri());
            if (res.status == System.Net.HttpStatusCode.OK)
            {
                return res.Value<ModuleType>();
            }
            else
            {
                this.Error = res.Error();
                return null;
            }
        }
        public List<ModuleType> List(int page, int per_page, string q = "", string sort = "", int? type = null, int? level = null)
        {
            Url url = new Url(connection.Auth.host + "modulestypes");
            // The type and level parameters are sent only when a value is given, converted to
            // strings. In contrast, q and sort are always added, even when empty.
            if (type.HasValue) url.Add("type", type.Value.ToString());
            if (level.HasValue) url.Add("level", level.Value.ToString());
            url.Add("page", page);
            url.Add("per_page", per_page);
            url.Add("q", q);
            url.Add("sort", sort);
            resetError();
            Result res = connection.Query("GET", url.ToUri());
            if (res.status == System.Net.HttpStatusCode.OK)
            {
                return res.Value<List<ModuleType>>();
            }
            else
            {
                this.Error = res.Error();
                return null;
            }
        }
    }
}
