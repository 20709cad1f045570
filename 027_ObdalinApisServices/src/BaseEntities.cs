/*
 * Sends reads, inserts, updates and deletes for one folder of a remote entity service. Each method
 * builds a URL by joining ObdalinAttributes constants, the name of T, an optional code or id, and
 * the folder code. The URL is resolved through the UserCredential, and the request goes out
 * through that credential's Insert, Update or Delete calls. Request options live in the shared
 * Setting object: IsShowId and the entity levels shape the JSON, IsValidate gates sending on
 * ValidateClass, and IsReUpdateData makes inserts read back what the service created. Many
 * overloads only adjust Setting and then delegate to a base method. Of these, some swap in a clone
 * and put the original back afterwards, some save and restore one field, and the rest leave their
 * change in Setting for later calls on the same instance.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Obdalin.CYTELIO.DAL;
using Obdalin.CYTELIO.OM;
using System.Linq.Expressions;
using System.Net.Http;
using Newtonsoft.Json;
using Obdalin.Serializer;

namespace Obdalin.Apis.Services
{
    public abstract partial class BaseEntities
    {
        /// <summary>
        /// Credential that resolves every URL and sends every request; when null, CheckingAccess
        /// skips authentication and reports true.
        /// </summary>
        private UserCredential _userCredential;
        /// <summary>
        /// Folder code that closes every URL this class builds, after the folder segment constant.
        /// </summary>
        private string _folderCode;
        /// <summary>
        /// Options read by the request methods; overloads may replace this reference with a clone
        /// or with an object supplied by the caller.
        /// </summary>
        private BaseEntitySetting _setting;
        /// <summary>
        /// Starts empty and can be replaced as a whole through DicTranslateId.
        /// </summary>
        private Dictionary<string, string> _dicTranslateId = new Dictionary<string, string>();

        /// <summary>
        /// CheckingAccess returns a bool that is not used here, so the instance is built even when
        /// Authentication returns false; only an exception it throws stops construction.
        /// </summary>
        public BaseEntities(UserCredential userCredential, string folderCode)
        {
            _userCredential = userCredential;
            _folderCode = folderCode;
            // Each instance starts with its own default settings. The overloads below that do not
            // restore it change this object in place.
            Setting = new BaseEntitySetting();
            //Checking Login with userCredential
            CheckingAccess();
        }
        /// <summary>
        /// Returns the credential passed to the constructor, under the name Services.
        /// </summary>
        public UserCredential Services { get { return _userCredential; } }
        public string FolderCode { get { return _folderCode; } }
        /// <summary>
        /// Assigning stores the reference itself, so an object supplied by a caller stays shared:
        /// later edits by either side affect every following request on this instance.
        /// </summary>
        public BaseEntitySetting Setting { get => _setting; set => _setting = value; }

        public Dictionary<string, string> DicTranslateId { get => _dicTranslateId; set => _dicTranslateId = value; }

        public T GetByCode<T>(string entityCode, int entityLevel) where T : BaseOM
        {
            // The level stays in Setting after the call, so later reads on this instance use it
            // too.
            Setting.GetEntityLevel = entityLevel;
            return GetByCode<T>(entityCode);
        }

        public T GetByCode<T>(string entityCode, bool IsShowId) where T : BaseOM
        {
            // IsShowId remains set after the call and applies to every later request that reads
            // it.
            Setting.IsShowId = IsShowId;
            return GetByCode<T>(entityCode);
        }

        public T GetByCode<T>(string entityCode, int entityLevel, bool IsShowId) where T : BaseOM
        {
            // Both values stay in Setting after the call; nothing is restored.
            Setting.IsShowId = IsShowId;
            Setting.GetEntityLevel = entityLevel;
            return GetByCode<T>(entityCode);
        }

        public T GetByCode<T>(string entityCode, BaseEntitySetting setting) where T : BaseOM
        {
            // The caller's object becomes this instance's Setting for this call and all later
            // ones, not just for this lookup.
            Setting = setting;
            return GetByCode<T>(entityCode);
        }

        public T GetById<T>(Guid entityId) where T : BaseOM
        {
            // Guid.ToString() yields the hyphenated 32-digit form, and that text is what the
            // string overload receives.
            return GetById<T>(entityId.ToString());
        }

        public T GetById<T>(string entitiyId, bool isShowId) where T : BaseOM
        {
            // isShowId is written into Setting and not restored afterwards.
            Setting.IsShowId = isShowId;
            return GetById<T>(entitiyId);
        }

        /// <summary>
        /// Rewrites the values of currentResult by plain text replacement, using every key/value
        /// pair of lstIdTranslated as a find/replace rule.
        /// </summary>
        public IDictionary<string,string> ProcessTranslateId(Dictionary<string, string> lstIdTranslated,IDictionary<string,string> currentResult)
        {
            IDictionary<string, string> lstIdResult = new Dictionary<string, string>();
            // When the map is null or empty, or IsTranslacteId is off, currentResult itself is
            // returned, not a copy.
            if (lstIdTranslated == null  || !lstIdTranslated.Any() || !Setting.IsTranslacteId)
            {
                return currentResult;
            }
            else
            {
                // A null currentResult reaches this foreach only when translation is enabled, and
                // then throws NullReferenceException.
                foreach (var item in currentResult)
                {
                    var result = item.Value;
                    // Pairs are applied one after another to the text the previous pairs produced,
                    // so replacements can chain: with {"A":"B","B":"C"} enumerated in that order,
                    // "A1" becomes "B1" and then "C1".
                    foreach (var prop in lstIdTranslated)
                    {
                        result = result.Replace(prop.Key, prop.Value);
                    }
                    // Keys are copied unchanged and only values are rewritten; a null value makes
                    // the Replace call above throw NullReferenceException.
                    lstIdResult.Add(item.Key, result);
                }
            }
            return lstIdResult;
        }

        /// <summary>
        /// Lets callers that know the entity type only at run time reach the generic GetAll;
        /// MakeGenericMethod throws ArgumentException if objectType breaks that method's type
        /// constraints.
        /// </summary>
        public object GetAll(Type objectType)
        {
            // The generic method is invoked with no arguments: the parameterless GetAll<T>().
            var genericMethod = typeof(BaseEntities).GetMethods().FirstOrDefault(a => a.Name == "GetAll" && a.IsGenericMethod && a.GetParameters().Length == 0)
                .MakeGenericMethod(objectType);

            // Reflection wraps any exception thrown inside the invoked method in a
            // TargetInvocationException, so callers must read InnerException to see the original
            // error.
            return genericMethod.Invoke(this, null);
        }

        public object GetAll(Type objectType ,ResultState state)
        {
            // The state is left in Setting after the call, unlike the overloads that restore their
            // changes.
            Setting.StateGettingObj = state;
            return GetAll(objectType);
        }

        public IList<T> GetAll<T>(bool isShowId) where T : BaseOM
        {
            BaseEntitySetting tmpBaseEntitiSetting = Setting;
            // A copy of Setting carries the change for the duration of the call.
            Setting = tmpBaseEntitiSetting.Clone();
            Setting.IsShowId = isShowId;
            var result = GetAll<T>();
            // Puts the original object back and drops the copy, so the caller's Setting is
            // unchanged once the call has returned normally.
            Setting = tmpBaseEntitiSetting;
            return result;
        }

        public IList<T> GetAll<T>(int entityLevel) where T : BaseOM
        {
            // Only GetEntityLevel is saved; the shared Setting object is changed in place during
            // the call, so anyone else holding that object sees the temporary level until it is
            // restored.
            int tmpEntityLevel = Setting.GetEntityLevel;
            Setting.GetEntityLevel = entityLevel;
            var result = GetAll<T>();
            Setting.GetEntityLevel = tmpEntityLevel;
            return result;
        }

        public IList<T> GetAll<T>(int entityLevel, bool isShowId) where T : BaseOM
        {
            // Same clone-and-restore pattern as the bool overload, with two fields changed on the
            // copy.
            BaseEntitySetting tmpBaseEntitiSetting = Setting;
            Setting = tmpBaseEntitiSetting.Clone();
            Setting.IsShowId = isShowId;
            Setting.GetEntityLevel = entityLevel;
            var result = GetAll<T>();
            Setting = tmpBaseEntitiSetting;
            return result;
        }

        public T GetFilter<T>(ICriteria criteria)
        {
            // A null criteria becomes an empty condition string, which is passed on unchanged.
            string tsCriteria = criteria == null ? "" : criteria.JsonCriteriaSerialize();
            return GetFilter<T>(tsCriteria);
        }

        public T GetFilter<T>(ICriteria criteria, bool isShowId)
        {
            // isShowId stays in Setting after this call.
            Setting.IsShowId = isShowId;
            return GetFilter<T>(criteria);
        }

        public T GetFilter<T>(string condition)
        {
            // T has no constraint here, so the filter can return any type GetFilterAll<T>
            // supports.
            var lst = GetFilterAll<T>(condition);

            // A null or empty list yields default(T): null for reference types, zero or empty for
            // value types. For example, three matches return the first of them and drop the other
            // two.
            if (lst != null && lst.Count > 0)
                return lst[0];

            return default(T);
        }

        public IList<T> GetFilterAll<T>(ICriteria criteria)
        {
            // Same null-to-empty rule as GetFilter: a null criteria becomes an empty condition
            // string.
            string tsCriteria = criteria == null ? "" : criteria.JsonCriteriaSerialize();
            return GetFilterAll<T>(tsCriteria);
        }

        public IList<T> GetFilterAll<T>(ICriteria criteria, int entityLevel)
        {
            // The level stays in Setting after the call; nothing is restored.
            Setting.GetEntityLevel = entityLevel;
            return GetFilterAll<T>(criteria);
        }

        public IList<T> GetFilterAll<T>(ICriteria criteria, bool isShowId)
        {
            // isShowId stays in Setting after the call; nothing is restored.
            Setting.IsShowId = isShowId;
            return GetFilterAll<T>(criteria);
        }

        public IList<T> GetFilterAll<T>(ICriteria criteria, int entityLevel, bool isShowId)
        {
            // Unlike the two overloads above, this one changes only a clone and restores the
            // original reference afterwards.
            BaseEntitySetting tmpBaseEntitiSetting = Setting;
            Setting = tmpBaseEntitiSetting.Clone();
            Setting.IsShowId = isShowId;
            Setting.GetEntityLevel = entityLevel;
            var result = GetFilterAll<T>(criteria);
            Setting = tmpBaseEntitiSetting;
            return result;
        }

        public bool UpdateByCode<T>(IObdalinOM entity)
        {
            #region HandlingObjectException
            // An entity that does not derive from BaseOM is rejected on the next line, because
            // validation and conversion below take a BaseOM.
            if (entity == null) throw new ArgumentNullException("Entity");
            if (!(entity is BaseOM)) throw new Exception("Call wrong method BaseEntities Update");
            // The code property is looked up by the name in WB_OBJECT_PROPERTY_CODE_KEY on the
            // entity's runtime type. A missing property, a null value or a blank string each
            // throws ArgumentNullException before any URL is built.
            PropertyInfo propertyInfoCode = entity.GetType().GetProperty(ObdalinAttributes.WB_OBJECT_PROPERTY_CODE_KEY);
            if (propertyInfoCode == null) throw new ArgumentNullException("code");
            object valueCode = propertyInfoCode.GetValue(entity);
            if (valueCode == null) throw new ArgumentNullException("valueCode");
            string entityCode = valueCode.ToString();
            if (string.IsNullOrWhiteSpace(entityCode)) throw new ArgumentNullException("valueCode");
            #endregion
            try
            {
                // The URL takes the name of T, not of the entity's runtime type, so T alone
                // decides which entity name is addressed.
                var entityName = typeof(T).Name;
                // Order of parts: link, entity name, code segment, code, folder segment, folder
                // code; GetUrl on the credential then produces the address that is actually
                // requested.
                string url = string.Concat(ObdalinAttributes.WB_APIS_LINK, entityName, ObdalinAttributes.WB_APIS_SHOW_CODE_TEXT, entityCode, ObdalinAttributes.WB_APIS_FOLDERCODE_TEXT, _folderCode);
                var fullUrl = _userCredential.GetUrl(url);
                string jsonString = "";
                // With IsValidate on, a failed ValidateWbObject returns false and nothing is sent.
                // When validation passes, or is off, the JSON is sent and the method returns true.
                if (Setting.IsValidate)
                {
                    if (ValidateClass.ValidateWbObject(entity as BaseOM))
                    {
                        // IsShowId and SendEntityLevel from Setting shape the JSON. The response
                        // text goes only into a local, and true follows whenever UpdateAsync
                        // returns without throwing.
                        jsonString = _userCredential.UpdateAsync(fullUrl, ObdalinConverter.FromObdalinObjectToJson(entity as BaseOM, Setting.IsShowId, Setting.SendEntityLevel));
                        return true;
                    }
                    else
                        return false;
                }
                else
                {
                    jsonString = _userCredential.UpdateAsync(fullUrl, ObdalinConverter.FromObdalinObjectToJson(entity as BaseOM, Setting.IsShowId, Setting.SendEntityLevel));
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Every failure after the argument checks goes up to the caller; nothing is
                // handled here.
                throw ex;
            }
        }

        public bool UpdateByCode<T>(IObdalinOM entity, int entityLevel)
        {
            BaseEntitySetting tmpBaseEntitiSetting = Setting;
            // SendEntityLevel is changed only on the clone, and the original Setting returns once
            // the update has finished.
            Setting = tmpBaseEntitiSetting.Clone();
            Setting.SendEntityLevel = entityLevel;
            var result = UpdateByCode<T>(entity);
            Setting = tmpBaseEntitiSetting;
            return result;
        }

        public bool UpdateByCode<T>(IObdalinOM entity, int entityLevel, bool isValidated)
        {
            BaseEntitySetting tmpBaseEntitiSetting = Setting;
            // Both the level and the validation flag live on the clone only, so the instance's own
            // IsValidate is untouched after the call.
            Setting = tmpBaseEntitiSetting.Clone();
            Setting.SendEntityLevel = entityLevel;
            Setting.IsValidate = isValidated;
            var result = UpdateByCode<T>(entity);
            Setting = tmpBaseEntitiSetting;
            return result;
        }

        /// <summary>
        /// Sends the caller's JSON unchanged, with no validation and no check of entityCode; it
        /// returns true unless building the URL or sending throws.
        /// </summary>
        public bool UpdateByCode<T>(string jsonString, string entityCode)
        {
            var entityName = typeof(T).Name;
            string url = string.Concat(ObdalinAttributes.WB_APIS_LINK, entityName, ObdalinAttributes.WB_APIS_SHOW_CODE_TEXT, entityCode, ObdalinAttributes.WB_APIS_FOLDERCODE_TEXT, _folderCode);
            var fullUrl = _userCredential.GetUrl(url);
            jsonString = _userCredential.UpdateAsync(fullUrl, jsonString);
            return true;
        }

        public bool UpdateById<T>(IObdalinOM entity)
        {
            #region HandlingObjectException
            if (entity == null) throw new ArgumentNullException("Entity");
            // Follows the same flow as the entity UpdateByCode, but keyed by the property named in
            // WB_OBJECT_PROPERTY_ID_KEY. Its value is turned into text with ToString, so a Guid
            // property gives its hyphenated form.
            PropertyInfo propertyInfoId = entity.GetType().GetProperty(ObdalinAttributes.WB_OBJECT_PROPERTY_ID_KEY);
            if (propertyInfoId == null) throw new ArgumentNullException("fullId");
            object valueId = propertyInfoId.GetValue(entity);
            if (valueId == null) throw new ArgumentNullException("valueCode");
            string entityId = valueId.ToString();
            if (string.IsNullOrWhiteSpace(entityId)) throw new ArgumentNullException("valueCode");
            #endregion
            try
            {
                var entityName = typeof(T).Name;
                // The only differences from the code-based URL are the id segment constant and the
                // id value.
                string url = string.Concat(ObdalinAttributes.WB_APIS_LINK, entityName, ObdalinAttributes.WB_APIS_SHOW_Id_TEXT, entityId, ObdalinAttributes.WB_APIS_FOLDERCODE_TEXT, _folderCode);
                var fullUrl = _userCredential.GetUrl(url);
                string jsonString = "";
                // Same gate as UpdateByCode: false without sending when validation fails, and true
                // after sending in every other case.
                if (Setting.IsValidate)
                {
                    if (ValidateClass.ValidateWbObject(entity as BaseOM))
                    {
                        jsonString = _userCredential.UpdateAsync(fullUrl, ObdalinConverter.FromObdalinObjectToJson(entity as BaseOM, Setting.IsShowId, Setting.SendEntityLevel));
                        return true;
                    }
                    else
                        return false;
                }
                else
                {
                    jsonString = _userCredential.UpdateAsync(fullUrl, ObdalinConverter.FromObdalinObjectToJson(entity as BaseOM, Setting.IsShowId, Setting.SendEntityLevel));
                    return true;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public bool UpdateById<T>(IObdalinOM entity, int entityLevel)
        {
            BaseEntitySetting tmpBaseEntitiSetting = Setting;
            // Only SendEntityLevel differs on the clone, and the original Setting is back in place
            // after the update.
            Setting = tmpBaseEntitiSetting.Clone();
            Setting.SendEntityLevel = entityLevel;
            var result = UpdateById<T>(entity);
            Setting = tmpBaseEntitiSetting;
            return result;
        }

        public bool UpdateById<T>(string jsonString, string entityId)
        {
            var entityName = typeof(T).Name;
            // Builds the id URL around the raw JSON; the string overload does no validation and
            // always returns true when nothing throws.
            string url = string.Concat(ObdalinAttributes.WB_APIS_LINK, entityName, ObdalinAttributes.WB_APIS_SHOW_Id_TEXT, entityId, ObdalinAttributes.WB_APIS_FOLDERCODE_TEXT, _folderCode);
            var fullUrl = _userCredential.GetUrl(url);
            jsonString = _userCredential.UpdateAsync(fullUrl, jsonString);
            return true;
        }

        /// <summary>
        /// Update a list of Obdalin Object
        /// </summary>
        /// <param name="entities">List Obdalin Object</param>
        /// <returns>TRUE  : Update successfully, FALSE : Failed updating</returns>
        /// <exception cref="ArgumentNullException">Null entities</exception>
        /// <exception cref="Exception">The data can't convert to string json</exception>
        public bool UpdateCollection<T>(IList<T> entities) where T : BaseOM
        {
            #region HandlingObjectException
            // Both argument checks and the serialization run before the try, so an empty list
            // fails with "@001" and blank JSON with "@040" before any URL exists.
            if (entities == null) throw new ArgumentNullException("Entity");
            if (entities.Count == 0) throw new Exception("@001");
            // The list is serialized before validation runs, so a list that later fails
            // ValidateListWbObject has still been converted, but it is not sent.
            var jsonBidy = ObdalinConverter.FromListObdalinOBjectToJson(entities, Setting.IsShowId, Setting.SendEntityLevel);
            if (string.IsNullOrWhiteSpace(jsonBidy)) throw new Exception("@040");
            #endregion
            try
            {
                //___Generating URL
                var entityName = typeof(T).Name;
                // The collection URL has no key part: link, entity name, update-collection
                // segment, folder segment, folder code.
                string url = string.Concat(ObdalinAttributes.WB_APIS_LINK, entityName, ObdalinAttributes.WB_APIS_SHOW_UPDATECOLLECTION_TEXT, ObdalinAttributes.WB_APIS_FOLDERCODE_TEXT, _folderCode);
                var fullUrl = _userCredential.GetUrl(url);
                string jsonString = "";
                if (Setting.IsValidate)
                {
                    // Validation covers the whole list at once; a false result returns false and
                    // no request goes out.
                    if (ValidateClass.ValidateListWbObject(entities))
                    {
                        jsonString = _userCredential.UpdateAsync(fullUrl, jsonBidy);
                        return true;
                    }
                    else
                        return false;
                }
                else
                {
                    jsonString = _userCredential.UpdateAsync(fullUrl, jsonBidy);
                    return true;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public bool UpdateCollection<T>(IList<T> entities, int entityLevel) where T : BaseOM
        {
            BaseEntitySetting tmpBaseEntitiSetting = Setting;
            // The level applies only to this call through the clone, and the original Setting
            // comes back afterwards.
            Setting = tmpBaseEntitiSetting.Clone();
            Setting.SendEntityLevel = entityLevel;
            var result = UpdateCollection<T>(entities);
            Setting = tmpBaseEntitiSetting;
            return result;
        }

        public bool UpdateCollection<T>(string jsonLstString)
        {
            var entityName = typeof(T).Name;
            // Same URL as the typed UpdateCollection; the caller's JSON is sent as given, with no
            // count, blank or validation checks.
            string url = string.Concat(ObdalinAttributes.WB_APIS_LINK, entityName, ObdalinAttributes.WB_APIS_SHOW_UPDATECOLLECTION_TEXT, ObdalinAttributes.WB_APIS_FOLDERCODE_TEXT, _folderCode);
            var fullUrl = _userCredential.GetUrl(url);
            string jsonString = _userCredential.UpdateAsync(fullUrl, jsonLstString);
            return true;
        }

        /// <summary>
        /// Insert A Obdalin Object 
        /// </summary>
        /// <typeparam name="T"> Return Object type T</typeparam>
        /// <param name="entity">Obdalin Object</param>
        /// <returns>Obdalin Object or null</returns>
        /// <exception cref="ArgumentNullException">Null entity</exception>
        /// <exception cref="ArgumentNullException">The Code of an Object is Null or empty</exception>
        /// <exception cref="Exception">The data can't convert to string json</exception>
        public T Insert<T>(T entity) where T : BaseOM
        {
            #region HandlingObjectException
            // Returns the entity that was sent, or the entity read back when re-update finds a
            // self link, or null when validation rejects the entity.
            if (entity == null) throw new ArgumentNullException("Entity");
            if (entity == null) throw new Exception("Call wrong method BaseEntities Update");
            //_code
            string entityCode = "";
            // Unlike the update methods, a missing code property is allowed and leaves entityCode
            // empty; if the property does exist, a null or blank value still throws.
            System.Reflection.PropertyInfo propertyInfoId = entity.GetType().GetProperty(ObdalinAttributes.WB_OBJECT_PROPERTY_CODE_KEY);
            if (propertyInfoId != null)
            {
                object valueId = propertyInfoId.GetValue(entity);
                if (valueId == null) throw new ArgumentNullException("valueCode");
                entityCode = valueId.ToString();
                if (string.IsNullOrWhiteSpace(entityCode)) throw new ArgumentNullException("valueCode");
            }
            #endregion
            try
            {
                var entityName = typeof(T).Name;
                string url;
                
                // IHasCode is tested before IHasId, so an entity that implements both is always
                // addressed by code.
                if (entity is IHasCode)
                {
                    // entityCode can be blank here only when the type has no property named by the
                    // code key, because a blank value on an existing property has already thrown
                    // above.
                    if (!string.IsNullOrWhiteSpace(entityCode))
                        url = string.Concat(ObdalinAttributes.WB_APIS_LINK, entityName, ObdalinAttributes.WB_APIS_SHOW_CODE_TEXT, entityCode, ObdalinAttributes.WB_APIS_FOLDERCODE_TEXT, _folderCode);
                    else
                        url = string.Concat(ObdalinAttributes.WB_APIS_LINK, entityName, ObdalinAttributes.WB_APIS_FOLDERCODE_TEXT, _folderCode);
                }
                else if (entity is IHasId)
                {
                    IHasId hasidEntity = entity as IHasId;
                    // Guid.Empty selects the URL without a key; any other Guid is joined in
                    // through its hyphenated ToString form.
                    if (hasidEntity.Id != Guid.Empty)
                        url = string.Concat(ObdalinAttributes.WB_APIS_LINK, entityName, ObdalinAttributes.WB_APIS_SHOW_Id_TEXT, hasidEntity.Id, ObdalinAttributes.WB_APIS_FOLDERCODE_TEXT, _folderCode);
                    else
                        url = string.Concat(ObdalinAttributes.WB_APIS_LINK, entityName, ObdalinAttributes.WB_APIS_FOLDERCODE_TEXT, _folderCode);
                }
                else
                {
                    // Entities that implement neither interface always go to the URL without a
                    // key.
                    url = string.Concat(ObdalinAttributes.WB_APIS_LINK, entityName, ObdalinAttributes.WB_APIS_FOLDERCODE_TEXT, _folderCode);
                }
                var fullUrl = _userCredential.GetUrl(url);
                string jsonString = "";
                if (Setting.IsValidate)
                {
                    if (ValidateClass.ValidateWbObject(entity))
                    {
                        jsonString = _userCredential.InsertAsync(fullUrl, ObdalinConverter.FromObdalinObjectToJson(entity, Setting.IsShowId, Setting.SendEntityLevel));
                        // The read-back runs only when IsReUpdateData is set and the service
                        // returned non-empty text; JObject.Parse throws if that text is not a JSON
                        // object.
                        if (Setting.IsReUpdateData&& !String.IsNullOrEmpty(jsonString))
                        {
                            JObject ob = JObject.Parse(jsonString);
                            // When the response has no self-link property, the passed entity is
                            // returned as it was.
                            if (ob!=null && ob[ObdalinAttributes.WB_APIS_SHOW_SELFLINK]!=null)
                            {
                                string urlRes= ob[ObdalinAttributes.WB_APIS_SHOW_SELFLINK].Value<string>();
                                // The self link is adjusted with the current Setting before
                                // fetching, so read options such as IsShowId also apply to the
                                // read-back.
                                urlRes = _userCredential.GetUrlWithSettingFilter(urlRes, Setting);
                                // Whatever GetByInputUrl returns replaces the local entity and
                                // becomes the return value; this line does not change the caller's
                                // original object.
                                entity = GetByInputUrl<T>(urlRes);
                            }
                            
                        }
                        return entity;
                    }
                    else
                        return default(T);
                }
                else
                {
                    // Same send and read-back steps as the validated branch, without the
                    // ValidateWbObject gate.
                    jsonString = _userCredential.InsertAsync(fullUrl, ObdalinConverter.FromObdalinObjectToJson(entity, Setting.IsShowId, Setting.SendEntityLevel));
                    if (Setting.IsReUpdateData && !String.IsNullOrEmpty(jsonString))
                    {
                        JObject ob = JObject.Parse(jsonString);
                        if (ob != null && ob[ObdalinAttributes.WB_APIS_SHOW_SELFLINK] != null)
                        {
                            string urlRes = ob[ObdalinAttributes.WB_APIS_SHOW_SELFLINK].Value<string>();
                            urlRes= _userCredential.GetUrlWithSettingFilter(urlRes, Setting);
                            entity = GetByInputUrl<T>(urlRes);
                        }
                    }
                    return entity;
                }
            }
            catch (Exception ex)
            {
                // Errors from sending, parsing or reading back all reach the caller.
                throw ex;
            }
        }

        /// <summary>
        /// Returns false when Insert returns null, for example when validation rejects the entity;
        /// the inserted or re-read object itself is not handed back.
        /// </summary>
        public bool Insert<T>(T entity, bool isValidate, bool isReUpdate) where T : BaseOM
        {
            BaseEntitySetting tmpBaseEntitiSetting = Setting;
            Setting = tmpBaseEntitiSetting.Clone();
            Setting.IsValidate = isValidate;
            Setting.IsReUpdateData = isReUpdate;
            var result = Insert<T>(entity);
            Setting = tmpBaseEntitiSetting;
            return result!=null;
        }

        public T Insert<T>(T entity, int entityLevel) where T : BaseOM
        {
            // Only SendEntityLevel is saved and restored; the shared Setting object is changed in
            // place while the insert runs.
            int tmpBaseEntitiSetting = Setting.SendEntityLevel;
            Setting.SendEntityLevel = entityLevel;
            var result = Insert<T>(entity);
            Setting.SendEntityLevel = tmpBaseEntitiSetting;
            return result;
        }

        public T Insert<T>(T entity, bool isValidate) where T : BaseOM
        {
            // IsValidate stays set after this call and applies to later inserts and updates on
            // this instance.
            Setting.IsValidate = isValidate;
            return Insert<T>(entity);
        }

        public T Insert<T>(T entity, int entityLevel, bool isValidate) where T : BaseOM
        {
            BaseEntitySetting tmpBaseEntitiSetting = Setting;
            // Validation and level apply only through the clone; the original Setting returns once
            // Insert has finished.
            Setting = tmpBaseEntitiSetting.Clone();
            Setting.IsValidate = isValidate;
            Setting.SendEntityLevel = entityLevel;
            var result = Insert<T>(entity);
            Setting = tmpBaseEntitiSetting;
            return result;
        }

        public T Insert<T>(T entity, int entityLevel, bool isValidate, bool isShowId) where T : BaseOM
        {
            BaseEntitySetting tmpBaseEntitiSetting = Setting;
            // All three options live on the clone, so none of them outlasts the call.
            Setting = tmpBaseEntitiSetting.Clone();
            Setting.IsValidate = isValidate;
            Setting.SendEntityLevel = entityLevel;
            Setting.IsShowId = isShowId;
            var result = Insert<T>(entity);
            Setting = tmpBaseEntitiSetting;
            return result;
        }

        public bool Insert<T>(string jsonString, string codeOrId)
        {
            var entityName = typeof(T).Name;
            // A non-blank codeOrId always goes into the code segment, never the id segment, even
            // when it holds an id; a blank value sends to the URL without a key.
            string url = !string.IsNullOrWhiteSpace(codeOrId) ? string.Concat(ObdalinAttributes.WB_APIS_LINK, entityName, ObdalinAttributes.WB_APIS_SHOW_CODE_TEXT, codeOrId, ObdalinAttributes.WB_APIS_FOLDERCODE_TEXT, _folderCode) : string.Concat(ObdalinAttributes.WB_APIS_LINK, entityName, ObdalinAttributes.WB_APIS_FOLDERCODE_TEXT, _folderCode);
            var fullUrl = _userCredential.GetUrl(url);
            // The response is kept only in the parameter variable; the method returns true
            // whenever InsertAsync does not throw.
            jsonString = _userCredential.InsertAsync(fullUrl, jsonString);
            return true;
        }

        /// <summary>
        /// Insert A List Of Obdalin Object
        /// </summary>
        /// <param name="entities">List Of Obdalin Object</param>
        /// <returns>TRUE  : Insert successfully, FALSE : Failed inserting</returns>
        /// <exception cref="ArgumentNullException">Null entities</exception>
        /// <exception cref="Exception">The data can't convert to string json</exception>
        public bool InsertCollection<T>(IList<T> entities) where T : BaseOM
        {
            #region HandlingObjectException
            // Like UpdateCollection, the null and empty checks and the serialization run before
            // any URL is built.
            if (entities == null) throw new ArgumentNullException("Entities");
            if (entities.Count == 0) throw new Exception("@001");
            var jsonBidy = ObdalinConverter.FromListObdalinOBjectToJson(entities, Setting.IsShowId, Setting.SendEntityLevel);
            if (string.IsNullOrWhiteSpace(jsonBidy)) throw new Exception("@040");
            #endregion
            try
            {
                //___Generating URL
                var entityName = typeof(T).Name;
                // Collection insert URL: link, entity name, insert-collection segment, folder
                // segment, folder code, with no key part.
                string url = string.Concat(ObdalinAttributes.WB_APIS_LINK, entityName, ObdalinAttributes.WB_APIS_SHOW_INFSERTCOLLECTION_TEXT, ObdalinAttributes.WB_APIS_FOLDERCODE_TEXT, _folderCode);
                var fullUrl = _userCredential.GetUrl(url);
                var jsonReturn = _userCredential.InsertAsync(fullUrl, jsonBidy);
                // The response is examined only for re-update; otherwise the method returns true
                // once InsertAsync has returned.
                if(Setting.IsReUpdateData && !String.IsNullOrEmpty(jsonReturn))
                {
                    JObject ob = JObject.Parse(jsonReturn);
                    if (ob != null)
                    {
                        // The count the service reports must equal the number of entities sent.
                        // For example, sending 3 and getting back a count of 2 throws, after the
                        // insert has already gone out.
                        int countReturns = ob[ObdalinAttributes.WB_APIS_COUNT].Value<int>();
                        if (countReturns== entities.Count)
                        {

                            // Each item is read as a string link and fetched in item order, with
                            // the same Setting-filtered URL step that Insert uses for a single
                            // entity.
                            var lstLinks=ob[ObdalinAttributes.WB_APIS_ITEMS].Values<string>();
                            List<T> lst = new List<T>();
                            foreach(var link in lstLinks)
                            {
                                var urlRes = link;
                                urlRes = _userCredential.GetUrlWithSettingFilter(urlRes, Setting);
                                lst.Add(GetByInputUrl<T>(urlRes));
                            }
                            entities = lst;
                        }
                        else
                        {
                            throw new Exception("Re-update: The count of data sent and count data return is not same");
                        }
                    }
                }
                // True whenever nothing threw, whether or not the read-back ran.
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public bool InsertCollection<T>(IList<T> entities, int entityLevel) where T : BaseOM
        {
            // Only SendEntityLevel is saved and restored; Setting is changed in place during the
            // call.
            int tmpEntityLevel = Setting.SendEntityLevel;
            Setting.SendEntityLevel = entityLevel;
            var result = InsertCollection<T>(entities);
            Setting.SendEntityLevel = tmpEntityLevel;
            return result;
        }

        public bool InsertCollection<T>(IList<T> entities, int entityLevel, bool isValidate) where T : BaseOM
        {
            BaseEntitySetting tmpBaseEntitiSetting = Setting;
            // Both values live on a clone, and the original Setting is restored afterwards.
            Setting = tmpBaseEntitiSetting.Clone();
            Setting.SendEntityLevel = entityLevel;
            Setting.IsValidate = isValidate;
            var result = InsertCollection<T>(entities);
            Setting = tmpBaseEntitiSetting;
            return result;
        }

        public bool InsertCollection<T>(IList<T> entities, bool isValidate) where T : BaseOM
        {
            // Only IsValidate is saved and put back; the shared Setting object carries the new
            // value while the call runs.
            bool tmpIsVal = Setting.IsValidate;
            Setting.IsValidate = isValidate;
            var result = InsertCollection<T>(entities);
            Setting.IsValidate = tmpIsVal;
            return result;
        }

        public bool InsertCollection<T>(string lstJsonEntities)
        {
            var entityName = typeof(T).Name;
            // Posts the caller's JSON unchanged to the collection insert URL and returns true once
            // InsertAsync returns.
            string url = string.Concat(ObdalinAttributes.WB_APIS_LINK, entityName, ObdalinAttributes.WB_APIS_SHOW_INFSERTCOLLECTION_TEXT, ObdalinAttributes.WB_APIS_FOLDERCODE_TEXT, _folderCode);
            var fullUrl = _userCredential.GetUrl(url);
            var result = _userCredential.InsertAsync(fullUrl, lstJsonEntities);
            return true;
        }

        /// <summary>
        /// Delete A Obdalin Object by Code
        /// </summary>
        /// <param name="entityCode">Obdalin Object's Code</param>
        /// <returns>TRUE  : deleted successfully, FALSE : Failed deleting</returns>
        public bool DeleteByCode<T>(string entityCode)
        {
            // entityCode is not checked before use. True follows once DeleteAsync returns, and its
            // response text is not examined.
            try
            {
                var entityName = typeof(T).Name;
                string url = string.Concat(ObdalinAttributes.WB_APIS_LINK, entityName, ObdalinAttributes.WB_APIS_SHOW_CODE_TEXT, entityCode, ObdalinAttributes.WB_APIS_FOLDERCODE_TEXT, _folderCode);
                var fullUrl = _userCredential.GetUrl(url);
                string jsonString = _userCredential.DeleteAsync(fullUrl);
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Delete A Obdalin Object by Guid Id
        /// </summary>
        /// <param name="entityId">Obdalin Object's Id</param>
        /// <returns>TRUE  : deleted successfully, FALSE : Failed deleting</returns>
        public bool DeleteById<T>(Guid entityId)
        {

            // The Guid is turned into its hyphenated text form and passed to the string overload.
            return DeleteById<T>(entityId.ToString());

        }


        /// <summary>
        /// Delete A Obdalin Object by string Id
        /// </summary>
        /// <param name="entityId">Obdalin Object's Id</param>
        /// <returns>TRUE  : deleted successfully, FALSE : Failed deleting</returns>
        public bool DeleteById<T>(string entityId)
        {
            try
            {
                var entityName = typeof(T).Name;
                // Same as DeleteByCode, but with the id segment; entityId is used without checks.
                string url = string.Concat(ObdalinAttributes.WB_APIS_LINK, entityName, ObdalinAttributes.WB_APIS_SHOW_Id_TEXT, entityId, ObdalinAttributes.WB_APIS_FOLDERCODE_TEXT, _folderCode);
                var fullUrl = _userCredential.GetUrl(url);
                string jsonString = _userCredential.DeleteAsync(fullUrl);
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Delete A Collection Obdalin Object with a condition
        /// </summary>
        /// <param name="criteria">Filter criteria</param>
        /// <returns>TRUE  : deleted successfully, FALSE : Failed deleting</returns>
        public bool DeleteFilter<T>(ICriteria criteria)
        {
            // A null criteria becomes an empty condition string, as in the filter reads.
            string tsCriteria = criteria == null ? "" : criteria.JsonCriteriaSerialize();
            return DeleteFilter<T>(tsCriteria);
        }

        /// <summary>
        /// Delete A Collection Obdalin Object with a condition
        /// </summary>
        /// <param name="condition">Filter condition</param>
        /// <returns>TRUE  : deleted successfully, FALSE : Failed deleting</returns>
        public bool DeleteFilter<T>(string condition)
        {
            try
            {
                var entityName = typeof(T).Name;
                // The URL carries only the filter segment; the condition itself goes to
                // DeleteAsync as its second argument.
                string url = string.Concat(ObdalinAttributes.WB_APIS_LINK, entityName, ObdalinAttributes.WB_APIS_SHOW_FILTERTEXT, ObdalinAttributes.WB_APIS_FOLDERCODE_TEXT, _folderCode);
                var fullUrl = _userCredential.GetUrl(url);
                string jsonString = _userCredential.DeleteAsync(fullUrl, condition);
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Delete All Obdalin Object 
        /// </summary>
        /// <returns>TRUE  : deleted successfully, FALSE : Failed deleting</returns>
        public bool DeleteAll<T>()
        {
            try
            {
                var entityName = typeof(T).Name;
                // The delete-all segment in the URL selects every entity of type T in this folder;
                // there is no condition argument.
                string url = string.Concat(ObdalinAttributes.WB_APIS_LINK, entityName, ObdalinAttributes.WB_APIS_SHOW_DELETEALLTEXT, ObdalinAttributes.WB_APIS_FOLDERCODE_TEXT, _folderCode);
                var fullUrl = _userCredential.GetUrl(url);
                string jsonString = _userCredential.DeleteAsync(fullUrl);
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public bool CheckingAccess()
        {
            try
            {
                // With no credential there is nothing to authenticate, so access is reported as
                // granted.
                if (_userCredential != null)
                {
                    
                    // The result is whatever Authentication reports; its exceptions go up to the
                    // caller.
                    return _userCredential.Authentication();
                }
                else
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                //___Throw Exception to the layer above
                throw e;
            }
        }

    }
}
