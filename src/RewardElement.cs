using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The rewards panel: the seven days' rewards, the time left and the claim button.
/// </summary>
public class RewardElement : MonoBehaviour
{
    private Color markedDay = new Color(0.68f, 0.9f, 0.35f, 1f);
    private Color otherDay = new Color(0.23f, 0.24f, 0.25f, 1f);

    /// <summary>
    /// Marks the reward of day index, counted from 0.
    /// </summary>
    public void SetDailyReward(int index)
    {
        Transform days = transform.Find("Days");
        for (int i = 0; i < days.childCount; i++)
        {
            days.GetChild(i).GetComponent<Image>().color = i == index ? markedDay : otherDay;
        }
    }

    /// <summary>
    /// Shows the seconds left as hours, minutes and seconds.
    /// </summary>
    public void SetTimer(long time)
    {
        transform.Find("TextTimer").GetComponent<Text>().text = TimeSpan.FromSeconds(time).ToString(@"hh\:mm\:ss");
    }

    public void SetCallBack(UnityAction callBack)
    {
        ResetCallback();
        transform.Find("ButtonClaim").GetComponent<Button>().onClick.AddListener(callBack);
    }

    public void ResetCallback()
    {
        transform.Find("ButtonClaim").GetComponent<Button>().onClick.RemoveAllListeners();
    }
}
