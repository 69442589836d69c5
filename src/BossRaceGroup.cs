using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class BossRaceGroup
{
	public int CurrentBoss { get; set; }
	public int CurrentTotalStep { get; set; }
	public string MapNameId { get; set; }
	public string MapPicId { get; set; }
	public string[] bossPicIds { get; set; }
	public string mapPicId { get; set; }
	public BossRaceData[] races { get; set; }
	public string CarIdFromBoss(int bossIndex) { throw new System.NotImplementedException(); }
	public BossCompletion GetCurrentBossCompletion() { throw new System.NotImplementedException(); }
	public BossRaceData GetCurrentRace() { throw new System.NotImplementedException(); }
}
