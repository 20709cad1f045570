/*
 * Parses JSON text into a tree of JsonStructureClass, JsonArrayClass and JsonValueClass elements
 * under this root, and writes the root's elements back out as an object. Load(string) sets the
 * shared cursor Text and Pos, then the private readers advance Pos by recursive descent:
 * ReadMembers loops over members or items and calls ReadValue, which recurses into ReadMembers for
 * nested brackets and uses ReadString for quoted text. Expect, ReadValue and Load throw
 * FormatException carrying the zero-based index where parsing stopped.
 */
using System;
using System.Globalization;
using System.Text;

namespace NorlaLio.JsonClass
{
    /// <summary>
    /// The root of a JSON object: Load reads a reply text (or takes the members of a structure)
    /// into Elements, ToJson writes them back.
    /// </summary>
    public class JsonDocumentClass : JsonListClass
    {
        /// <summary>
        /// The parse cursor shared by all private readers; Pos is the index of the next unread
        /// character.
        /// </summary>
        string Text;
        int Pos;

        public JsonDocumentClass()
            : base("", "ROOT", null)
        {
        }

        public void Load(string pstrJson)
        {
            // Clearing first makes a second Load replace rather than append; a top-level object
            // and a top-level array are both read straight into this root's Elements.
            Elements.Clear();
            Text = pstrJson;
            Pos = 0;
            SkipBlank();
            if (Peek() == '{')
            {
                ReadMembers(this, '}');
            }
            else if (Peek() == '[')
            {
                ReadMembers(this, ']');
            }
            else
            {
                throw new FormatException("JSON object expected at position " + Pos);
            }
        }

        public void Load(JsonStructureClass pStructure)
        {
            // Replaces the current elements with the structure's, in the same order; nothing is
            // parsed, so Text and Pos are left as they were.
            Elements.Clear();
            Elements.AddRange(pStructure.Elements);
        }

        public override string ToJson()
        {
            // Members are joined with commas in list order with no added whitespace.
            StringBuilder sb = new StringBuilder("{");
            for (int i = 0; i < Elements.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(",");
                }
                sb.Append(Elements[i].ToJson());
            }
            return sb.Append("}").ToString();
        }

        // Reads the members of an object ('}') or the items of an array (']') into pList;
        // the opening bracket is at Pos.
        void ReadMembers(JsonListClass pList, char pcClose)
        {
            // Steps over the opening bracket the caller already saw with Peek; an empty container
            // such as "{}" or "[ ]" ends here with no elements.
            Pos++;
            SkipBlank();
            if (Peek() == pcClose)
            {
                Pos++;
                return;
            }
            while (true)
            {
                string strName = "";
                // Only object members carry a name; array items get an empty name, which
                // JsonArrayClass.ToJson uses to leave out the prefix.
                if (pcClose == '}')
                {
                    strName = ReadString();
                    SkipBlank();
                    Expect(':');
                }
                pList.AddElement(ReadValue(strName, pList));
                SkipBlank();
                // A comma always leads to another value, so a trailing comma fails: in "[1,]"
                // ReadValue scans an empty word at ']' and throws "Invalid JSON value ''"; in an
                // object, ReadString fails on the missing quote.
                if (Peek() == ',')
                {
                    Pos++;
                    SkipBlank();
                    continue;
                }
                // Anything other than a comma or the matching bracket, end of text included,
                // throws here.
                Expect(pcClose);
                return;
            }
        }

        JsonElementClass ReadValue(string pstrName, JsonListClass pParent)
        {
            SkipBlank();
            char c = Peek();
            if (c == '{')
            {
                JsonStructureClass oStructure = new JsonStructureClass(pstrName, pParent);
                ReadMembers(oStructure, '}');
                return oStructure;
            }
            if (c == '[')
            {
                JsonArrayClass oArray = new JsonArrayClass(pstrName, pParent);
                ReadMembers(oArray, ']');
                return oArray;
            }
            if (c == '"')
            {
                return new JsonValueClass(pstrName, ReadString(), "TEXT", pParent);
            }
            // A bare word runs up to a comma, a closing bracket or a space, tab, CR or LF; a colon
            // does not end it.
            int start = Pos;
            while (Pos < Text.Length && ",}] \t\r\n".IndexOf(Text[Pos]) < 0)
            {
                Pos++;
            }
            string strWord = Text.Substring(start, Pos - start);
            double dummy;
            // Literals match case-sensitively, so "True" falls through to the number test and
            // throws.
            if (strWord == "true" || strWord == "false")
            {
                return new JsonValueClass(pstrName, strWord, "BOOLEAN", pParent);
            }
            if (strWord == "null")
            {
                // null is stored as empty text with type NULL, so only the type separates it from
                // an empty string.
                return new JsonValueClass(pstrName, "", "NULL", pParent);
            }
            // The word is checked as an invariant-culture number but kept as its source text, so
            // "1.5e3" stays "1.5e3"; dummy is discarded.
            if (double.TryParse(strWord, NumberStyles.Float, CultureInfo.InvariantCulture, out dummy))
            {
                return new JsonValueClass(pstrName, strWord, "NUMBER", pParent);
            }
            throw new FormatException("Invalid JSON value '" + strWord + "' at position " + start);
        }

        string ReadString()
        {
            // Entered with Pos on the opening quote; leaves Pos just past the closing quote.
            Expect('"');
            StringBuilder sb = new StringBuilder();
            while (Pos < Text.Length && Text[Pos] != '"')
            {
                char c = Text[Pos++];
                // A backslash that is the last character is kept as a plain backslash, and the
                // missing closing quote then makes Expect throw.
                if (c == '\\' && Pos < Text.Length)
                {
                    char e = Text[Pos++];
                    switch (e)
                    {
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 't': sb.Append('\t'); break;
                        case 'b': sb.Append('\b'); break;
                        case 'f': sb.Append('\f'); break;
                        case 'u':
                            sb.Append((char)Convert.ToInt32(Text.Substring(Pos, 4), 16));
                            Pos += 4;
                            break;
                        // Covers \", \\ and \/ by appending the escaped character itself; other
                        // letters pass through alone.
                        default: sb.Append(e); break;
                    }
                }
                else
                {
                    sb.Append(c);
                }
            }
            // Reaching end of text without a closing quote fails here.
            Expect('"');
            return sb.ToString();
        }

        char Peek()
        {
            // '\0' stands for end of text, so callers compare without a length check.
            return Pos < Text.Length ? Text[Pos] : '\0';
        }

        void Expect(char c)
        {
            if (Peek() != c)
            {
                throw new FormatException("'" + c + "' expected at position " + Pos);
            }
            Pos++;
        }

        void SkipBlank()
        {
            while (Pos < Text.Length && char.IsWhiteSpace(Text[Pos]))
            {
                Pos++;
            }
        }
    }
}
