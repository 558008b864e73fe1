using System;
using System.Collections.Generic;

/// <summary>
/// The wire encoding of the primitives that Message pushes and pops. A value takes the width of its
/// runtime type: byte, sbyte and bool 1 byte; short and ushort 2; int, uint and float 4; long, ulong
/// and double 8 (an enum takes the width of its underlying type). The byte order is little-endian,
/// the order BitConverter gives on every target the game runs on and the one the config buffers
/// (BytesReader) are read in; on a big-endian host the bytes are reversed so the wire stays the same.
/// A List&lt;int&gt; goes flat, each element as an int (its callers push the count before it).
/// </summary>
public static class BinaryDigit
{
	public static byte[] GetBytes(object value)
	{
		byte[] bytes;
		if (value is List<int>)
		{
			List<byte> flat = new List<byte>();
			foreach (int i in (List<int>)value) flat.AddRange(GetBytes(i));
			return flat.ToArray();
		}
		switch (Type.GetTypeCode(value.GetType()))
		{
		case TypeCode.Boolean: return new byte[] { (byte)(Convert.ToBoolean(value) ? 1 : 0) };
		case TypeCode.Byte: return new byte[] { Convert.ToByte(value) };
		case TypeCode.SByte: return new byte[] { (byte)Convert.ToSByte(value) };
		case TypeCode.Int16: bytes = BitConverter.GetBytes(Convert.ToInt16(value)); break;
		case TypeCode.UInt16: bytes = BitConverter.GetBytes(Convert.ToUInt16(value)); break;
		case TypeCode.Int32: bytes = BitConverter.GetBytes(Convert.ToInt32(value)); break;
		case TypeCode.UInt32: bytes = BitConverter.GetBytes(Convert.ToUInt32(value)); break;
		case TypeCode.Int64: bytes = BitConverter.GetBytes(Convert.ToInt64(value)); break;
		case TypeCode.UInt64: bytes = BitConverter.GetBytes(Convert.ToUInt64(value)); break;
		case TypeCode.Single: bytes = BitConverter.GetBytes(Convert.ToSingle(value)); break;
		case TypeCode.Double: bytes = BitConverter.GetBytes(Convert.ToDouble(value)); break;
		default: throw new ArgumentException("BinaryDigit: no wire encoding for " + value.GetType());
		}
		if (!BitConverter.IsLittleEndian)
		{
			Array.Reverse(bytes);
		}
		return bytes;
	}

	/// <summary>
	/// The value of type T at offset, boxed as T (so it unboxes with a cast to T).
	/// </summary>
	public static object GetValue<T>(byte[] buffer, int offset)
	{
		object value = null;
		Read(typeof(T), buffer, offset, out value);
		return value;
	}

	/// <summary>
	/// Reads the value at offset into v and returns the bytes it took. The type read is the runtime
	/// type of v when it holds one (so an object-typed v holding an int reads an int), else T. A
	/// string is read as UTF-8 up to its 0 byte (cstring). An object-typed v holding null has no type
	/// to read: nothing is read and 0 is returned.
	/// </summary>
	public static int GetValue<T>(ref T v, byte[] buffer, int offset)
	{
		Type type = v != null ? v.GetType() : typeof(T);
		if (type == typeof(object))
		{
			return 0;
		}
		object value;
		int length = Read(type, buffer, offset, out value);
		v = (T)value;
		return length;
	}

	private static int Read(Type type, byte[] buffer, int offset, out object value)
	{
		if (type == typeof(string))
		{
			int end = Array.IndexOf(buffer, (byte)0, offset);
			if (end < 0)
			{
				end = buffer.Length;
			}
			value = System.Text.Encoding.UTF8.GetString(buffer, offset, end - offset);
			return Math.Min(end + 1, buffer.Length) - offset;
		}
		TypeCode code = Type.GetTypeCode(type);
		int size = SizeOf(code);
		if (size == 0)
		{
			throw new ArgumentException("BinaryDigit: no wire encoding for " + type);
		}
		byte[] bytes = new byte[size];
		Array.Copy(buffer, offset, bytes, 0, size);
		if (!BitConverter.IsLittleEndian)
		{
			Array.Reverse(bytes);
		}
		object read;
		switch (code)
		{
		case TypeCode.Boolean: read = bytes[0] != 0; break;
		case TypeCode.Byte: read = bytes[0]; break;
		case TypeCode.SByte: read = (sbyte)bytes[0]; break;
		case TypeCode.Int16: read = BitConverter.ToInt16(bytes, 0); break;
		case TypeCode.UInt16: read = BitConverter.ToUInt16(bytes, 0); break;
		case TypeCode.Int32: read = BitConverter.ToInt32(bytes, 0); break;
		case TypeCode.UInt32: read = BitConverter.ToUInt32(bytes, 0); break;
		case TypeCode.Int64: read = BitConverter.ToInt64(bytes, 0); break;
		case TypeCode.UInt64: read = BitConverter.ToUInt64(bytes, 0); break;
		case TypeCode.Single: read = BitConverter.ToSingle(bytes, 0); break;
		default: read = BitConverter.ToDouble(bytes, 0); break;
		}
		value = type.IsEnum ? Enum.ToObject(type, read) : read;
		return size;
	}

	private static int SizeOf(TypeCode code)
	{
		switch (code)
		{
		case TypeCode.Boolean:
		case TypeCode.Byte:
		case TypeCode.SByte: return 1;
		case TypeCode.Int16:
		case TypeCode.UInt16: return 2;
		case TypeCode.Int32:
		case TypeCode.UInt32:
		case TypeCode.Single: return 4;
		case TypeCode.Int64:
		case TypeCode.UInt64:
		case TypeCode.Double: return 8;
		default: return 0;
		}
	}
}
