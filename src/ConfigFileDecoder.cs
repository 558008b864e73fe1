using UnityEngine;
using Ionic.Zlib;

public class ConfigFileDecoder
{
	/// <summary>
	/// Single-entry table; decode applies it to the bytes.
	/// </summary>
	private static readonly int[] CODE = { 0 };
	
	/// <summary>
	/// Applies CODE to a table's bytes in place, byte i with CODE[i % CODE.Length].
	/// </summary>
	public static void decode(byte[] data)
	{
		for (int i = 0; i < data.Length; i++)
		{
			data[i] ^= (byte)CODE[i % CODE.Length];
		}
	}
}
