/*
 * Lists the actions an audio event can request: playback control, property changes, presets,
 * sequences, and loading or unloading audio.
 */
namespace Fabric {
    /// <summary>
    /// Values are implicit from PlaySound = 0, so inserting a member shifts every later value;
    /// SetAudioClipReference is 23.
    /// </summary>
    public enum EventAction {
        PlaySound = 0,
        StopSound,
        PauseSound,
        UnpauseSound,
        SetVolume,
        SetPitch,
        SetSwitch,
        SetParameter,
        SetFadeIn,
        SetFadeOut,
        SetPan,
        AddPreset,
        RemovePreset,
        SetDSPParameter,
        RegisterGameObject,
        ResetDynamicMixer,
        AdvanceSequence,
        ResetSequence,
        SwitchPreset,
        SetTime,
        StopAll,
        LoadAudio,
        UnloadAudio,
        SetAudioClipReference
    }
}
