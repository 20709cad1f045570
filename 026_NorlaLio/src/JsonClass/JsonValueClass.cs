/*
 * Leaf node that stores a value as text plus a type tag, and writes itself as a JSON fragment
 * prefixed by its name when it has one.
 */
namespace NorlaLio.JsonClass
{
    /// <summary>
    /// A leaf value. strTypeOfValue is "TEXT" (written quoted), or "NUMBER", "BOOLEAN", "NULL"
    /// (written as they are).
    /// </summary>
    public class JsonValueClass : JsonElementClass
    {
        public string strValue;
        public string strTypeOfValue;

        public JsonValueClass(string pElementName, string pstrValue, string pstrTypeOfValue, JsonElementClass pParent)
            : base(pElementName, "VALUE", pParent)
        {
            SetValue(pstrValue, pstrTypeOfValue);
        }

        public void SetValue(string pstrValue, string pstrTypeOfValue)
        {
            strValue = pstrValue;
            strTypeOfValue = pstrTypeOfValue;
        }

        public override string ToJson()
        {
            string strReturn = "";
            // An empty or null name writes the bare value; the name age with NUMBER 42 gives
            // "age": 42.
            if (!string.IsNullOrEmpty(strElementName))
            {
                strReturn += "\"" + strElementName + "\": ";
            }
            if (strTypeOfValue == "TEXT")
            {
                strReturn += Quote(strValue ?? "");
            }
            else
            {
                // Values that are not text are written verbatim, and an empty or null one becomes
                // null, so NUMBER with "" writes null.
                strReturn += string.IsNullOrEmpty(strValue) ? "null" : strValue;
            }
            return strReturn;
        }
    }
}
