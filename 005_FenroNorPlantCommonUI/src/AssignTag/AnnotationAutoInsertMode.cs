namespace FenroNor.PlantCommonUI.AssignTag;

/// <summary>
/// Per-class policy for annotation insertion after the dialog is confirmed.
/// </summary>
public enum AnnotationAutoInsertMode
{
    /// <summary>
    /// Values are fixed explicitly, so a stored or cast integer keeps its meaning even if members
    /// are reordered.
    /// </summary>
    NoAutoInsert = 0,
    AutoInsert = 1,
    AutoInsertWithPrompt = 2,
}
