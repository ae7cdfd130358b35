// Stand-in for SimpleJSON's JSONNode: a parsed JSON value read by key, by index or as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    /// <summary>
    /// An object, an array or a plain value (string, number, true, false, null).
    /// </summary>
    public class JSONNode
    {
        readonly JSONContainerType? container;
        readonly List<string> keys = new List<string>();
        readonly List<JSONNode> items = new List<JSONNode>();
        readonly string value = "";

        JSONNode(JSONContainerType container)
        {
            this.container = container;
        }

        JSONNode(string value)
        {
            this.value = value;
        }

        /// <summary>
        /// An object's value by key; null when it has no such key, or for anything but an object.
        /// </summary>
        public JSONNode this[string key]
        {
            get
            {
                // A missing key gives plain null here, unlike SimpleJSON, whose object indexer
                // returns a lazy-creator node that compares equal to null and can still be
                // assigned into.
                int i = container == JSONContainerType.Object ? keys.LastIndexOf(key) : -1;
                return i < 0 ? null : items[i];
            }
        }

        /// <summary>
        /// An array's or object's value by position; null when out of range.
        /// </summary>
        public JSONNode this[int index]
        {
            // An out-of-range index gives plain null here, while SimpleJSON's array indexer
            // returns a lazy-creator node instead.
            get { return index >= 0 && index < items.Count ? items[index] : null; }
        }

        /// <summary>
        /// The text of a string (unescaped), a number as written, "true", "false" or "null";
        /// empty for an object or array.
        /// </summary>
        public string Value
        {
            // A number keeps its text exactly as written, so "1.50" stays "1.50"; SimpleJSON's
            // number node holds a double and gives its invariant-culture text, "1.5".
            get { return value; }
        }

        /// <summary>
        /// The number of an object's or array's values; 0 for a plain value.
        /// </summary>
        public int Count
        {
            get { return items.Count; }
        }

        /// <summary>
        /// Reads one JSON value filling the whole text (whitespace aside); a malformed text
        /// throws a FormatException.
        /// </summary>
        public static JSONNode Parse(string aJSON)
        {
            if (aJSON == null)
            {
                throw new FormatException("JSON: no text");
            }
            int pos = 0;
            // Any malformed text throws a FormatException here, whereas SimpleJSON's parser is
            // lenient: it accepts much malformed input, such as unquoted words, and throws a plain
            // Exception only for a few errors.
            JSONNode node = ParseValue(aJSON, ref pos);
            SkipSpace(aJSON, ref pos);
            if (pos < aJSON.Length)
            {
                throw Error(aJSON, pos);
            }
            return node;
        }

        static JSONNode ParseValue(string s, ref int pos)
        {
            SkipSpace(s, ref pos);
            if (pos >= s.Length)
            {
                throw Error(s, pos);
            }
            char c = s[pos];
            if (c == '{' || c == '[')
            {
                bool isObject = c == '{';
                char close = isObject ? '}' : ']';
                var node = new JSONNode(isObject ? JSONContainerType.Object : JSONContainerType.Array);
                pos++;
                SkipSpace(s, ref pos);
                if (pos < s.Length && s[pos] == close)
                {
                    pos++;
                    return node;
                }
                while (true)
                {
                    string key = null;
                    if (isObject)
                    {
                        SkipSpace(s, ref pos);
                        key = ParseString(s, ref pos);
                        Expect(s, ref pos, ':');
                    }
                    node.keys.Add(key);
                    node.items.Add(ParseValue(s, ref pos));
                    SkipSpace(s, ref pos);
                    if (pos < s.Length && s[pos] == ',')
                    {
                        pos++;
                        continue;
                    }
                    Expect(s, ref pos, close);
                    return node;
                }
            }
            if (c == '"')
            {
                return new JSONNode(ParseString(s, ref pos));
            }
            foreach (string word in new[] { "true", "false", "null" })
            {
                if (string.CompareOrdinal(s, pos, word, 0, word.Length) == 0)
                {
                    pos += word.Length;
                    return new JSONNode(word);
                }
            }
            return new JSONNode(ParseNumber(s, ref pos));
        }

        static string ParseString(string s, ref int pos)
        {
            if (pos >= s.Length || s[pos] != '"')
            {
                throw Error(s, pos);
            }
            pos++;
            var text = new StringBuilder();
            while (pos < s.Length)
            {
                char c = s[pos++];
                if (c == '"')
                {
                    return text.ToString();
                }
                if (c < ' ')
                {
                    throw Error(s, pos - 1);
                }
                if (c != '\\')
                {
                    text.Append(c);
                    continue;
                }
                if (pos >= s.Length)
                {
                    break;
                }
                char e = s[pos++];
                switch (e)
                {
                    case '"': case '\\': case '/': text.Append(e); break;
                    case 'b': text.Append('\b'); break;
                    case 'f': text.Append('\f'); break;
                    case 'n': text.Append('\n'); break;
                    case 'r': text.Append('\r'); break;
                    case 't': text.Append('\t'); break;
                    case 'u':
                        int code;
                        if (pos + 4 > s.Length || !int.TryParse(s.Substring(pos, 4), NumberStyles.AllowHexSpecifier,
                            CultureInfo.InvariantCulture, out code))
                        {
                            throw Error(s, pos);
                        }
                        text.Append((char)code);
                        pos += 4;
                        break;
                    default: throw Error(s, pos - 1);
                }
            }
            throw Error(s, pos);
        }

        /// <summary>
        /// -?(0|[1-9][0-9]*)(.[0-9]+)?([eE][+-]?[0-9]+)?
        /// </summary>
        static string ParseNumber(string s, ref int pos)
        {
            int start = pos;
            if (pos < s.Length && s[pos] == '-')
            {
                pos++;
            }
            if (pos < s.Length && s[pos] == '0')
            {
                pos++;
            }
            else if (Digits(s, ref pos) == 0)
            {
                throw Error(s, start);
            }
            if (pos < s.Length && s[pos] == '.')
            {
                pos++;
                if (Digits(s, ref pos) == 0)
                {
                    throw Error(s, pos);
                }
            }
            if (pos < s.Length && (s[pos] == 'e' || s[pos] == 'E'))
            {
                pos++;
                if (pos < s.Length && (s[pos] == '+' || s[pos] == '-'))
                {
                    pos++;
                }
                if (Digits(s, ref pos) == 0)
                {
                    throw Error(s, pos);
                }
            }
            return s.Substring(start, pos - start);
        }

        static int Digits(string s, ref int pos)
        {
            int start = pos;
            while (pos < s.Length && s[pos] >= '0' && s[pos] <= '9')
            {
                pos++;
            }
            return pos - start;
        }

        static void Expect(string s, ref int pos, char c)
        {
            SkipSpace(s, ref pos);
            if (pos >= s.Length || s[pos] != c)
            {
                throw Error(s, pos);
            }
            pos++;
        }

        static void SkipSpace(string s, ref int pos)
        {
            while (pos < s.Length && (s[pos] == ' ' || s[pos] == '\t' || s[pos] == '\n' || s[pos] == '\r'))
            {
                pos++;
            }
        }

        static FormatException Error(string s, int pos)
        {
            return new FormatException(pos < s.Length ? "JSON: unexpected '" + s[pos] + "' at " + pos : "JSON: unexpected end");
        }
    }
}
