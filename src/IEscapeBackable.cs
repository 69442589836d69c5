/// <summary>
/// Implemented by objects that handle the escape/back button through EscapeButtonAction.
/// </summary>
public interface IEscapeBackable {
    void EscapeButtonAction();
}
