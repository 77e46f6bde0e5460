using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One entry of a leaderboard list.
/// </summary>
public class LeaderboardElement : MonoBehaviour
{
    public void SetRank(int rank)
    {
        transform.Find("Rank").GetComponent<Text>().text = rank.ToString();
    }

    public void SetScore(int score)
    {
        transform.Find("Score").GetComponent<Text>().text = string.Format("{0:N0}", score);
    }

    public void SetName(string playerName)
    {
        transform.Find("Name").GetComponent<Text>().text = playerName;
    }

    /// <summary>
    /// A friend's picture, from the sign-in service.
    /// </summary>
    public void SetProfilePic(Texture pic)
    {
        transform.Find("FriendPic").GetComponent<RawImage>().texture = pic;
    }

    /// <summary>
    /// A global player's picture, from the game's own avatars.
    /// </summary>
    public void SetProfilePic(Sprite pic)
    {
        transform.Find("GlobalPic").GetComponent<Image>().sprite = pic;
    }
}
