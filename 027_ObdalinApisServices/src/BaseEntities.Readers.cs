/*
 * Reads entities from the API by building an address from the type name of T, the folder code held
 * by the instance and a code, id or filter suffix, then passing it through the credential's
 * GetUrl. The fetched text runs through ProcessTranslateId before it is converted to objects.
 * Single-object reads end in GetByInputUrl, list reads convert the result to a list of T, and the
 * projection read returns the raw JSON array. Lookups by code or id use GET, and filtered reads
 * send the condition as a POST body.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;
using Obdalin.Serializer;

namespace Obdalin.Apis.Services
{
    public abstract partial class BaseEntities
    {
        public T GetByCode<T>(string entityCode) where T : BaseOM
        {
            var entityName = typeof(T).Name;
            // For a type named Customer, code C1 and folder F, the address is WB_APIS_LINK
            // followed by Customer/Code/C1/Folder/F.
            string url = string.Concat(ObdalinAttributes.WB_APIS_LINK, entityName, ObdalinAttributes.WB_APIS_SHOW_CODE_TEXT, entityCode, ObdalinAttributes.WB_APIS_FOLDERCODE_TEXT, _folderCode);
            return GetByInputUrl<T>(_userCredential.GetUrl(url, Setting));
        }

        public T GetById<T>(string entityId) where T : BaseOM
        {
            var entityName = typeof(T).Name;
            string url = string.Concat(ObdalinAttributes.WB_APIS_LINK, entityName, ObdalinAttributes.WB_APIS_SHOW_Id_TEXT, entityId, ObdalinAttributes.WB_APIS_FOLDERCODE_TEXT, _folderCode);
            return GetByInputUrl<T>(_userCredential.GetUrl(url, Setting));
        }

        public IList<T> GetAll<T>() where T : BaseOM
        {
            var entityName = typeof(T).Name;
            string url = string.Concat(ObdalinAttributes.WB_APIS_LINK, entityName, ObdalinAttributes.WB_APIS_FOLDERCODE_TEXT, _folderCode);
            var result = ProcessTranslateId(DicTranslateId, _userCredential.GetAsyncWithChunkingData(_userCredential.GetUrl(url, Setting)));
            return ObdalinConverter.FromJsonStringToListObject<T>(result);
        }

        /// <summary>
        /// The condition (a serialized criteria) goes in the body of a POST to the filter address.
        /// </summary>
        public IList<T> GetFilterAll<T>(string condition)
        {
            var entityName = typeof(T).Name;
            // The filter address has no code or id part, because the condition in the body selects
            // the rows.
            string url = string.Concat(ObdalinAttributes.WB_APIS_LINK, entityName, ObdalinAttributes.WB_APIS_SHOW_FILTERTEXT, ObdalinAttributes.WB_APIS_FOLDERCODE_TEXT, _folderCode);
            var result = ProcessTranslateId(DicTranslateId, _userCredential.PostAsync(_userCredential.GetUrl(url, Setting), condition));
            return ObdalinConverter.FromJsonStringToListObject<T>(result);
        }

        /// <summary>
        /// Rows of a criteria with projections, as the server gives them: one array of values a row.
        /// </summary>
        public JArray GetFillterAll(string condition, string entityName)
        {
            string url = string.Concat(ObdalinAttributes.WB_APIS_LINK, entityName, ObdalinAttributes.WB_APIS_SHOW_FILTERTEXT, ObdalinAttributes.WB_APIS_FOLDERCODE_TEXT, _folderCode);
            // Unlike the other reads, this one creates its own HTTP client and skips id
            // translation, parsing the answer straight into an array.
            return JArray.Parse(_userCredential.PostAsync(_userCredential.CreateHttpClient(), _userCredential.GetUrl(url, Setting), condition));
        }

        /// <summary>
        /// Null when the server holds nothing at this address.
        /// </summary>
        public T GetByInputUrl<T>(string url) where T : BaseOM
        {
            var result = ProcessTranslateId(DicTranslateId, _userCredential.GetAsyncWithChunkingData(url));
            return (T)ObdalinConverter.FromJsonToObdalinObject(result, typeof(T));
        }
    }
}
