using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class RaceNitro : MonoBehaviour
{
	public void NitroStarted() { throw new System.NotImplementedException(); }
	public void NitroStopped() { throw new System.NotImplementedException(); }
	public void SetCar(Car car) { throw new System.NotImplementedException(); }
}
