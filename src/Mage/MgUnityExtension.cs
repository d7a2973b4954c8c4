using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Extension methods for engine objects, dictionaries and log lines.
/// </summary>
public static class MgUnityExtension
{
	/// <summary>
	/// Direct child of the object with that name, or null.
	/// </summary>
	public static GameObject FindChild(this GameObject obj, string name)
	{
		var tfm = obj.transform;
		for (int i = 0; i < tfm.childCount; i++)
		{
			var child = tfm.GetChild(i);
			if (child.name == name)
				return child.gameObject;
		}
		return null;
	}

	/// <summary>
	/// Puts the transform under the parent with local position, rotation and scale reset.
	/// </summary>
	public static void ResetToParent(this Transform tfm, Transform parent)
	{
		tfm.parent = parent;
		tfm.localPosition = Vector3.zero;
		tfm.localRotation = Quaternion.identity;
		tfm.localScale = Vector3.one;
	}

	/// <summary>
	/// Value of the key, or the fallback when the key is missing.
	/// </summary>
	public static TValue SafeGet<TKey, TValue>(this Dictionary<TKey, TValue> dic, TKey key, TValue fallback)
	{
		TValue value;
		if (dic.TryGetValue(key, out value))
			return value;
		return fallback;
	}

	/// <summary>
	/// Sets the key's value, adding the key when missing.
	/// </summary>
	public static void SafeSet<TKey, TValue>(this Dictionary<TKey, TValue> dic, TKey key, TValue value)
	{
		dic[key] = value;
	}

	/// <summary>
	/// The line with the current time in front.
	/// </summary>
	public static string AddTime(this string line)
	{
		return DateTime.Now.ToString("HH:mm:ss.fff") + " " + line;
	}
}
