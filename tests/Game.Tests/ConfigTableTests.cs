using System;
using UnityEngine;
using Xunit;

// The config tables: files under data/Data, decoded by ConfigFileDecoder and read by BytesReader.
public class ConfigTableTests
{
    [Fact]
    public void LoadingTipsParseFromTheirDataFile()
    {
        new TipsText().importCSVStreamReader(TestGame.Shipped("Loading_tips"));
        Assert.NotEmpty(TipsText.tips);
        Assert.All(TipsText.tips, tip => Assert.False(string.IsNullOrEmpty(tip)));
    }

    public class Row { public byte small; public string name; }

    [Fact]
    public void BadColumnIsReportedAndLaterColumnsStayAligned()
    {
        // One uint16 column holding 300, which does not fit the byte field, then a string column.
        byte[] name = System.Text.Encoding.UTF8.GetBytes("ok");
        byte[] row = new byte[2 + 4 + name.Length];
        BitConverter.GetBytes((ushort)300).CopyTo(row, 0);
        BitConverter.GetBytes(name.Length).CopyTo(row, 2);
        name.CopyTo(row, 6);
        Row read = new Row();
        int pos = 0;
        Exception error = Record.Exception(() => BytesReader.readFields(read, row, ref pos, new byte[] { 4, 0 }, 2));
        Assert.Equal("BytesReader Error", error?.Message);
        Assert.Equal("ok", read.name);
        Assert.Equal(row.Length, pos);
    }
}
