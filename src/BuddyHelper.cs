public class BuddyHelper : MonoSingleton<BuddyHelper>
{
    /// <summary>
    /// Set when the player's score is to be reset; the main menu clears it once it has done so.
    /// </summary>
    public bool scoreNeedsReset;
}
