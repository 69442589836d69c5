using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class RaceCountdown : MonoBehaviour
{
	public bool IsPlaying() { throw new System.NotImplementedException(); }
	public void Play(Action onFinished) { throw new System.NotImplementedException(); }
}
