/*
 * Holds an ordered list of child nodes that Parse fills through Add, and renders it three ways:
 * compact JSON, indented JSON, and a binary form made of a tag byte, the item count and then each
 * child's own Serialize output.
 */
using System.Collections.Generic;
using System.IO;

namespace SimpleJSON
{
    /// <summary>
    /// A JSON array.
    /// </summary>
    public class JSONArray : JSONNode
    {
        private List<JSONNode> m_List = new List<JSONNode>();

        public void Add(JSONNode aItem)
        {
            m_List.Add(aItem);
        }

        public override string ToString()
        {
            // string.Join calls each child's parameterless ToString, so the items are joined with
            // bare commas and no spaces.
            return "[" + string.Join(",", m_List) + "]";
        }

        public override string ToString(string aPrefix)
        {
            List<string> items = new List<string>();
            foreach (JSONNode node in m_List)
            {
                items.Add(aPrefix + "   " + node.ToString(aPrefix + "   "));
            }
            // Each level adds three spaces to the prefix, so [1,2] at prefix "" renders as "[\n
            // 1,\n   2\n]".
            return "[\n" + string.Join(",\n", items) + "\n" + aPrefix + "]";
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Array);
            aWriter.Write(m_List.Count);
            foreach (JSONNode node in m_List)
            {
                node.Serialize(aWriter);
            }
        }
    }
}
