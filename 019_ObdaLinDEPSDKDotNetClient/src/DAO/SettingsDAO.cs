/*
 * Reads and writes settings on the settings resource. A setting is looked up by code together with
 * a scope: a user and/or folder id, a journal, a license, or a user whose setting value comes back
 * already converted to T. Create POSTs a whole Setting, and Update(Setting) PUTs only its value
 * through the id-based overload, which also accepts arbitrary JSON. Every request runs resetError
 * first. A wrong status leaves Error set, and the method returns null, false or default(T).
 */
using Newtonsoft.Json.Linq;
using System;
using System.Net;
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;

namespace ObdaLin.DEP.SDK.DotNet.Client.DAO
{
    /// <summary>
    /// 
    /// </summary>
    public class SettingsDAO : IDAO
    {
        /// <summary>
        /// 
        /// </summary>
        /// <param name="connection"></param>
        public SettingsDAO(Connection connection) : base(connection)
        {
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="user_id">Target user guid</param>
        /// <param name="folder_id">target folder (document) guid</param>
        /// <param name="code">setting code</param>
        /// <returns></returns>
        public Setting Get(string user_id, string folder_id, string code)
        {
            // At least one of user_id and folder_id must be non-empty, and code must be set.
            // Otherwise null is returned before any request, and Error is not reset.
            if(string.IsNullOrEmpty(user_id) && string.IsNullOrEmpty(folder_id))
            {
                return null;
            }
            if(string.IsNullOrEmpty(code))
            {
                return null;
            }

            Url url = new Url($"{this.connection.Auth.host}settings");
            // Both ids are added even if one is empty, because the guard above requires only one
            // of them.
            url.Add("folder_id", folder_id);
            url.Add("user_id", user_id);
            url.Add("code", code);
            
            resetError();
            Result r = connection.Query("GET", url.ToUri(), null);
            if (r.status == HttpStatusCode.OK)
                return r.Value<Setting>();
            else
                Error = r.Error();
            return null;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="journal"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public Setting Get(Journal journal, string code)
        {
            // A null journal or an empty code returns null with no request.
            if(journal == null)
                return null;

            if(string.IsNullOrEmpty(code))
            {
                return null;
            }
            
            Url url = new Url($"{this.connection.Auth.host}settings");
            // Only the journal's id scopes this lookup; no user or folder id is sent.
            url.Add("journal_id", journal.id);
            url.Add("code", code);
            
            resetError();
            Result r = connection.Query("GET", url.ToUri(), null);
            if (r.status == HttpStatusCode.OK)
                return r.Value<Setting>();
            else
                Error = r.Error();
            return null;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="license"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public Setting Get(License license, string code, bool disableCache = false)
        {
            if(license == null)
                return null;

            if(string.IsNullOrEmpty(code))
            {
                return null;
            }

            // disable_cache is always sent as a boolean query parameter, false unless the caller
            // asks otherwise.
            Url url = new Url($"{connection.Auth.host}settings");
            url.Add("license_id", license.id)
                .Add("code", code)
                .Add("disable_cache", disableCache);
            
            resetError();
            Result r = connection.Query("GET", url.ToUri(), null);
            if (r.status == HttpStatusCode.OK)
                return r.Value<Setting>();
            else
                Error = r.Error();
            return null;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="user"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public T Get<T>( User user, string code)
        {
            // Only code is checked here. user is required, because its id is read directly below.
            if(string.IsNullOrEmpty(code))
            {
                return default(T);
            }

            Url url = new Url($"{connection.Auth.host}settings");
            url.Add("code", code);
            url.Add("user_id", user.id);
            
            resetError();
            Result r = connection.Query("GET", url.ToUri(), null);
            // On 200 the body is read as a Setting and its value converted by Setting.Get<T>. For
            // a value type, failure returns default(T), e.g. 0 for int, which looks the same as a
            // stored 0, so check Error.
            if (r.status == HttpStatusCode.OK)
                return r.Value<Setting>().Get<T>();
            else
                Error = r.Error();
            return default(T);
        }
        /// <summary>
        /// HTTP query for setting creation
        /// </summary>
        /// <param name="setting">Setting object to register</param>
        /// <returns>created setting or null if error</returns>
        public Setting Create(Setting setting)
        {
            // A null setting returns null with no request; success requires 201 Created.
            if(setting == null)
            {
                return null;
            }
            Url url = new Url($"{this.connection.Auth.host}settings");
            
            resetError();
            Result r = connection.Query("POST", url.ToUri(), setting);
            if (r.status == HttpStatusCode.Created)
                return r.Value<Setting>();
            else
                Error = r.Error();
            return null;
        }
        /// <summary>
        /// Update local setting object to the remote server
        /// </summary>
        /// <param name="setting">local setting object</param>
        /// <returns>true if update succeeded, false otherwise</returns>
        public bool Update(Setting setting)
        {
            // setting must be non-null. An empty id returns false with no request, because the PUT
            // path is built from the id.
            if(string.IsNullOrEmpty(setting.id))
            {
                return false;
            }
                
            // JTools.ToJObject is given the key "value" and setting.value, so only that field is
            // sent; other changes to the local object are not written.
            return Update(setting.id, JTools.ToJObject("value", setting.value));
        }
        /// <summary>
        /// HTTP query to update a specific setting
        /// </summary>
        /// <param name="setting_id">Guid of the setting to modify</param>
        /// <param name="data">value to bind to the setting</param>
        /// <returns>true if update succeeded, false otherwise</returns>
        public bool Update(string setting_id, JObject data)
        {
            // setting_id is placed in the path as given. Only 204 NoContent counts as success, so
            // any other status, even 200, returns false with Error set.
            Url url = new Url($"{this.connection.Auth.host}settings/{setting_id}");
            
            resetError();
            Result r = connection.Query("PUT", url.ToUri(), data);
            if (r.status == HttpStatusCode.NoContent)
                return true;
            else
                Error = r.Error();
            return false;
        }
    }
}
