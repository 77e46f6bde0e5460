/// <summary>
/// One quest: done when progress reaches goal.
/// </summary>
public class QuestData
{
    public string description;
    public int progress;
    public int goal;
}
