/*
 * Represents a JSON boolean as a JSONNode and adds a static JSON.Parse that forwards to
 * JSONNode.Parse. The boolean is held in one field that Value, AsBool and serialization all read
 * and write.
 */
using System;
using System.Text;
namespace SimpleJSON
{
    public class JSONBool : JSONNode
    {
        private bool m_Data;
        public JSONBool(bool aData) { m_Data = aData; }
        /// <summary>
        /// Goes through the Value setter, so a string that does not parse leaves m_Data at its
        /// default false.
        /// </summary>
        public JSONBool(string aData) { Value = aData; }
        public override JSONNodeType Tag { get { return JSONNodeType.Boolean; } }
        public override bool IsBoolean { get { return true; } }
 
        /// <summary>
        /// A boolean holds no child nodes, so a fresh default Enumerator is returned.
        /// </summary>
        public override Enumerator GetEnumerator(){ return new Enumerator(); }
 
        public override string Value 
        { 
            get { return m_Data.ToString(); } 
            set
            { 
                bool v;
                // bool.TryParse ignores case; when parsing fails the previous value is kept and
                // nothing is thrown.
                if(bool.TryParse(value,out v))
                    m_Data = v; 
            }
        }
        public override bool AsBool 
        { 
            get { return m_Data; } 
            set { m_Data = value; } 
        }
 
        internal override void WriteToStringBuilder(StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode)
        {
            // Writes the lowercase JSON literals, while Value returns True or False from
            // bool.ToString.
            aSB.Append((m_Data) ? "true" : "false" );
        }
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            // Only a boxed bool with the same value compares equal; another JSONBool does not.
            if (obj is bool) return m_Data == (bool)obj;
            return false;
        }
        public override int GetHashCode()
        {
            return m_Data.GetHashCode();
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }
}
