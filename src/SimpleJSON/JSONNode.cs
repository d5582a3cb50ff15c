/*
 * Parses JSON text into a tree of nodes and writes the tree back out as compact text. Parse runs a
 * recursive reader over one string, with the position passed by ref through every helper, and
 * builds object, array, string, number, boolean and null nodes. The base class answers every query
 * with an empty default (a null child, an empty Value, a zero Count), and each subclass overrides
 * only what it holds. Because of this, asking a node of the wrong kind gives null or "" rather
 * than throwing. The numeric and boolean views are worked out from Value unless a subclass
 * overrides them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
namespace SimpleJSON
{
    /// <summary>
    /// The numbering starts at 1, so the default value 0 matches none of the kinds.
    /// </summary>
    public enum JSONNodeType
    {
        Array = 1,
        Object = 2,
        String = 3,
        Number = 4,
        NullValue = 5,
        Boolean = 6
    }

    public enum JSONTextMode
    {
        Compact,
        Indent
    }

    public abstract class JSONNode
    {
        /// <summary>
        /// Walks the children of an array or object; a value node gives an empty one.
        /// </summary>
        public struct Enumerator
        {
            private List<JSONNode> m_List;
            private int m_Index;
            /// <summary>
            /// m_Index starts at -1, so the first MoveNext moves to element 0.
            /// </summary>
            public Enumerator(List<JSONNode> aList) { m_List = aList; m_Index = -1; }
            public JSONNode Current { get { return m_List[m_Index]; } }
            public bool MoveNext()
            {
                // The value nodes build this with new Enumerator(), which leaves m_List null; that
                // is how their enumeration comes out empty.
                if (m_List == null) return false;
                return ++m_Index < m_List.Count;
            }
        }

        public abstract JSONNodeType Tag { get; }
        public virtual bool IsBoolean { get { return false; } }
        /// <summary>
        /// Having a public GetEnumerator with Current and MoveNext is enough for foreach to walk a
        /// node, with no IEnumerable needed.
        /// </summary>
        public abstract Enumerator GetEnumerator();

        public virtual JSONNode this[int aIndex] { get { return null; } }
        public virtual JSONNode this[string aKey] { get { return null; } set { } }
        public virtual int Count { get { return 0; } }
        public virtual string Value { get { return ""; } set { } }

        /// <summary>
        /// The cast truncates toward zero: "2.9" gives 2 and "-2.9" gives -2.
        /// </summary>
        public virtual int AsInt { get { return (int)AsDouble; } }
        public virtual float AsFloat { get { return (float)AsDouble; } }
        public virtual double AsDouble
        {
            get
            {
                double v;
                // Text that is not a number reads as 0.
                if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                    return v;
                return 0.0;
            }
        }
        public virtual bool AsBool
        {
            get
            {
                bool v;
                // bool.TryParse accepts "true" or "false" in any letter case; any other non-empty
                // text counts as true, so "0" gives true and "" gives false.
                if (bool.TryParse(Value, out v))
                    return v;
                return !string.IsNullOrEmpty(Value);
            }
            set { Value = value ? "true" : "false"; }
        }

        internal abstract void WriteToStringBuilder(StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode);

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // ToString always writes compact text starting at indent 0.
            WriteToStringBuilder(sb, 0, 0, JSONTextMode.Compact);
            return sb.ToString();
        }

        internal static void WriteString(StringBuilder aSB, string aText)
        {
            aSB.Append('\"');
            // Only the quote, the backslash, newline, carriage return and tab are escaped; every
            // other character is copied as it is.
            foreach (char c in aText)
            {
                switch (c)
                {
                    case '\"': aSB.Append("\\\""); break;
                    case '\\': aSB.Append("\\\\"); break;
                    case '\n': aSB.Append("\\n"); break;
                    case '\r': aSB.Append("\\r"); break;
                    case '\t': aSB.Append("\\t"); break;
                    default: aSB.Append(c); break;
                }
            }
            aSB.Append('\"');
        }

        /// <summary>
        /// Reads one JSON text: objects, arrays, strings with their escapes, numbers, true, false
        /// and null. Malformed text throws.
        /// </summary>
        public static JSONNode Parse(string aJSON)
        {
            int i = 0;
            JSONNode node = ParseValue(aJSON, ref i);
            SkipSpace(aJSON, ref i);
            // Only whitespace may follow the one value: "[1] x" stops at index 4 and throws there,
            // and an empty string throws "unexpected end" inside ParseValue.
            if (i != aJSON.Length)
                throw new FormatException("JSON: unexpected text at " + i);
            return node;
        }

        private static void SkipSpace(string aJSON, ref int i)
        {
            while (i < aJSON.Length && char.IsWhiteSpace(aJSON[i]))
                i++;
        }

        /// <summary>
        /// Whitespace before the character is skipped, and the index ends just past the character.
        /// </summary>
        private static void Expect(string aJSON, ref int i, char c)
        {
            SkipSpace(aJSON, ref i);
            if (i >= aJSON.Length || aJSON[i] != c)
                throw new FormatException("JSON: expected '" + c + "' at " + i);
            i++;
        }

        private static JSONNode ParseValue(string aJSON, ref int i)
        {
            SkipSpace(aJSON, ref i);
            if (i >= aJSON.Length)
                throw new FormatException("JSON: unexpected end");
            char c = aJSON[i];
            if (c == '{')
            {
                JSONObject obj = new JSONObject();
                i++;
                SkipSpace(aJSON, ref i);
                // An empty object returns at once; a trailing comma, as in {"a":1,}, reaches the
                // key check and throws.
                if (i < aJSON.Length && aJSON[i] == '}') { i++; return obj; }
                while (true)
                {
                    SkipSpace(aJSON, ref i);
                    if (i >= aJSON.Length || aJSON[i] != '\"')
                        throw new FormatException("JSON: expected a key at " + i);
                    string key = ParseString(aJSON, ref i);
                    Expect(aJSON, ref i, ':');
                    // A repeated key replaces the earlier value in its first position:
                    // {"a":1,"b":2,"a":3} keeps a first, with the value 3.
                    obj[key] = ParseValue(aJSON, ref i);
                    SkipSpace(aJSON, ref i);
                    if (i < aJSON.Length && aJSON[i] == ',') { i++; continue; }
                    Expect(aJSON, ref i, '}');
                    return obj;
                }
            }
            if (c == '[')
            {
                JSONArray arr = new JSONArray();
                i++;
                SkipSpace(aJSON, ref i);
                // An empty array returns at once; "[1,]" passes ']' to ParseValue, which finds no
                // number characters and throws.
                if (i < aJSON.Length && aJSON[i] == ']') { i++; return arr; }
                while (true)
                {
                    arr.Add(ParseValue(aJSON, ref i));
                    SkipSpace(aJSON, ref i);
                    if (i < aJSON.Length && aJSON[i] == ',') { i++; continue; }
                    Expect(aJSON, ref i, ']');
                    return arr;
                }
            }
            if (c == '\"')
                return new JSONString(ParseString(aJSON, ref i));
            if (string.CompareOrdinal(aJSON, i, "true", 0, 4) == 0) { i += 4; return new JSONBool(true); }
            if (string.CompareOrdinal(aJSON, i, "false", 0, 5) == 0) { i += 5; return new JSONBool(false); }
            if (string.CompareOrdinal(aJSON, i, "null", 0, 4) == 0) { i += 4; return new JSONNull(); }
            int start = i;
            // The characters that can make up a number are collected first and then parsed as one
            // piece, so "1.2.3" and a lone "-" fail the parse and throw; NumberStyles.Float also
            // accepts "+5" and "007", reading them as 5 and 7.
            while (i < aJSON.Length && "+-0123456789.eE".IndexOf(aJSON[i]) >= 0)
                i++;
            double number;
            if (i == start || !double.TryParse(aJSON.Substring(start, i - start), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                throw new FormatException("JSON: unexpected character at " + start);
            return new JSONNumber(number);
        }

        private static string ParseString(string aJSON, ref int i)
        {
            StringBuilder sb = new StringBuilder();
            // This skips the opening quote, which the caller has already checked.
            i++;
            while (i < aJSON.Length && aJSON[i] != '\"')
            {
                char c = aJSON[i++];
                if (c != '\\')
                {
                    sb.Append(c);
                    continue;
                }
                // A backslash at the very end stops the loop, and the check below then throws as
                // for an unterminated string.
                if (i >= aJSON.Length)
                    break;
                char e = aJSON[i++];
                switch (e)
                {
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'u':
                        sb.Append((char)int.Parse(aJSON.Substring(i, 4), NumberStyles.AllowHexSpecifier));
                        i += 4;
                        break;
                    // Any other escaped character stands for itself, so \" gives a quote, \\ a
                    // backslash and \/ a slash.
                    default: sb.Append(e); break;
                }
            }
            if (i >= aJSON.Length)
                throw new FormatException("JSON: unterminated string");
            i++;
            return sb.ToString();
        }
    }

    public class JSONArray : JSONNode
    {
        private List<JSONNode> m_List = new List<JSONNode>();
        public override JSONNodeType Tag { get { return JSONNodeType.Array; } }
        public override Enumerator GetEnumerator() { return new Enumerator(m_List); }

        /// <summary>
        /// An index out of range gives null.
        /// </summary>
        public override JSONNode this[int aIndex]
        {
            get { return (aIndex < 0 || aIndex >= m_List.Count) ? null : m_List[aIndex]; }
        }
        public override int Count { get { return m_List.Count; } }
        public void Add(JSONNode aItem) { m_List.Add(aItem); }

        internal override void WriteToStringBuilder(StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode)
        {
            aSB.Append('[');
            for (int i = 0; i < m_List.Count; i++)
            {
                if (i > 0) aSB.Append(',');
                m_List[i].WriteToStringBuilder(aSB, aIndent + aIndentInc, aIndentInc, aMode);
            }
            aSB.Append(']');
        }
    }

    public class JSONObject : JSONNode
    {
        /// <summary>
        /// The keys and values are parallel lists that share an index and keep insertion order,
        /// which is also the order in which they are written out; each lookup scans the keys one by
        /// one.
        /// </summary>
        private List<string> m_Keys = new List<string>();
        private List<JSONNode> m_Values = new List<JSONNode>();
        public override JSONNodeType Tag { get { return JSONNodeType.Object; } }
        /// <summary>
        /// Enumeration yields the values only, in insertion order, without their keys.
        /// </summary>
        public override Enumerator GetEnumerator() { return new Enumerator(m_Values); }

        /// <summary>
        /// A missing key gives null; setting a key that exists replaces its value in place.
        /// </summary>
        public override JSONNode this[string aKey]
        {
            get
            {
                int index = m_Keys.IndexOf(aKey);
                return index < 0 ? null : m_Values[index];
            }
            set
            {
                int index = m_Keys.IndexOf(aKey);
                if (index < 0)
                {
                    m_Keys.Add(aKey);
                    m_Values.Add(value);
                }
                else
                    m_Values[index] = value;
            }
        }
        public override JSONNode this[int aIndex]
        {
            get { return (aIndex < 0 || aIndex >= m_Values.Count) ? null : m_Values[aIndex]; }
        }
        public override int Count { get { return m_Values.Count; } }

        internal override void WriteToStringBuilder(StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode)
        {
            aSB.Append('{');
            for (int i = 0; i < m_Keys.Count; i++)
            {
                if (i > 0) aSB.Append(',');
                WriteString(aSB, m_Keys[i]);
                aSB.Append(':');
                m_Values[i].WriteToStringBuilder(aSB, aIndent + aIndentInc, aIndentInc, aMode);
            }
            aSB.Append('}');
        }
    }

    public class JSONString : JSONNode
    {
        private string m_Data;
        public JSONString(string aData) { m_Data = aData; }
        public override JSONNodeType Tag { get { return JSONNodeType.String; } }
        public override Enumerator GetEnumerator() { return new Enumerator(); }
        public override string Value { get { return m_Data; } }

        internal override void WriteToStringBuilder(StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode)
        {
            WriteString(aSB, m_Data);
        }
    }

    public class JSONNumber : JSONNode
    {
        private double m_Data;
        public JSONNumber(double aData) { m_Data = aData; }
        public override JSONNodeType Tag { get { return JSONNodeType.Number; } }
        public override Enumerator GetEnumerator() { return new Enumerator(); }
        /// <summary>
        /// The number is formatted with the invariant culture, so 2.0 is written back as "2" and
        /// 0.5 as "0.5".
        /// </summary>
        public override string Value { get { return m_Data.ToString(CultureInfo.InvariantCulture); } }
        /// <summary>
        /// AsDouble returns the stored double directly instead of parsing Value again.
        /// </summary>
        public override double AsDouble { get { return m_Data; } }

        internal override void WriteToStringBuilder(StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode)
        {
            aSB.Append(Value);
        }
    }

    public class JSONNull : JSONNode
    {
        /// <summary>
        /// A null node keeps the base Value of "", so AsBool gives false and AsDouble gives 0.
        /// </summary>
        public override JSONNodeType Tag { get { return JSONNodeType.NullValue; } }
        public override Enumerator GetEnumerator() { return new Enumerator(); }

        internal override void WriteToStringBuilder(StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode)
        {
            aSB.Append("null");
        }
    }
}
