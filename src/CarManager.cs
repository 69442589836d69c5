using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class CarManager : MonoBehaviour
{
	public PlayerCar CurrentPlayerCar { get; set; }
	public CarData CurrentPlayerCarData { get; set; }
	public string CurrentPlayerCarId { get; set; }
	public static CarManager Instance { get; set; }
	public UpgradeLevels? preRacePlayerUpgrades { get; set; }
	public bool suppressAutomaticFitting { get; set; }
	public void BuyCar(string carId, bool free) { throw new System.NotImplementedException(); }
	public static void Create() { throw new System.NotImplementedException(); }
	public void DebugSetPlayerCar() { throw new System.NotImplementedException(); }
	public CarData GetCar(string id) { throw new System.NotImplementedException(); }
	public CarColorPreset GetColor(int colorId) { throw new System.NotImplementedException(); }
	public CarColorPreset GetColor(string currentCarId, int colorIndex) { throw new System.NotImplementedException(); }
	public DecalData GetDecal(string decalId) { throw new System.NotImplementedException(); }
	public Color GetDecalColor(int colorId) { throw new System.NotImplementedException(); }
	public PlayerCar GetPlayerCar(string carId) { throw new System.NotImplementedException(); }
	public void Load() { throw new System.NotImplementedException(); }
	public void RecordPreRaceUpgrades() { throw new System.NotImplementedException(); }
	public void ReportCarDeliveriesToAnalytics() { throw new System.NotImplementedException(); }
	public void RestorePreRaceUpgrades() { throw new System.NotImplementedException(); }
}
