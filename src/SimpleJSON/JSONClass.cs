/*
 * Keeps key and node pairs in a list rather than a dictionary, so insertion order is kept and a
 * key that Parse meets twice is stored twice. It renders the pairs as compact JSON, as indented
 * JSON, or in the binary form that Serialize writes.
 */
using System.Collections.Generic;
using System.IO;

namespace SimpleJSON
{
    /// <summary>
    /// A JSON object: named nodes in the order they were added.
    /// </summary>
    public class JSONClass : JSONNode
    {
        private List<KeyValuePair<string, JSONNode>> m_Dict = new List<KeyValuePair<string, JSONNode>>();

        public void Add(string aKey, JSONNode aItem)
        {
            m_Dict.Add(new KeyValuePair<string, JSONNode>(aKey, aItem));
        }

        public override string ToString()
        {
            List<string> items = new List<string>();
            foreach (KeyValuePair<string, JSONNode> pair in m_Dict)
            {
                // Only the key passes through Escape; the value supplies its own text, quotes
                // included.
                items.Add("\"" + Escape(pair.Key) + "\":" + pair.Value.ToString());
            }
            return "{" + string.Join(",", items) + "}";
        }

        public override string ToString(string aPrefix)
        {
            List<string> items = new List<string>();
            foreach (KeyValuePair<string, JSONNode> pair in m_Dict)
            {
                items.Add(aPrefix + "   \"" + Escape(pair.Key) + "\" : " + pair.Value.ToString(aPrefix + "   "));
            }
            return "{\n" + string.Join(",\n", items) + "\n" + aPrefix + "}";
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Class);
            // The pair count is written as a four-byte int before any pair, so a reader knows how
            // many key and value entries follow.
            aWriter.Write(m_Dict.Count);
            foreach (KeyValuePair<string, JSONNode> pair in m_Dict)
            {
                // BinaryWriter.Write(string) writes the key with a length prefix, ahead of the
                // value's own tag byte.
                aWriter.Write(pair.Key);
                pair.Value.Serialize(aWriter);
            }
        }
    }
}
