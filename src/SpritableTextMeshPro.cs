using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using TMPro;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class SpritableTextMeshPro : MonoBehaviour
{
	public TextMeshPro tmPro { get; set; }
	public void SetText(string text) { throw new System.NotImplementedException(); }
}
