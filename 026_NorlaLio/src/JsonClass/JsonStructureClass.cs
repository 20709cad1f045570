/*
 * A JSON object node whose ToJson writes the optional quoted name, then its children's JSON joined
 * by commas inside braces. For example, a structure named "end" with no children gives "end": {},
 * and an unnamed one gives {}.
 */
namespace NorlaLio.JsonClass
{
    public class JsonStructureClass : JsonListClass
    {
        public JsonStructureClass(string pElementName, JsonElementClass pParent)
            : base(pElementName, "STRUCTURE", pParent)
        {
        }
        public JsonStructureClass(JsonElementClass pParent)
            : base("", "STRUCTURE", pParent)
        {
        }

        public override string ToJson()
        {
            string strReturn = "";

            if ( !string.IsNullOrEmpty( strElementName) )
            {
                strReturn += "\"" + strElementName + "\": ";
            }
            strReturn += "{";

            int i = 0;
            foreach (JsonElementClass element in Elements)
            {
                if (i > 0)
                {
                    strReturn += ",";
                }
                strReturn += element.ToJson();
                i++;
            }
            strReturn += "}";

            return strReturn;
        }
    }
}
