using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The game's saved strings, kept in one JSON object of strings that DistributedPrefs stores under
/// "Main" (PlayerPrefs, and the cloud snapshot with Google Drive on). Each write stamps the player's
/// race count as "totalraces" and in PlayerPrefs "TMP_PROGRESS", which DistributedPrefs compares
/// with a loaded snapshot.
/// </summary>
public class SaveManager
{
	private const string SaveKey = "Main";
	private const string ProgressKey = "totalraces";
	private const string ProgressPrefsKey = "TMP_PROGRESS";

	public static SaveManager Instance { get; private set; }

	/// <summary>
	/// Set until GameServices requests the upload, so the write is sent to the cloud even from the
	/// loader.
	/// </summary>
	public static bool isForcedDelayedSave { get; set; }

	private Dictionary<string, string> data = new Dictionary<string, string>();
	private bool suppressSaves;
	private bool savePending;
	private bool loading;
	private bool writeAfterLoad;

	/// <summary>
	/// While set, writes stay in memory; clearing it writes what was held back.
	/// </summary>
	public bool SuppressSaves
	{
		get { return suppressSaves; }
		set
		{
			suppressSaves = value;
			if (!suppressSaves && savePending)
				Write();
		}
	}

	public static void Create()
	{
		Instance = new SaveManager();
		Instance.Load();
	}

	/// <summary>
	/// Re-reads the object through DistributedPrefs, which may hand back a newer cloud snapshot. An
	/// unreadable save starts empty.
	/// </summary>
	public void Load()
	{
		string json;
		loading = true;
		try
		{
			json = DistributedPrefs.GetString(SaveKey);
		}
		finally
		{
			loading = false;
		}

		data = new Dictionary<string, string>();
		if (!string.IsNullOrEmpty(json))
		{
			try
			{
				data = JsonMapper.ToObject<Dictionary<string, string>>(json);
			}
			catch (JsonException e)
			{
				Debug.LogError("[SaveManager] Unreadable save: " + e.Message);
			}
		}

		if (writeAfterLoad)
		{
			writeAfterLoad = false;
			Write();
		}
	}

	public string GetString(string prefsKey)
	{
		string value;
		return data.TryGetValue(prefsKey, out value) ? value : string.Empty;
	}

	public void SetString(string key, string value)
	{
		data[key] = value;
		if (suppressSaves)
			savePending = true;
		else
			Write();
	}

	/// <summary>
	/// Writes, suppressed or not, and marks the write for upload from the loader. DistributedPrefs
	/// calls it from inside Load when the local save is ahead of the cloud one; the write then waits
	/// until Load has read the local save back.
	/// </summary>
	public void ForceDelayedSave()
	{
		isForcedDelayedSave = true;
		if (loading)
			writeAfterLoad = true;
		else
			Write();
	}

	/// <summary>
	/// RaceManager's count of races; before it exists, the count last stamped.
	/// </summary>
	private string RaceCount()
	{
		string count;
		return RaceManager.Instance != null ? RaceManager.Instance.TotalRacesCompleted.ToString()
			: data.TryGetValue(ProgressKey, out count) ? count : "0";
	}

	private void Write()
	{
		savePending = false;
		data[ProgressKey] = RaceCount();
		PlayerPrefs.SetString(ProgressPrefsKey, data[ProgressKey]);
		DistributedPrefs.SetString(SaveKey, JsonMapper.ToJson(data));
		DistributedPrefs.Save();
	}
}
