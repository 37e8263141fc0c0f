using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the leaderboard; the values come as JSON text, so their quotes are removed.
/// </summary>
public class UserInLeaderBoard : MonoBehaviour
{
    public Text userName;
    public Text userRank;
    public Text userScore;
    public GameObject shadow;

    public void SetUserName(string name)
    {
        userName.text = Fa.faConvert(name.Replace("\"", string.Empty));
    }

    public void SetUserRank(string rank)
    {
        userRank.text = rank.Replace("\"", string.Empty);
    }

    public void SetUserScore(string score)
    {
        userScore.text = score.Replace("\"", string.Empty);
    }

    public void ShowShadowUnderUser()
    {
        shadow.SetActive(true);
    }
}
