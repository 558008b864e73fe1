using UnityEngine;
using Ionic.Zlib;

public class ConfigFileDecoder
{
	/// <summary>
	/// Single-entry table; no member here reads it.
	/// </summary>
	private static readonly int[] CODE = { 0 };
	
}
