/// <summary>
/// One mission and the orbs it rewards.
/// </summary>
public class DataMission
{
    public string description;
    public int reward;
}
