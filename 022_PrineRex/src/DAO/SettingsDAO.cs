/*
 * Reads and writes settings on the "settings" endpoint. A setting is located by its code plus one
 * scope (user and/or folder, a journal, or a license), sent as query parameters; the three Get
 * overloads differ only in which scope they send. Create posts a whole Setting. Update puts
 * changes by id, and its Setting overload reduces them to a JObject holding only the value. Each
 * request clears Error first and sets it when the status is not the expected one.
 */
using System;
using PrineRex.OM;
using Newtonsoft.Json.Linq;
using PrineRex.Tools;

namespace PrineRex.DAO
{
    /// <summary>
    /// Permet de gérer les paramètres
    /// </summary>
    public class SettingsDAO : IDAO
    {
        public SettingsDAO(Connection connection) : base(connection) { }
        public Setting Get(string user_id, string folder_id, string code)
        {
            // At least one of user and folder is needed: with both empty the method returns null
            // without a request. With "u1" and "" it continues, and both parameters are still
            // added below.
            if (String.IsNullOrEmpty(user_id) && String.IsNullOrEmpty(folder_id)) return null;
            if (String.IsNullOrEmpty(code)) return null;
            Url url = new Url(connection.Auth.host + "settings");
            url.Add("folder_id", folder_id);
            url.Add("user_id", user_id);
            url.Add("code", code);
            resetError();
            Result res = connection.Query("GET", url.ToUri());
            if (res.status == System.Net.HttpStatusCode.OK)
            {
                return res.Value<Setting>();
            }
            else
            {
                this.Error = res.Error();
                return null;
            }
        }
        public Setting Get(Journal journal, string code)
        {
            // A null journal or an empty code returns null without a request; only journal.id goes
            // into the query.
            if (journal == null) return null;
            if (String.IsNullOrEmpty(code)) return null;
            Url url = new Url(connection.Auth.host + "settings");
            url.Add("journal_id", journal.id);
            url.Add("code", code);
            resetError();
            Result res = connection.Query("GET", url.ToUri());
            if (res.status == System.Net.HttpStatusCode.OK)
            {
                return res.Value<Setting>();
            }
            else
            {
                this.Error = res.Error();
                return null;
            }
        }
        public Setting Get(License license, string code)
        {
            // Same guards as the journal overload; only license.id is sent.
            if (license == null) return null;
            if (String.IsNullOrEmpty(code)) return null;
            Url url = new Url(connection.Auth.host + "settings");
            url.Add("license_id", license.id);
            url.Add("code", code);
            resetError();
            Result res = connection.Query("GET", url.ToUri());
            if (res.status == System.Net.HttpStatusCode.OK)
            {
                return res.Value<Setting>();
            }
            else
            {
                this.Error = res.Error();
                return null;
            }
        }
        public Setting Create(Setting setting)
        {
            // A null setting returns null before any request, and Error is not cleared.
            if (setting == null) return null;
            Url url = new Url(connection.Auth.host + "settings");
            resetError();
            Result res = connection.Query("POST", url.ToUri(), setting);
            if (res.status == System.Net.HttpStatusCode.Created)
            {
                return res.Value<Setting>();
            }
            else
            {
                this.Error = res.Error();
                return null;
            }
        }
        public bool Update(Setting setting)
        {
            // An empty id returns false with no request. Only the value field is sent, so other
            // changes to the Setting object are not written.
            if (String.IsNullOrEmpty(setting.id)) return false;
            return this.Update(setting.id, JTools.ToJObject("value", setting.value));
        }
        /// <summary>
        /// Success is 204 No Content only; the id is not checked here.
        /// </summary>
        public bool Update(string setting_id, JObject data)
        {
            Url url = new Url(connection.Auth.host + "settings/" + setting_id);
            resetError();
            Result res = connection.Query("PUT", url.ToUri(), data);
            if (res.status == System.Net.HttpStatusCode.NoContent)
            {
                return true;
            }
            else
            {
                this.Error = res.Error();
                return false;
            }
        }
    }
}
