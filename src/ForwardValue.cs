using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Forward a value between two objects
/// </summary>
[AddComponentMenu("System/Forward Value")]
public class ForwardValue : MonoBehaviour
{
	/// <summary>
	/// The source object.
	/// </summary>
	public MonoBehaviour source;

	/// <summary>
	/// The destination object.
	/// </summary>
	public MonoBehaviour destination;

	/// <summary>
	/// The source field name.
	/// </summary>
	public string sourceField;

	/// <summary>
	/// The destination field name.
	/// </summary>
	public string destinationField;

	/// <summary>
	/// If the value is bi-directional.
	/// </summary>
	public bool biDirectional;

	/// <summary>
	/// If the value is changed when awake.
	/// </summary>
	public bool doneWhenAwake;

	/// <summary>
	/// If the value is changed when start.
	/// </summary>
	public bool doneWhenStart;

	/// <summary>
	/// The value of the source.
	/// </summary>
	private object _sourceValue;

	/// <summary>
	/// The value of the destination.
	/// </summary>
	private object _destinationValue;

	public bool declaredOnly = true;

	/// <summary>
	/// The source value.
	/// </summary>
	/// <value>
	/// The value.
	/// </value>
	private object sourceValue
	{
		set
		{
			// A null value skips conversion, so null can be forwarded; a non-null value goes
			// through only when the cached value can be converted to its type.
			if (value == null || ChangeType(ref _sourceValue, value.GetType()))
			{
				// Forwarding happens only on change, so a per-frame call with an unchanged value
				// does nothing.
				if (!Equals(_sourceValue, value))
				{
					SetValue(destination, destinationField, value);
					// Both caches are updated together, so the destinationValue setter that
					// follows in the same frame sees no change and does not write back.
					_destinationValue = _sourceValue = value;
				}
			}
		}
	}

	/// <summary>
	/// The destination value.
	/// </summary>
	/// <value>
	/// The value.
	/// </value>
	private object destinationValue
	{
		set
		{
			// Mirrors the sourceValue setter in the other direction.
			if (value == null || ChangeType(ref _destinationValue, value.GetType()))
			{
				if (!Equals(_destinationValue, value))
				{
					SetValue(source, sourceField, value);
					_sourceValue = _destinationValue = value;
				}
			}
		}
	}

	/// <summary>
	/// True when a ForwardOnceFlag sits on this object and either names no instances (an empty
	/// group covers all of them) or names this one.
	/// </summary>
	private bool _once
	{
		get
		{
			var flag = GetComponent<ForwardOnceFlag>();
			return flag != null && (flag.onceGroup.Count == 0 || flag.onceGroup.Contains(this));
		}
	}

	/// <summary>
	/// This is the exact negation of _once: forwarding runs every frame unless a ForwardOnceFlag
	/// covers this instance.
	/// </summary>
	private bool _always
	{
		get
		{
			var flag = GetComponent<ForwardOnceFlag>();
			return flag == null || (flag.onceGroup.Count > 0 && !flag.onceGroup.Contains(this));
		}
	}

	/// <summary>
	/// Method that is called when the script instance is being loaded
	/// </summary>
	void Awake()
	{
		if (!doneWhenAwake)
			return;

		if (biDirectional)
		{
			sourceValue = GetValue(source, sourceField);
			destinationValue = GetValue(destination, destinationField);
		}
		else
			SetValue(destination, destinationField, GetValue(source, sourceField));

		// When forwarding every frame, Start repeats the copy after Awake.
		doneWhenStart = doneWhenStart || _always;
	}

	/// <summary>
	/// Method that is called before the first frame update
	/// </summary>
	void Start()
	{
		// This returns early only when Awake already ran with doneWhenStart unset. An instance
		// covered by the flag still copies here once if Awake did not run.
		if (!doneWhenStart && (_always || doneWhenAwake))
			return;

		if (biDirectional)
		{
			sourceValue = GetValue(source, sourceField);
			destinationValue = GetValue(destination, destinationField);
		}
		else
			SetValue(destination, destinationField, GetValue(source, sourceField));
	}

	/// <summary>
	/// Method that is called every frame while the MonoBehaviour is enabled
	/// </summary>
	void Update()
	{
		// In one-way mode every frame copies the value with no change check.
		if (!biDirectional && _always)
		{

			SetValue(destination, destinationField, GetValue(source, sourceField));
		}
	}

	/// <summary>
	/// Method that is called after Update() every frame while the MonoBehaviour is enabled
	/// </summary>
	void LateUpdate()
	{
		// Runs after Update, so it sees values that other scripts changed this frame. The source
		// is read first, so when both sides changed in one frame, the source value wins.
		if (biDirectional && _always)
		{
			sourceValue = GetValue(source, sourceField);
			destinationValue = GetValue(destination, destinationField);
		}
	}

	/// <summary>
	/// Get the field/property value of an object with field/property name.
	/// </summary>
	/// <returns>The value.</returns>
	/// <param name="obj">Object.</param>
	/// <param name="name">Name.</param>
	private object GetValue(object obj, string name)
	{
		if (obj == null)
			return null;

		// Only public instance fields and properties are found, because GetField and GetProperty
		// are called with no binding flags. Fields are tried before properties.
		var member = obj.GetType().GetField(name);
		if (member != null)
			return member.GetValue(obj);
		// Skips the "Item" name, which GetProperty would resolve to an indexer and which cannot be
		// read without index arguments.
		if (name == "Item")
			return null;
		var prop = obj.GetType().GetProperty(name);
		return prop == null ? null : prop.GetValue(obj, null);
	}

	/// <summary>
	/// Set the field/property value of an object with field/property name.
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="name">Name.</param>
	/// <param name="value">Value.</param>
	private void SetValue(object obj, string name, object value)
	{
		if (obj == null)
			return;

		var member = obj.GetType().GetField(name);
		if (member != null)
		{
			// The value is converted to the field's declared type; a failed conversion is logged
			// and the write is skipped.
			if (!ChangeType(ref value, member.FieldType))
				return;

			member.SetValue(obj, value);
		}
		else if (name != "Item")
		{
			var prop = obj.GetType().GetProperty(name);
			if (prop == null || !ChangeType(ref value, prop.PropertyType))
				return;

			prop.SetValue(obj, value, null);
		}
	}

	/// <summary>
	/// Change the type conversion of the value.
	/// </summary>
	/// <returns>The type.</returns>
	/// <param name="value">Value.</param>
	/// <param name="conversionType">Conversion type.</param>
	private bool ChangeType(ref object value, Type conversionType)
	{
		if (value == null || value.GetType() == conversionType || conversionType.IsInstanceOfType(value))
			return true;
		try
		{
			// Texture and Texture2D values pass unchanged between those two types, because
			// Convert.ChangeType would throw for them.
			if ((value.GetType().ToString() == "UnityEngine.Texture2D" || value.GetType().ToString() == "UnityEngine.Texture") && (conversionType.ToString() == "UnityEngine.Texture2D" || conversionType.ToString() == "UnityEngine.Texture"))
			{
				return true;
			}

			// Works only for IConvertible values, such as 3.7f to int giving 4; other types throw
			// and end up in the catch.
			value = Convert.ChangeType(value, conversionType);
			return true;

		}
		catch (Exception ex)
		{
			Singleton<LogManager>.instance.DebugLogError(gameObject + ":" + ex);
			return false;
		}
	}

	private delegate void SetPropertyValue(object value);
}
