using System;
using System.Collections.Generic;

namespace NorlaLio.JsonClass
{
    /// <summary>
    /// An element holding other elements (structure, array or document root), in the order read.
    /// </summary>
    public class JsonListClass : JsonElementClass
    {
        public List<JsonElementClass> Elements = new List<JsonElementClass>();

        public JsonListClass(string pElementName, string pTypeOfElement, JsonElementClass pParent)
            : base(pElementName, pTypeOfElement, pParent)
        {
        }

        public void AddElement(JsonElementClass pElement)
        {
            Elements.Add(pElement);
        }

        /// <summary>
        /// First direct child with that name, the case of the name ignored; null when none.
        /// </summary>
        public JsonElementClass GetFirstElement(string pstrName)
        {
            foreach (JsonElementClass element in Elements)
            {
                if (string.Equals(element.strElementName, pstrName, StringComparison.OrdinalIgnoreCase))
                {
                    return element;
                }
            }
            return null;
        }

        /// <summary>
        /// Every element with that name at any depth, in document order; null when none.
        /// </summary>
        public List<JsonElementClass> GetByElementName(string pstrName)
        {
            List<JsonElementClass> lstFound = new List<JsonElementClass>();
            Collect(pstrName, lstFound);
            return lstFound.Count > 0 ? lstFound : null;
        }

        void Collect(string pstrName, List<JsonElementClass> plstFound)
        {
            foreach (JsonElementClass element in Elements)
            {
                if (element.strElementName == pstrName)
                {
                    plstFound.Add(element);
                }
                JsonListClass list = element as JsonListClass;
                if (list != null)
                {
                    list.Collect(pstrName, plstFound);
                }
            }
        }
    }
}
