using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class GameData : MonoBehaviour
{
	public string creditsJoined { get; set; }
	public bool fixedStep { get; set; }
	public static GameData instance { get; set; }
	public MechanicData mechanic { get; set; }
	public ShopData shopData { get; set; }
	public TutorialData tutorialData { get; set; }
	public PlayerLevelData GetLevelData(int level) { throw new System.NotImplementedException(); }
	public static void Init() { throw new System.NotImplementedException(); }
}
