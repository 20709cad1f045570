/*
 * Writes a JSON array: a "name": prefix only when the element has a name, then each child's own
 * ToJson output, comma-separated in list order inside square brackets.
 */
namespace NorlaLio.JsonClass
{
    public class JsonArrayClass : JsonListClass
    {
        public JsonArrayClass(string pElementName, JsonElementClass pParent)
            : base(pElementName, "ARRAY", pParent)
        {
        }

        public override string ToJson()
        {
            string strReturn = "";
            // Items read by JsonDocumentClass into an array have empty names, so nested arrays
            // come out as a bare [...].
            if (!string.IsNullOrEmpty(strElementName))
            {
                strReturn += "\"" + strElementName + "\": ";
            }
            strReturn += "[";
            for (int i = 0; i < Elements.Count; i++)
            {
                if (i > 0)
                {
                    strReturn += ",";
                }
                strReturn += Elements[i].ToJson();
            }
            return strReturn + "]";
        }
    }
}
