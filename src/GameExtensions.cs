using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public static class GameExtensions
{
	public static T GetRandom<T>(this IList<T> list) { throw new System.NotImplementedException(); }
	public static T Pop<T>(this List<T> list, int index) { throw new System.NotImplementedException(); }
	public static T PopRandom<T>(this List<T> list) { throw new System.NotImplementedException(); }
	public static void ResetLocal(this Transform t) { throw new System.NotImplementedException(); }
	public static void SetAlpha(this Material m, float alpha) { throw new System.NotImplementedException(); }
	public static void SetAlpha(this TextMesh t, float alpha) { throw new System.NotImplementedException(); }
	public static void SetLocalEulerY(this Transform t, float y) { throw new System.NotImplementedException(); }
	public static void SetLocalEulerZ(this Transform t, float z) { throw new System.NotImplementedException(); }
	public static void SetLocalPositionX(this Transform t, float x) { throw new System.NotImplementedException(); }
	public static void SetLocalPositionY(this Transform t, float y) { throw new System.NotImplementedException(); }
	public static void SetLocalPositionZ(this Transform t, float z) { throw new System.NotImplementedException(); }
	public static void SetPositionXY(this Transform t, Vector3 position) { throw new System.NotImplementedException(); }
	public static void SetPositionXZ(this Transform t, Vector3 position) { throw new System.NotImplementedException(); }
	public static void SetPositionY(this Transform t, float y) { throw new System.NotImplementedException(); }
	public static void SetPositionZ(this Transform t, float z) { throw new System.NotImplementedException(); }
	public static void SetSpriteAlpha(this SpriteRenderer r, float alpha) { throw new System.NotImplementedException(); }
	public static string ShortenTo(this string s, int maxLength) { throw new System.NotImplementedException(); }
	public static int ToBit(this bool value) { throw new System.NotImplementedException(); }
}
