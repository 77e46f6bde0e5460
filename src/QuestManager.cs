using System.Collections.Generic;

public class QuestManager : MonoSingleton<QuestManager>
{
    /// <summary>
    /// The quest line that the player is on, as a QuestType.
    /// </summary>
    public int currentQuestTypeIndex;

    /// <summary>
    /// The quests of each line, indexed by QuestType.
    /// </summary>
    public List<QuestData>[] questLines = { new List<QuestData>(), new List<QuestData>(), new List<QuestData>() };

    public List<QuestData> GetDataQuest(QuestType type)
    {
        return questLines[(int)type];
    }
}
