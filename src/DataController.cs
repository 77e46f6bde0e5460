/// <summary>
/// Holds one PlayerData, which other scripts reach through the singleton's Instance.
/// </summary>
public class DataController : MonoSingleton<DataController>
{
    public PlayerData playerData = new PlayerData();
}
