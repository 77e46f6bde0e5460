/// <summary>
/// The three quest lines, in the menu's order.
/// </summary>
public enum QuestType
{
    Mastery,
    Power,
    Destruction
}
