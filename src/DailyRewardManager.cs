public class DailyRewardManager : MonoSingleton<DailyRewardManager>
{
    /// <summary>
    /// The orbs rewarded on each day in a row, the first day first.
    /// </summary>
    public int[] rewardOrbs = { 100, 150, 200, 300, 400, 500, 1000 };

    public string Description(int index)
    {
        return string.Format("DAY {0}: {1:N0} ORBS", index + 1, rewardOrbs[index]);
    }
}
