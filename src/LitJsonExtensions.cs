/*
 * Conversion and collection helpers for LitJson JsonData. The numeric and boolean getters cast
 * JsonData explicitly, and ToBoolean and ToFloat first branch on the stored JSON type. The key and
 * element helpers call JsonData's explicitly implemented IDictionary and IList methods through
 * reflection.
 */
using LitJson;

public static class LitJsonExtensions
{
    public static bool ToBoolean(this JsonData jsonData)
    {
        // An int counts as true only when it equals 1, so 2 or -1 give false.
        if (jsonData.GetJsonType() == JsonType.Int)
            return (int) jsonData == 1;
        else
            return (bool) jsonData;
    }

    public static double ToDouble(this JsonData jsonData)
    {
        return (double) jsonData;
    }

    public static float ToFloat(this JsonData jsonData)
    {
        // Int and Long are widened to float; anything else goes through the double cast, so a
        // stored 2.5 becomes 2.5f.
        if (jsonData.GetJsonType() == JsonType.Int)
            return (int) jsonData;
        else if (jsonData.GetJsonType() == JsonType.Long)
            return (long) jsonData;
        else
            return (float) (double) jsonData;
    }

    public static int ToInt(this JsonData jsonData)
    {
        return (int) jsonData;
    }

    public static byte ToByte(this JsonData jsonData)
    {
        // In an unchecked context the int wraps, so 300 becomes 44 (300 minus 256).
        return (byte) (int) jsonData;
    }

    public static long ToLong(this JsonData jsonData)
    {
        return (long) jsonData;
    }

    public static bool ContainsKey(this JsonData jsonData, string key)
    {
        return !jsonData.IsArray && (bool)GetNonPublicMethod("System.Collections.IDictionary.Contains").Invoke(jsonData, new object[] { key });
    }

    public static bool Contains(this JsonData jsonData, object value)
    {
        // Plain values are wrapped in JsonData so the list comparison sees the same type as the
        // stored elements.
        value = value is JsonData ? value : new JsonData(value);

        return jsonData.IsArray && (bool)GetNonPublicMethod("System.Collections.IList.Contains").Invoke(jsonData, new object[] { value });
    }

    public static void Remove(this JsonData jsonData, string key)
    {
        if (!jsonData.IsArray)
        {
            GetNonPublicMethod("System.Collections.IDictionary.Remove").Invoke(jsonData, new object[] { key });
        }
    }

    public static void RemoveAt(this JsonData jsonData, int index)
    {
        if (jsonData.IsArray)
        {
            GetNonPublicMethod("System.Collections.IList.RemoveAt").Invoke(jsonData, new object[] { index });
        }
    }

    private static System.Reflection.MethodInfo GetNonPublicMethod(string name)
    {
        return typeof(JsonData).GetMethod(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
    }
}
