using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class SaveManager : MonoBehaviour
{
	public static SaveManager Instance { get; set; }
	public bool SuppressSaves { get; set; }
	public static bool isForcedDelayedSave { get; set; }
	public static void Create() { throw new System.NotImplementedException(); }
	public void ForceDelayedSave() { throw new System.NotImplementedException(); }
	public string GetString(string prefsKey) { throw new System.NotImplementedException(); }
	public void Load() { throw new System.NotImplementedException(); }
	public void SetString(string key, string value) { throw new System.NotImplementedException(); }
}
