/*
 * Base node of a JSON tree: each element carries a name, a kind tag and a link to its parent, and
 * writes itself out through ToJson. ToJson returns an empty string here and is overridden by the
 * value class, which uses Quote to turn text into a JSON string literal.
 */
namespace NorlaLio.JsonClass
{
    /// <summary>
    /// One node of the JSON tree: a named value, structure, array or the document root.
    /// strTypeOfElement is "VALUE", "STRUCTURE", "ARRAY" or "ROOT".
    /// </summary>
    public class JsonElementClass
    {
        public string strElementName;
        public string strTypeOfElement;
        public JsonElementClass Parent;

        public JsonElementClass(string pElementName, string pTypeOfElement, JsonElementClass pParent)
        {
            strElementName = pElementName;
            strTypeOfElement = pTypeOfElement;
            Parent = pParent;
        }

        public virtual string ToJson()
        {
            return "";
        }

        internal static string Quote(string pstrText)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder("\"");
            foreach (char c in pstrText)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ')
                            sb.Append("\\u" + ((int)c).ToString("x4"));
                        else
                            sb.Append(c);
                        break;
                }
            }
            return sb.Append('"').ToString();
        }
    }
}
