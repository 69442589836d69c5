/*
 * Routes key/value storage either to the iCloud binding or to PlayerPrefs, depending on
 * useDistributedStorage. Strings are handled differently: they are always kept in PlayerPrefs, and
 * when Drive is on they are also sent as a snapshot. GetString then chooses between the local
 * value and loadedAndSnapshot by comparing save dates and progress. The iCloud permission answer
 * is persisted under PrefsKey. iCloud change reports carrying a Main entry are held in pendingSave
 * and persisted under ConflictPrefsKey until ClearSaveConflict. Call Init first: it loads the
 * saved state and restores any pending conflict.
 */
using LitJson;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class DistributedPrefs
{

    /// <summary>
    /// Saved to PlayerPrefs as its int value, so member order fixes what stored numbers mean.
    /// NotAsked is first, so 0 (what GetInt returns for a missing key) reads as not asked.
    /// </summary>
    private enum State
    {
        NotAsked,

        Asked,
        NotAllowed,
        Allowed,
    }

    private const string PrefsKey = "DiPre";
    private const string ConflictPrefsKey = "SaveConflict";
    private static bool logEnabled = true;

    public static bool Asked { get { return state != State.NotAsked; } }
    public static bool Allowed { get { return state == State.Allowed; } }

    static State state = State.NotAsked;

    /// <summary>
    /// Picks the backend for the Set/Get/Delete/HasKey calls below.
    /// </summary>
    public static bool useDistributedStorage = true;
    /// <summary>
    /// Snapshot text that GetString may return instead of the local string. While this is empty,
    /// GetString always returns the PlayerPrefs value.
    /// </summary>
    public static string loadedAndSnapshot = string.Empty;

    static Action onPermissionReceived = null;

    /// <summary>
    /// Full JSON of the last change report that had a non-null Main entry. Init restores it from
    /// ConflictPrefsKey, so it survives restarts.
    /// </summary>
    public static string pendingSave;

    public static event Action SaveConflictEvent;


    public static void Init()
    {
        state = (State)PlayerPrefs.GetInt(PrefsKey);

        // The flag is forced on before the check, so the conflict restore and the iCloud hookup
        // run on every Init.
        useDistributedStorage = true;

        if (useDistributedStorage)
        {
            pendingSave = PlayerPrefs.GetString(ConflictPrefsKey);

            // Removing before adding keeps a single subscription when Init runs more than once, so
            // one change is not handled twice.
            iCloudEvents.changedKeysEvent -= SaveConflictDetected;
            iCloudEvents.changedKeysEvent += SaveConflictDetected;
            iCloudBinding.Init();
        }
    }

    public static void SetInt(string key, int value)
    {
        if (useDistributedStorage)
            iCloudBinding.SetInt(key, value);
        else
            PlayerPrefs.SetInt(key, value);
    }

    public static void SetFloat(string key, float value)
    {
        if (useDistributedStorage)
            iCloudBinding.SetFloat(key, value);
        else
            PlayerPrefs.SetFloat(key, value);
    }

    public static void SetString(string key, string value)
    {
        // The UTF-8 bytes go to a snapshot only when Drive is on, but a local copy is always
        // written. PREFS_DATE stores the write time in epoch seconds, which GetString compares
        // with GPSSNAP_DATE.
        if (useDistributedStorage)
        {
            var bytes = System.Text.Encoding.UTF8.GetBytes(value);

            if (GameServices.useGoogleDrive)
                GameServices.SaveSnapshot(key, bytes);

            PlayerPrefs.SetString(key, value);
            PlayerPrefs.SetString("PREFS_DATE", Prime31.DateTimeExtensions.toEpochTime(DateTime.Now).ToString());
        }
    }

    public static void DeleteKey(string key)
    {
        if (useDistributedStorage)
            iCloudBinding.DeleteKey(key);
        else
            PlayerPrefs.DeleteKey(key);
    }

    public static void DeleteAll()
    {
        if (useDistributedStorage)
            iCloudBinding.DeleteAll();
        else
            PlayerPrefs.DeleteAll();
    }

    public static bool HasKey(string key)
    {
        if (useDistributedStorage)
            return iCloudBinding.HasKey(key);

        return PlayerPrefs.HasKey(key);
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        if (useDistributedStorage)
            return iCloudBinding.GetInt(key, defaultValue);

        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static float GetFloat(string key, float defaultValue = 0f)
    {
        if (useDistributedStorage)
            return iCloudBinding.GetFloat(key, defaultValue);

        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    /// <summary>
    /// Returns the snapshot text only when all of these hold: online, loadedAndSnapshot non-empty,
    /// snapshot date not older than the local write date, and local TMP_PROGRESS not above
    /// snapProgress. Every other path returns the PlayerPrefs value.
    /// </summary>
    public static string GetString(string key, string defaultValue = "")
    {
        if (useDistributedStorage)
        {
            if (GameServices.useGoogleDrive)
            {
                // A missing date key defaults to this same "now", so when both keys are missing
                // the dates are equal and the snapshot side wins the >= test.
                string epoch = Prime31.DateTimeExtensions.toEpochTime(DateTime.Now).ToString();
                string date  = PlayerPrefs.GetString("GPSSNAP_DATE", epoch);
                string datep = PlayerPrefs.GetString("PREFS_DATE", epoch);

                long l_int;
                // A failed parse leaves 0, the Unix epoch, which loses any later comparison.
                long.TryParse(date, out l_int);
                DateTime dt = ToDateTimeFromEpoch(l_int);
                
                long.TryParse(datep, out l_int);
                DateTime dtp= ToDateTimeFromEpoch(l_int);

                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    return PlayerPrefs.GetString(key, defaultValue);
                }
                else if (!string.IsNullOrEmpty(loadedAndSnapshot))
                {
                    // Example: GPSSNAP_DATE 2000 and PREFS_DATE 1500 take this branch; swapped,
                    // the local value is returned.
                    if (dt >= dtp)
                    {
                        int intSnapProg = Convert.ToInt32(GameServices.snapProgress);
                        // Convert.ToInt32 throws on text that is not an integer, so TMP_PROGRESS
                        // must hold digits.
                        int intPrefProg = Convert.ToInt32(PlayerPrefs.GetString("TMP_PROGRESS", "0"));

                        // Example: local progress 7 against snapshot 5 means the device is ahead.
                        // The snapshot is deleted, a save is scheduled and the local value is
                        // returned. At equal progress the snapshot wins.
                        if (intPrefProg > intSnapProg)
                        {
                            GameServices.DeleteMainSnapshot();
                            SaveManager.Instance.ForceDelayedSave();

                            return PlayerPrefs.GetString(key, defaultValue);
                        }

                        return loadedAndSnapshot;
                    }
                    else
                    {
                        return PlayerPrefs.GetString(key, defaultValue);
                    }
                }
                else
                {
                    return PlayerPrefs.GetString(key, defaultValue);
                }   
            }
            else
            {
                return PlayerPrefs.GetString(key, defaultValue);
            }
        }
        
        return PlayerPrefs.GetString(key, defaultValue);
    }

    /// <summary>
    /// Treats the value as whole seconds: it is multiplied by TicksPerSecond (10,000,000) and added
    /// to the UTC Unix epoch, so 90 gives 1 minute 30 seconds past the epoch.
    /// </summary>
    public static DateTime ToDateTimeFromEpoch(long intDate)
    {
        long timeStamp = intDate * TimeSpan.TicksPerSecond;
        return new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc).AddTicks(timeStamp);
    }

    public static bool CanAsk()
    {
        return false;
    }

    /// <summary>
    /// Overwrites any earlier callback. Asked is set only in memory; the state is written to
    /// PlayerPrefs when the response arrives.
    /// </summary>
    public static void AskForPermission(Action callback)
    {
        iCloudEvents.useICloudResponse += PermissionResponse;
        onPermissionReceived = callback;
        iCloudBinding.UseICloudPrompt();

        state = State.Asked;
    }

    static void PermissionResponse(bool useiCloud)
    {
        // Unsubscribes first, so each AskForPermission gets at most one response through this
        // handler.
        iCloudEvents.useICloudResponse -= PermissionResponse;

        if (useiCloud)
            state = State.Allowed;
        else
            state = State.NotAllowed;

        //-Re-Init the distributed storage...
        if (useiCloud)
        {
            useDistributedStorage = true;
            iCloudBinding.Init();
        }

        // Saves the enum as an int and flushes at once, so the answer survives a restart before
        // any other save.
        PlayerPrefs.SetInt(PrefsKey, (int)state);
        PlayerPrefs.Save();

        // Runs after the state is stored, so Allowed already reflects the answer inside the
        // callback.
        if (onPermissionReceived != null)
            onPermissionReceived();
    }

    static void SaveConflictDetected(string icloudjson)
    {
        // Only a non-empty report whose JSON has a non-null Main key is recorded; other reports
        // leave pendingSave as it was.
        if (!string.IsNullOrEmpty(icloudjson))
        {
            var mainSave = JsonMapper.ToObject<Dictionary<string, object>>(icloudjson);

            if (mainSave.ContainsKey("Main") && mainSave["Main"] != null)
            {
                pendingSave = icloudjson;
                PlayerPrefs.SetString(ConflictPrefsKey, icloudjson);
                PlayerPrefs.Save();
            }
        }
    }

    public static bool SaveConflictExists()
    {
        // A conflict counts only while distributed storage is on.
        return useDistributedStorage && !string.IsNullOrEmpty(pendingSave);
    }

    public static void ClearSaveConflict()
    {
        pendingSave = null;
        // The persisted copy is deleted but not flushed here.
        PlayerPrefs.DeleteKey(ConflictPrefsKey);
    }

    public static void Save()
    {
        // Flushes PlayerPrefs only; iCloud values are not touched.
        PlayerPrefs.Save();
    }
}
