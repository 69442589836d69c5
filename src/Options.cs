/*
 * Holds music, sound and notification settings in static fields persisted through PlayerPrefs, and
 * raises change events when volumes change. Mute overrides both reported volumes without touching
 * the stored values, so unmuting restores them. The Enabled properties are on/off views over the
 * volumes and save at once. The raw volume setters only fire events and leave saving to Save.
 */
using UnityEngine;
using System;
using MIVEFEN.EventExtensions;

public static class Options
{
    public static event MIVEFEN.EventExtensions.EventExtensions.EventDelegate MusicVolumeChangedEvent;
    public static event MIVEFEN.EventExtensions.EventExtensions.EventDelegate SoundVolumeChangedEvent;

    const string MusicVolumePrefsKey = "OptionsMusicVol";
    const string SoundVolumePrefsKey = "OptionsSoundVol";
    const string NotificationPrefsKey = "NotifEnabled";

    const float DefaultMusicVolume = 1f;
    const float DefaultSoundVolume = 1f;
    const bool DefaultNotifications = true;

    /// <summary>
    /// Not written by Save or read by Load, so every launch starts unmuted.
    /// </summary>
    static bool mute;
    static float musicVolume = DefaultMusicVolume;
    static float soundVolume = DefaultSoundVolume;

    static bool notificationsEnabled = DefaultNotifications;

    public static bool Mute
    {
        get
        {
            return mute;
        }

        // Fires both events even when the value is unchanged, since either reported volume may
        // flip between 0 and its stored value.
        set
        {
            mute = value;
            MIVEFEN.EventExtensions.EventExtensions.Fire(MusicVolumeChangedEvent);
            MIVEFEN.EventExtensions.EventExtensions.Fire(SoundVolumeChangedEvent);
        }
    }

    /// <summary>
    /// Reads 0 while muted. The setter fires its event only when the stored value actually changes.
    /// </summary>
    public static float MusicVolume
    {
        get
        {
            return mute ? 0 : musicVolume;
        }

        set
        {
            if (musicVolume != value)
            {
                musicVolume = value;
                MIVEFEN.EventExtensions.EventExtensions.Fire(MusicVolumeChangedEvent);
            }
        }
    }

    /// <summary>
    /// Reports false while muted, because it reads the mute-aware getter. Setting it stores exactly
    /// 1 or 0, discarding any partial volume, and saves immediately.
    /// </summary>
    public static bool MusicEnabled
    {
        get
        {
            return !Mathf.Approximately(MusicVolume, 0);
        }
        set
        {
            MusicVolume = value ? 1 : 0;
            Save();
        }
    }

    public static float SoundVolume
    {
        get
        {
            return mute ? 0 : soundVolume;
        }

        set
        {
            if (soundVolume != value)
            {
                soundVolume = value;
                MIVEFEN.EventExtensions.EventExtensions.Fire(SoundVolumeChangedEvent);
            }
        }
    }

    public static bool SoundEnabled
    {
        get
        {
            return !Mathf.Approximately(SoundVolume, 0);
        }
        set
        {
            SoundVolume = value ? 1 : 0;
            Save();
        }
    }

    public static bool NotificationsEnabled
    {
        get
        {
            return notificationsEnabled;
        }
        set
        {
            notificationsEnabled = value;
            Save();
        }
    }

    /// <summary>
    /// Stores the raw volumes, never the muted zeros.
    /// </summary>
    public static void Save()
    {
        PlayerPrefs.SetFloat(MusicVolumePrefsKey, musicVolume);
        PlayerPrefs.SetFloat(SoundVolumePrefsKey, soundVolume);
        PlayerPrefs.SetInt(NotificationPrefsKey, notificationsEnabled.ToBit());

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Restores the defaults in memory only: no events fire and nothing is saved.
    /// </summary>
    public static void Reset()
    {
        musicVolume = DefaultMusicVolume;
        soundVolume = DefaultSoundVolume;
        notificationsEnabled = DefaultNotifications;
    }

    /// <summary>
    /// Stored volumes are clamped to 0..1, e.g. 1.4 loads as 1, and missing keys fall back to the
    /// defaults. Any exception restores all three defaults through Reset.
    /// </summary>
    public static void Load()
    {
        try
        {
            musicVolume = Mathf.Clamp01(PlayerPrefs.GetFloat(MusicVolumePrefsKey, DefaultMusicVolume));
            soundVolume = Mathf.Clamp01(PlayerPrefs.GetFloat(SoundVolumePrefsKey, DefaultSoundVolume));
            notificationsEnabled = PlayerPrefs.GetInt(NotificationPrefsKey, DefaultNotifications.ToBit()) == 1;
        }
        catch (Exception)
        {
            Reset();
        }
    }
}
