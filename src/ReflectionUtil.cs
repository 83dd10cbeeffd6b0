/*
 * Reads and writes public instance fields by name through reflection. When the field is missing or
 * its type does not match, it returns null, the given default or false instead of throwing.
 */
using System.Reflection;

public static class ReflectionUtil
{
	public static T GetFieldValue<T>(object obj, string name) where T : class
	{
		System.Type type = obj.GetType();
		FieldInfo finfo = type.GetField(name);
		if (finfo != null)
		{
			// Accepts the exact type or a subclass of it; a field whose type only implements an
			// interface T does not match.
			if (finfo.FieldType == typeof(T) || finfo.FieldType.IsSubclassOf(typeof(T)))
			{
				return (T)finfo.GetValue(obj);
			}
		}
		return null;
	}

	public static T GetFieldValue<T>(object obj, string name, T defVal) where T : struct
	{
		System.Type type = obj.GetType();
		FieldInfo finfo = type.GetField(name);
		if (finfo != null)
		{
			if (finfo.FieldType == typeof(T) || finfo.FieldType.IsSubclassOf(typeof(T)))
			{
				return (T)finfo.GetValue(obj);
			}
		}
		return defVal;
	}

	public static bool SetFieldValue<T>(object obj, string name, T v)
	{
		System.Type type = obj.GetType();
		FieldInfo finfo = type.GetField(name);
		if (finfo != null)
		{
			// Setting needs an exact type match, stricter than the getters.
			if (finfo.FieldType == typeof(T))
			{
				finfo.SetValue(obj, v);
				return true;
			}
		}
		return false;
	}
}
