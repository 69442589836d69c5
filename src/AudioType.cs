/// <summary>
/// Distinguishes music from sound, with Music as the default zero value.
/// </summary>
public enum AudioType {
    Music,
    Sound
}
