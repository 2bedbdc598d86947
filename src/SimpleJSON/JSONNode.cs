/*
 * Is the shared base of the JSON tree and holds the text reader. Parse starts at position 0, and
 * ParseNode walks the text recursively, passing a single position by ref through NextIsNot,
 * ParseString, SkipSpace and Expect, each of which advances it past what it consumed. Containers
 * call ParseNode again for each item, quoted text becomes a JSONData through ParseString, and
 * anything else is cut out as raw text. Subclasses override Value, the two ToString forms and
 * Serialize, and the As properties convert through Value.
 */
using System.Globalization;
using System.IO;
using System.Text;

namespace SimpleJSON
{
    /// <summary>
    /// Base of every JSON node. The As properties read and write Value as invariant text; text that
    /// does not parse reads as 0 or false.
    /// </summary>
    public class JSONNode
    {
        public virtual string Value
        {
            get { return ""; }
            set { }
        }

        public virtual int AsInt
        {
            // The Integer style allows a sign and surrounding whitespace but no decimal point, so
            // "12.5" reads as 0, not 12.
            get { int v; return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0; }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }

        public virtual float AsFloat
        {
            get { float v; return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f; }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }

        public virtual double AsDouble
        {
            get { double v; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0.0; }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }

        public virtual bool AsBool
        {
            // bool.TryParse ignores case, so "True" reads as true, while "1" or "yes" read as
            // false.
            get { bool v; return bool.TryParse(Value, out v) && v; }
            set { Value = value ? "true" : "false"; }
        }

        public virtual string ToString(string aPrefix)
        {
            // A subclass that does not override this prints its compact form at any depth of
            // indentation.
            return ToString();
        }

        /// <summary>
        /// The base writes no bytes; the containers override it to write their tag byte, their
        /// count and their children.
        /// </summary>
        public virtual void Serialize(BinaryWriter aWriter)
        {
        }

        public static string Escape(string aText)
        {
            StringBuilder result = new StringBuilder();
            // Only the seven listed characters are escaped and every other character is copied as
            // is, so a"b becomes a\"b and '/' stays unescaped.
            foreach (char c in aText)
            {
                switch (c)
                {
                    case '\\': result.Append("\\\\"); break;
                    case '\"': result.Append("\\\""); break;
                    case '\n': result.Append("\\n"); break;
                    case '\r': result.Append("\\r"); break;
                    case '\t': result.Append("\\t"); break;
                    case '\b': result.Append("\\b"); break;
                    case '\f': result.Append("\\f"); break;
                    default: result.Append(c); break;
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Builds JSONClass, JSONArray and JSONData nodes from the text. Numbers, true, false and
        /// null are kept as the text of a JSONData.
        /// </summary>
        public static JSONNode Parse(string aJSON)
        {
            int pos = 0;
            return ParseNode(aJSON, ref pos);
        }

        static JSONNode ParseNode(string text, ref int pos)
        {
            SkipSpace(text, ref pos);
            // Reading text[pos] past the end throws IndexOutOfRangeException, so empty or
            // truncated input fails here instead of returning a node.
            char c = text[pos];
            if (c == '{')
            {
                JSONClass node = new JSONClass();
                pos++;
                // NextIsNot consumes the separating comma and the closing brace, so after the loop
                // pos is just past '}'.
                while (NextIsNot(text, ref pos, '}'))
                {
                    // ParseString expects an opening quote at pos, so an unquoted key throws
                    // FormatException.
                    string key = ParseString(text, ref pos);
                    SkipSpace(text, ref pos);
                    Expect(text, ref pos, ':');
                    node.Add(key, ParseNode(text, ref pos));
                }
                return node;
            }
            if (c == '[')
            {
                JSONArray node = new JSONArray();
                pos++;
                while (NextIsNot(text, ref pos, ']'))
                {
                    node.Add(ParseNode(text, ref pos));
                }
                return node;
            }
            if (c == '\"')
            {
                return new JSONData(ParseString(text, ref pos));
            }
            // Bare values run up to the next comma, closing bracket or whitespace: in "12.5}" the
            // node holds "12.5" and pos stops on '}'.
            int start = pos;
            while (pos < text.Length && ",}] \t\r\n".IndexOf(text[pos]) < 0) pos++;
            return new JSONData(text.Substring(start, pos - start));
        }

        /// <summary>
        /// Skips a comma between items; false at the closing bracket, which it consumes.
        /// </summary>
        static bool NextIsNot(string text, ref int pos, char close)
        {
            SkipSpace(text, ref pos);
            // One comma is skipped whether or not an item came before it, so a comma right after
            // the opening bracket or just before the closing one is passed over as well.
            if (text[pos] == ',') pos++;
            SkipSpace(text, ref pos);
            if (text[pos] != close) return true;
            pos++;
            return false;
        }

        static string ParseString(string text, ref int pos)
        {
            Expect(text, ref pos, '\"');
            StringBuilder result = new StringBuilder();
            while (text[pos] != '\"')
            {
                char c = text[pos++];
                if (c == '\\')
                {
                    // Escapes with no case below, such as \", \\ and \/, keep the escaped
                    // character itself.
                    c = text[pos++];
                    switch (c)
                    {
                        case 'n': c = '\n'; break;
                        case 'r': c = '\r'; break;
                        case 't': c = '\t'; break;
                        case 'b': c = '\b'; break;
                        case 'f': c = '\f'; break;
                        case 'u':
                            c = (char)int.Parse(text.Substring(pos, 4), NumberStyles.HexNumber);
                            pos += 4;
                            break;
                    }
                }
                result.Append(c);
            }
            // Steps past the closing quote, so the caller resumes right after the string.
            pos++;
            return result.ToString();
        }

        static void SkipSpace(string text, ref int pos)
        {
            while (pos < text.Length && char.IsWhiteSpace(text[pos])) pos++;
        }

        static void Expect(string text, ref int pos, char c)
        {
            if (text[pos] != c) throw new System.FormatException("JSON: expected '" + c + "' at " + pos);
            pos++;
        }
    }
}
