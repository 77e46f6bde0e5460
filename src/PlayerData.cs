/// <summary>
/// What the game keeps of the player.
/// </summary>
public class PlayerData
{
    public int highestScore;
    public int shipIndex;
}
