/// <summary>
/// Popup layouts: normal, character, big character, or custom.
/// </summary>
public enum PopupType {
    Normal,
    Character,
    CharacterBig,
    Custom
}
