/*
 * Adds a JSON document to GoogleRequestClass. JsonRequest runs Request and parses the response
 * into a new JsonDocumentClass. The field helpers read and write the top-level elements of Json,
 * the document each Calendar or Task subclass holds for one resource.
 */
using System;
using System.Collections.Generic;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace NorlaLio.GoogleClass
{
    public class GoogleJsonRequestClass: GoogleRequestClass
    {
        internal JsonClass.JsonDocumentClass Json;
        public GoogleJsonRequestClass()
        {
            Json = new JsonClass.JsonDocumentClass();
        }

        /// <summary>
        /// Uses the instance's _strApiUrl as the base, which the subclasses set in their
        /// constructors.
        /// </summary>
        public virtual JsonClass.JsonDocumentClass JsonRequest(string pstrRequest, List<string> pUrlParam, string pstrHeaderValue, string pstrJson)
        {
            return JsonRequest(_strApiUrl, pstrRequest, pUrlParam, pstrHeaderValue, pstrJson);
        }

        public virtual JsonClass.JsonDocumentClass JsonRequest(string pstrApiUrl, string pstrRequest, List<string> pUrlParam, string pstrHeaderValue, string pstrJson)
        {
            string reponse = Request(pstrApiUrl, pstrRequest, pUrlParam, pstrHeaderValue, pstrJson);
            // A failed request makes Request return null, so callers get null here instead of an
            // exception and can read RequestError or Error for the cause.
            if (string.IsNullOrEmpty(reponse))
            {
                return null;
            }
            JsonClass.JsonDocumentClass oReturn =  new JsonClass.JsonDocumentClass();
            oReturn.Load(reponse);

            return oReturn;
        }

        /// <summary>
        /// Scans the top-level elements in order and returns the first whose name, with double
        /// quotes removed, equals pstrFieldName. Nested fields are not searched, and a missing
        /// field gives null.
        /// </summary>
        public virtual JsonClass.JsonElementClass GetFirstField(string pstrFieldName)
        {
            bool bFound = false;
            JsonClass.JsonElementClass oReturn = null;
            for (int ct= 0; !bFound && ct < Json.Elements.Count; ct++)
            {
                if ((Json.Elements[ct]).strElementName.Replace("\"", "") == pstrFieldName)
                {
                    oReturn = Json.Elements[ct];
                    bFound = true;
                }
            }
            return oReturn;
        }
        /// <summary>
        /// A ROOT element is already a document and becomes Json itself. Any other element is cast
        /// to a structure and loaded into a fresh document. Null input leaves Json unchanged.
        /// </summary>
        internal void InitFields(JsonClass.JsonListClass pDoc)
        {
            if (pDoc != null)
            {
                if (pDoc.strTypeOfElement == "ROOT")
                {
                    Json = (JsonClass.JsonDocumentClass)pDoc;
                }
                else
                {
                    Json = new JsonClass.JsonDocumentClass();
                    Json.Load((JsonClass.JsonStructureClass)pDoc);
                }
            }
        }
        /// <summary>
        /// Adds a value element when the name is absent and updates it when the first match is a
        /// VALUE. Other element types are left untouched without error.
        /// </summary>
        public void SetField(string pstrName, string pstrValue, string pstrTypeOfValue)
        {
            JsonClass.JsonElementClass oFirstElement = Json.GetFirstElement(pstrName);
            if (oFirstElement == null)
            {
                Json.Elements.Add(new JsonClass.JsonValueClass(pstrName, pstrValue, pstrTypeOfValue, Json));
            }
            else
            {
                if (oFirstElement.strTypeOfElement == "VALUE")
                {
                    ((JsonClass.JsonValueClass)oFirstElement).SetValue(pstrValue, pstrTypeOfValue);
                }
            }
        }
    }
}
