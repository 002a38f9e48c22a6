// Stand-in for the SimpleJSON library: a small JSON reader and writer with the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    public abstract class JSONNode
    {
        public virtual string Value { get { return ""; } }
        public virtual JSONNode this[string aKey] { get { return null; } set { } }

        public int AsInt { get { return (int)AsDouble; } }
        public long AsLong { get { long v; return long.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : (long)AsDouble; } }
        public float AsFloat { get { return (float)AsDouble; } }
        private double AsDouble { get { double v; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0; } }
        /// <summary>
        /// A value that is neither true nor false counts as true here only when it reads as a
        /// nonzero number, so "yes" gives false; SimpleJSON counts any non-empty value as true.
        /// </summary>
        public bool AsBool { get { bool v; return bool.TryParse(Value, out v) ? v : AsDouble != 0; } }
        public JSONArray AsArray { get { return this as JSONArray; } }
        public JSONClass AsObject { get { return this as JSONClass; } }

        public static implicit operator JSONNode(string aValue) { return new JSONData(aValue); }
        public static implicit operator string(JSONNode aNode) { return aNode == null ? null : aNode.Value; }

        internal abstract void Write(StringBuilder aText);

        public override string ToString()
        {
            StringBuilder text = new StringBuilder();
            Write(text);
            return text.ToString();
        }

        internal static void WriteString(StringBuilder aText, string aValue)
        {
            aText.Append('"');
            foreach (char c in aValue)
            {
                switch (c)
                {
                    case '"': aText.Append("\\\""); break;
                    case '\\': aText.Append("\\\\"); break;
                    case '\n': aText.Append("\\n"); break;
                    case '\r': aText.Append("\\r"); break;
                    case '\t': aText.Append("\\t"); break;
                    default:
                        if (c < ' ') aText.Append("\\u").Append(((int)c).ToString("x4"));
                        else aText.Append(c);
                        break;
                }
            }
            aText.Append('"');
        }
    }

    /// <summary>A string, number, bool or null.</summary>
    public class JSONData : JSONNode
    {
        private string _Value;
        private bool _IsString;

        public JSONData(string aValue) { _Value = aValue; _IsString = aValue != null; }
        public JSONData(float aValue) : this(aValue.ToString("R", CultureInfo.InvariantCulture), false) { }
        public JSONData(double aValue) : this(aValue.ToString("R", CultureInfo.InvariantCulture), false) { }
        public JSONData(int aValue) : this(aValue.ToString(CultureInfo.InvariantCulture), false) { }
        public JSONData(long aValue) : this(aValue.ToString(CultureInfo.InvariantCulture), false) { }
        public JSONData(bool aValue) : this(aValue ? "true" : "false", false) { }
        internal JSONData(string aValue, bool aIsString) { _Value = aValue; _IsString = aIsString; }

        public override string Value { get { return _Value; } }

        internal override void Write(StringBuilder aText)
        {
            if (_Value == null) aText.Append("null");
            else if (_IsString) WriteString(aText, _Value);
            else aText.Append(_Value);
        }
    }

    public class JSONArray : JSONNode, IEnumerable<JSONNode>
    {
        private List<JSONNode> _List = new List<JSONNode>();

        public int Count { get { return _List.Count; } }

        public JSONNode this[int aIndex]
        {
            get { return aIndex >= 0 && aIndex < _List.Count ? _List[aIndex] : null; }
        }

        public void Add(JSONNode aItem) { _List.Add(aItem); }

        public IEnumerator<JSONNode> GetEnumerator() { return _List.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        internal override void Write(StringBuilder aText)
        {
            aText.Append('[');
            for (int i = 0; i < _List.Count; i++)
            {
                if (i > 0) aText.Append(',');
                WriteNode(aText, _List[i]);
            }
            aText.Append(']');
        }

        internal static void WriteNode(StringBuilder aText, JSONNode aNode)
        {
            if (aNode == null) aText.Append("null");
            else aNode.Write(aText);
        }
    }

    public class JSONClass : JSONNode, IEnumerable<KeyValuePair<string, JSONNode>>
    {
        private Dictionary<string, JSONNode> _Dict = new Dictionary<string, JSONNode>();

        public override JSONNode this[string aKey]
        {
            get { JSONNode node; return _Dict.TryGetValue(aKey, out node) ? node : null; }
            set { _Dict[aKey] = value; }
        }

        /// <summary>
        /// False when the key is missing or its value cannot be read as T (a node type, string or
        /// primitive).
        /// </summary>
        public bool TryGetValue<T>(string aKey, out T aValue)
        {
            aValue = default(T);
            JSONNode node;
            if (!_Dict.TryGetValue(aKey, out node) || node == null) return false;
            if (typeof(JSONNode).IsAssignableFrom(typeof(T)))
            {
                if (!(node is T)) return false;
                aValue = (T)(object)node;
                return true;
            }
            if (typeof(T) == typeof(string))
            {
                aValue = (T)(object)node.Value;
                return true;
            }
            try
            {
                aValue = (T)Convert.ChangeType(node.Value, typeof(T), CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator() { return _Dict.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        internal override void Write(StringBuilder aText)
        {
            aText.Append('{');
            bool first = true;
            foreach (KeyValuePair<string, JSONNode> p in _Dict)
            {
                if (!first) aText.Append(',');
                first = false;
                WriteString(aText, p.Key);
                aText.Append(':');
                JSONArray.WriteNode(aText, p.Value);
            }
            aText.Append('}');
        }
    }

    public static class JSON
    {
        /// <summary>
        /// Null for null or malformed text; the context names the caller in the logged error.
        /// </summary>
        public static JSONNode Parse(string aJSON, string aContext)
        {
            if (aJSON == null) return null;
            int pos = 0;
            try
            {
                JSONNode node = ReadValue(aJSON, ref pos);
                SkipSpace(aJSON, ref pos);
                if (pos != aJSON.Length) throw new FormatException("unexpected text at " + pos);
                return node;
            }
            catch (Exception e)
            {
                // Bad text is logged and gives null here, whereas SimpleJSON's Parse takes only
                // the text and throws when it cannot read it.
                UnityEngine.Debug.LogError("JSON parse error in " + aContext + ": " + e.Message);
                return null;
            }
        }

        private static void SkipSpace(string aText, ref int aPos)
        {
            while (aPos < aText.Length && char.IsWhiteSpace(aText[aPos])) aPos++;
        }

        private static char Next(string aText, ref int aPos)
        {
            SkipSpace(aText, ref aPos);
            if (aPos >= aText.Length) throw new FormatException("unexpected end");
            return aText[aPos];
        }

        private static void Expect(string aText, ref int aPos, char aChar)
        {
            if (Next(aText, ref aPos) != aChar) throw new FormatException("expected '" + aChar + "' at " + aPos);
            aPos++;
        }

        private static JSONNode ReadValue(string aText, ref int aPos)
        {
            char c = Next(aText, ref aPos);
            if (c == '{')
            {
                JSONClass obj = new JSONClass();
                aPos++;
                if (Next(aText, ref aPos) == '}') { aPos++; return obj; }
                while (true)
                {
                    if (Next(aText, ref aPos) != '"') throw new FormatException("expected a key at " + aPos);
                    string key = ReadString(aText, ref aPos);
                    Expect(aText, ref aPos, ':');
                    obj[key] = ReadValue(aText, ref aPos);
                    if (Next(aText, ref aPos) == '}') { aPos++; return obj; }
                    Expect(aText, ref aPos, ',');
                }
            }
            if (c == '[')
            {
                JSONArray array = new JSONArray();
                aPos++;
                if (Next(aText, ref aPos) == ']') { aPos++; return array; }
                while (true)
                {
                    array.Add(ReadValue(aText, ref aPos));
                    if (Next(aText, ref aPos) == ']') { aPos++; return array; }
                    Expect(aText, ref aPos, ',');
                }
            }
            if (c == '"') return new JSONData(ReadString(aText, ref aPos));
            int start = aPos;
            while (aPos < aText.Length && (char.IsLetterOrDigit(aText[aPos]) || "+-.".IndexOf(aText[aPos]) >= 0)) aPos++;
            string word = aText.Substring(start, aPos - start);
            double number;
            if (word == "null") return new JSONData(null, false);
            if (word == "true" || word == "false") return new JSONData(word, false);
            if (word.Length > 0 && double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) return new JSONData(word, false);
            // An unquoted word that is not null, true, false or a number is an error here;
            // SimpleJSON keeps such a word as a string value.
            throw new FormatException("unexpected '" + word + "' at " + start);
        }

        private static string ReadString(string aText, ref int aPos)
        {
            StringBuilder text = new StringBuilder();
            aPos++;
            while (true)
            {
                if (aPos >= aText.Length) throw new FormatException("unterminated string");
                char c = aText[aPos++];
                if (c == '"') return text.ToString();
                if (c != '\\') { text.Append(c); continue; }
                if (aPos >= aText.Length) throw new FormatException("unterminated string");
                char e = aText[aPos++];
                switch (e)
                {
                    case 'n': text.Append('\n'); break;
                    case 'r': text.Append('\r'); break;
                    case 't': text.Append('\t'); break;
                    case 'b': text.Append('\b'); break;
                    case 'f': text.Append('\f'); break;
                    case 'u':
                        if (aPos + 4 > aText.Length) throw new FormatException("short \\u escape");
                        text.Append((char)int.Parse(aText.Substring(aPos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                        aPos += 4;
                        break;
                    default: text.Append(e); break;
                }
            }
        }
    }
}
