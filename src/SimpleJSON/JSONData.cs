/*
 * Holds one JSON leaf value as text. The numeric and bool constructors store it through the typed
 * setters. ToString quotes and escapes it. Serialize writes a binary tag followed by a payload.
 */
using System.IO;


namespace SimpleJSON
{
    public class JSONData : JSONNode
    {
        private string m_Data;
	


        public JSONData(string aData)
        {
            m_Data = aData;
        }
        public JSONData(float aData)
        {
            AsFloat = aData;
        }
        public JSONData(double aData)
        {
            AsDouble = aData;
        }
        public JSONData(bool aData)
        {
            AsBool = aData;
        }
        public JSONData(int aData)
        {
            AsInt = aData;
        }

        public override string Value
        {
            get { return m_Data; }
            set { m_Data = value; }
        }

        public override string ToString()
        {
            return "\"" + Escape(m_Data) + "\"";
        }
        /// <summary>
        /// The prefix is ignored because a leaf prints on one line with no indentation.
        /// </summary>
        public override string ToString(string aPrefix)
        {
            return "\"" + Escape(m_Data) + "\"";
        }
        /// <summary>
        /// A scratch node is assigned through each typed setter in turn, and its stored text is
        /// compared with m_Data. The first exact match picks the tag and the payload, so the order
        /// int, float, double, bool decides which tag wins. Text that matches none of them is
        /// written as a plain string under the Value tag.
        /// </summary>
        public override void Serialize(System.IO.BinaryWriter aWriter)
        {
            // Starting from an empty string gives each comparison a fresh text to check against.
            JSONData tmp = new JSONData("");

            tmp.AsInt = AsInt;
            if (tmp.m_Data == m_Data)
            {
                aWriter.Write((byte)JSONBinaryTag.IntValue);
                aWriter.Write(AsInt);
                return;
            }
            tmp.AsFloat = AsFloat;
            if (tmp.m_Data == m_Data)
            {
                aWriter.Write((byte)JSONBinaryTag.FloatValue);
                aWriter.Write(AsFloat);
                return;
            }
            tmp.AsDouble = AsDouble;
            if (tmp.m_Data == m_Data)
            {
                aWriter.Write((byte)JSONBinaryTag.DoubleValue);
                aWriter.Write(AsDouble);
                return;
            }

            tmp.AsBool = AsBool;
            if (tmp.m_Data == m_Data)
            {
                aWriter.Write((byte)JSONBinaryTag.BoolValue);
                aWriter.Write(AsBool);
                return;
            }
            aWriter.Write((byte)JSONBinaryTag.Value);
            aWriter.Write(m_Data);
        }
    }// End of JSONData
}
