/*
 * Writes a mission's description and reward into its row's child texts, with the reward number
 * grouped by the current culture.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionElement : MonoBehaviour
{
    public void SetMissionValue(DataMission data)
    {
        transform.Find("TextDescription").GetComponent<Text>().text = data.description;
        transform.Find("TextReward").GetComponent<Text>().text = string.Format("{0:N0} ORBS", data.reward);
    }
}
