using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class MenuAudio : MonoBehaviour
{
	public static MenuAudio instance { get; set; }
	public void PlayButtonSound() { throw new System.NotImplementedException(); }
	public void PlayGratification() { throw new System.NotImplementedException(); }
	public void PlaySwish() { throw new System.NotImplementedException(); }
	public void PlayWoosh2() { throw new System.NotImplementedException(); }
}
