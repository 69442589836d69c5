using System.Collections.Generic;
using UnityEngine;

public static class GameExtensions
{
	public static T GetRandom<T>(this IList<T> list)
	{
		// Integer Random.Range excludes the max, so every index 0..Count-1 can come up. An empty
		// list has no valid index.
		return list[Random.Range(0, list.Count)];
	}

	public static T Pop<T>(this List<T> list, int index)
	{
		T item = list[index];
		// RemoveAt shifts the later items down by one.
		list.RemoveAt(index);
		return item;
	}

	public static T PopRandom<T>(this List<T> list)
	{
		// This picks uniformly over the current items; the list shrinks by one.
		return list.Pop(Random.Range(0, list.Count));
	}

	public static void ResetLocal(this Transform t)
	{
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
	}

	public static void SetAlpha(this Material m, float alpha)
	{
		m.color = WithAlpha(m.color, alpha);
	}

	public static void SetAlpha(this TextMesh t, float alpha)
	{
		t.color = WithAlpha(t.color, alpha);
	}

	public static void SetSpriteAlpha(this SpriteRenderer r, float alpha)
	{
		r.color = WithAlpha(r.color, alpha);
	}

	static Color WithAlpha(Color color, float alpha)
	{
		// Color is a struct, so only the copy that is returned changes.
		color.a = alpha;
		return color;
	}

	public static void SetLocalEulerY(this Transform t, float y)
	{
		// Transform properties return copies, so the vector is changed and written back whole.
		Vector3 euler = t.localEulerAngles;
		euler.y = y;
		t.localEulerAngles = euler;
	}

	public static void SetLocalEulerZ(this Transform t, float z)
	{
		Vector3 euler = t.localEulerAngles;
		euler.z = z;
		t.localEulerAngles = euler;
	}

	public static void SetLocalPositionX(this Transform t, float x)
	{
		// The whole position is written back; assigning to t.localPosition.x would not compile.
		Vector3 position = t.localPosition;
		position.x = x;
		t.localPosition = position;
	}

	public static void SetLocalPositionY(this Transform t, float y)
	{
		Vector3 position = t.localPosition;
		position.y = y;
		t.localPosition = position;
	}

	public static void SetLocalPositionZ(this Transform t, float z)
	{
		Vector3 position = t.localPosition;
		position.z = z;
		t.localPosition = position;
	}

	public static void SetPositionY(this Transform t, float y)
	{
		Vector3 position = t.position;
		position.y = y;
		t.position = position;
	}

	public static void SetPositionZ(this Transform t, float z)
	{
		Vector3 position = t.position;
		position.z = z;
		t.position = position;
	}

	/// <summary>
	/// Takes x and y from position and keeps z.
	/// </summary>
	public static void SetPositionXY(this Transform t, Vector3 position)
	{
		t.position = new Vector3(position.x, position.y, t.position.z);
	}

	/// <summary>
	/// Takes x and z from position and keeps y.
	/// </summary>
	public static void SetPositionXZ(this Transform t, Vector3 position)
	{
		t.position = new Vector3(position.x, t.position.y, position.z);
	}

	/// <summary>
	/// Cuts the string to at most maxLength characters.
	/// </summary>
	public static string ShortenTo(this string s, int maxLength)
	{
		// A string no longer than maxLength is returned unchanged.
		return s.Length > maxLength ? s.Substring(0, maxLength) : s;
	}

	public static int ToBit(this bool value)
	{
		return value ? 1 : 0;
	}
}
