using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class PlayerCar
{
	public string carId { get; set; }
	public int currentColorId { get; set; }
	public int currentDecalColorId { get; set; }
	public int decalPromptCounter { get; set; }
	public Dictionary<UpgradeType, CarUpgradeStatus> upgradeStatuses { get; set; }
	public string GetCurrentDecalId() { throw new System.NotImplementedException(); }
	public CarParams GetParams() { throw new System.NotImplementedException(); }
	public bool IsUpgradedToMax() { throw new System.NotImplementedException(); }
	public bool NeedsCustomization() { throw new System.NotImplementedException(); }
	public void SetUsedUpgradeStage(UpgradeType type, int level) { throw new System.NotImplementedException(); }
	public bool TrySettingBestTime(RaceDistance distance, int time) { throw new System.NotImplementedException(); }
}
