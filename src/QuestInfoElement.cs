using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a quest line's current quest: the first that is not done, or the last when all are.
/// </summary>
public class QuestInfoElement : MonoBehaviour
{
    /// <summary>
    /// The line that a typed element shows.
    /// </summary>
    public QuestType questType;
    public Button btnReward;

    private void Awake()
    {
        Transform reward = transform.Find("BtnReward");
        if (reward != null)
            btnReward = reward.GetComponent<Button>();
    }

    public void SetCurrentQuestInfo(List<QuestData> data, int index)
    {
        QuestData quest = data.Find(q => q.progress < q.goal) ?? data[data.Count - 1];
        transform.Find("TextLine").GetComponent<Text>().text = ((QuestType)index).ToString().ToUpper();
        transform.Find("TextDescription").GetComponent<Text>().text = quest.description;
        transform.Find("TextProgress").GetComponent<Text>().text = string.Format("{0}/{1}", quest.progress, quest.goal);
    }

    public void UpdateQuestStatus()
    {
        SetCurrentQuestInfo(QuestManager.Instance.GetDataQuest(questType), (int)questType);
    }
}
