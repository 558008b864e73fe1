/*
 * Decodes binary rows into objects. The static Read helpers each read one value at a position held
 * in a shared ref cursor, then advance the cursor by the value's size. readFields walks a header
 * of per-column type codes, reads one value per code, and stores it by reflection into the
 * matching public field of T. Values pass through Convert.ChangeType, so a column's stored width
 * need not equal its field's type. Failures are logged per column, and one exception is thrown
 * after the whole row has been processed.
 */
using System;
using System.Reflection;

using UnityEngine;
using System.Text;

public class BytesReader
{
    /// <summary>
    /// One byte code per column in the titles array; codes 0 to 7 select a reader, and any other
    /// value selects none.
    /// </summary>
    protected enum TitleType : byte
    {
        t_string = 0,
        t_int8 = 1,
        t_uint8 = 2,
        t_int16 = 3,
        t_uint16 = 4,
        t_int32 = 5,
        t_uint32 = 6,
        t_float = 7,
    }
    public static Int32 ReadInt32(byte[] buffer, ref int pos)
    {
        // BitConverter uses the machine's byte order. pos moves by 4 only after a successful read,
        // for example from 8 to 12; a read out of range throws and leaves pos unchanged.
        Int32 value = BitConverter.ToInt32(buffer, pos);
        pos += 4;
        return value;
    }
    public static UInt32 ReadUInt32(byte[] buffer, ref int pos)
    {
        UInt32 value = BitConverter.ToUInt32(buffer, pos);
        pos += 4;
        return value;
    }
    public static Int16 ReadInt16(byte[] buffer, ref int pos)
    {
        Int16 value = BitConverter.ToInt16(buffer, pos);
        pos += 2;
        return value;
    }
    public static UInt16 ReadUInt16(byte[] buffer, ref int pos)
    {
        UInt16 value = BitConverter.ToUInt16(buffer, pos);
        pos += 2;
        return value;
    }
    public static SByte ReadInt8(byte[] buffer, ref int pos)
    {
        SByte value = (SByte)buffer[pos];
        pos += 1;
        return value;
    }
    public static Byte ReadUInt8(byte[] buffer, ref int pos)
    {
        Byte value = buffer[pos];
        pos += 1;
        return value;
    }
    public static string ReadString(byte[] buffer, ref int pos)
    {
        // The string is length-prefixed: a 4-byte Int32 byte count followed by that many UTF-8
        // bytes. For a prefix of 5 at pos 0, bytes 4 to 8 are decoded and pos ends at 9. The count
        // is in bytes, not characters.
        int length = ReadInt32(buffer, ref pos);
        string value = Encoding.UTF8.GetString(buffer, pos, length);
        pos += length;
        return value;
    }
    public static float ReadFloat(byte[] buffer, ref int pos)
    {
        Single value = BitConverter.ToSingle(buffer, pos);
        pos += 4;
        return value;
    }

    //读取
    public static bool readFields<T>(T tp, byte[] stream, ref int bufferPos, byte[] titles, int titleCount)
    {
        // Column c is written to fieldInfos[c], so the header order must follow the order of the
        // array GetFields returns for T.
        FieldInfo[] fieldInfos = typeof(T).GetFields();
        bool bError = false; 
        // Each pass consumes one column. The cursor moves inside the Read call, so when a read
        // succeeds but the conversion fails, bufferPos is already past that value and later
        // columns stay aligned.
        for (int c = 0; c < titleCount; c++)
        {
            switch (titles[c])
            {
                case (int)TitleType.t_string:
                    try
                    {
                        fieldInfos[c].SetValue(tp, Convert.ChangeType(ReadString(stream, ref bufferPos), fieldInfos[c].FieldType));
                    }
                    catch (Exception e)
                    {
                        Singleton<LogManager>.instance.DebugLogError(e);
                        bError = true;
                    }
                    break;
                case (int)TitleType.t_int8:
                    try
                    {
                        // ChangeType range-checks numeric conversions. An int8 of -1 going into a
                        // uint field throws OverflowException, which is logged, while a uint8 of
                        // 200 going into an int field stores 200.
                        fieldInfos[c].SetValue(tp, Convert.ChangeType(ReadInt8(stream, ref bufferPos), fieldInfos[c].FieldType));
                    }
                    catch (Exception e)
                    {
                        Singleton<LogManager>.instance.DebugLogError(e.ToString());
                        bError = true;
                    }
                    break;
                case (int)TitleType.t_uint8:
                    try
                    {
                        fieldInfos[c].SetValue(tp, Convert.ChangeType(ReadUInt8(stream, ref bufferPos), fieldInfos[c].FieldType));
                    }
                    catch (Exception e)
                    {
                        Singleton<LogManager>.instance.DebugLogError(e);
                        bError = true;
                    }
                    break;
                case (int)TitleType.t_int16:
                    try
                    {
                        fieldInfos[c].SetValue(tp, Convert.ChangeType(ReadInt16(stream, ref bufferPos), fieldInfos[c].FieldType));
                    }
                    catch (Exception e)
                    {
                        Singleton<LogManager>.instance.DebugLogError(e);
                        bError = true;
                    }
                    break;
                case (int)TitleType.t_uint16:
                    try
                    {
                        fieldInfos[c].SetValue(tp, Convert.ChangeType(ReadUInt16(stream, ref bufferPos), fieldInfos[c].FieldType));
                    }
                    catch (Exception e)
                    {
                        Singleton<LogManager>.instance.DebugLogError(e);
                        bError = true;
                    }
                    break;
                case (int)TitleType.t_int32:
                    try
                    {
                        fieldInfos[c].SetValue(tp, Convert.ChangeType(ReadInt32(stream, ref bufferPos),fieldInfos[c].FieldType));
                    }
                    catch (Exception e)
                    {
                        Singleton<LogManager>.instance.DebugLogError(e);
                        bError = true;
                    }
                     
                    break;
                case (int)TitleType.t_uint32:
                    try
                    {
                        fieldInfos[c].SetValue(tp, Convert.ChangeType(ReadUInt32(stream, ref bufferPos), fieldInfos[c].FieldType));
                    }
                    catch (Exception e)
                    {
                        Singleton<LogManager>.instance.DebugLogError(e);
                        bError = true;
                    }
                    break;
                case (int)TitleType.t_float:
                    try
                    {
                        fieldInfos[c].SetValue(tp, Convert.ChangeType(ReadFloat(stream, ref bufferPos), fieldInfos[c].FieldType));
                    }
                    catch (Exception e)
                    {
                        Singleton<LogManager>.instance.DebugLogError(e);
                        bError = true;
                    }
                    break;
                // An unknown type code reads nothing and leaves the cursor where it is.
                default:
                    break;
            }
        }
        // A failing column does not stop the loop. Every column is tried and each failure logged,
        // then a single exception is thrown, so a normal return always yields true.
        if (bError)
        {
            throw new Exception("BytesReader Error");
            
        }
        return !bError;
    }
     
}
