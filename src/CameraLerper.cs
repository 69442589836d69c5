using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class CameraLerper : MonoBehaviour
{
	public void StartLerping(Camera from, Camera to, float duration, Action onFinished, AnimationCurve positionCurve, AnimationCurve rotationCurve, AnimationCurve easeCurve) { throw new System.NotImplementedException(); }
}
