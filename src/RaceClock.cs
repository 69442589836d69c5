using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class RaceClock : MonoBehaviour
{
	public Transform perfectPoint { get; set; }
	public void ForceRefreshArrow() { throw new System.NotImplementedException(); }
	public void GearShifted() { throw new System.NotImplementedException(); }
	public void RaceStarted() { throw new System.NotImplementedException(); }
	public void SetCar(Car car) { throw new System.NotImplementedException(); }
	public void TutorialNoticeEnded() { throw new System.NotImplementedException(); }
	public void TutorialShiftedTooFast() { throw new System.NotImplementedException(); }
	public void UseArrowSpeed() { throw new System.NotImplementedException(); }
}
