/// <summary>
/// Adds no members to TextButtonItem; only the type name sets it apart.
/// </summary>
public class PersonalCenterEditorBtn : TextButtonItem
{
}
