using System.Collections.Generic;

/// <summary>
/// The loading-screen tips (Loading_tips), kept for the whole session.
/// </summary>
public class TipsText
{
    /// <summary>
    /// Row of the tips table. Public fields are the table's columns, in order.
    /// </summary>
    public class Tip
    {
        public string text = string.Empty;
    }

    public static List<string> tips = new List<string>();

    /// <summary>
    /// Reads the tips table (the binary table layout) and replaces the kept tips.
    /// </summary>
    public void importCSVStreamReader(byte[] bytes)
    {
        int offset = 0;
        int count = BytesReader.ReadInt32(bytes, ref offset);
        int fieldsDefinitionCount = BytesReader.ReadInt32(bytes, ref offset);
        byte[] fieldsDefinitions = new byte[fieldsDefinitionCount];
        for (int i = 0; i < fieldsDefinitionCount; ++i)
            fieldsDefinitions[i] = BytesReader.ReadUInt8(bytes, ref offset);

        tips.Clear();
        for (int i = 0; i < count; ++i)
        {
            Tip tip = new Tip();
            if (BytesReader.readFields(tip, bytes, ref offset, fieldsDefinitions, fieldsDefinitionCount))
                tips.Add(tip.text);
        }
    }
}
