using UnityEngine;

/// <summary>
/// Shows the level's reward while the coins are counted.
/// </summary>
public class FA_Reward : MonoBehaviour
{
    public GameObject levelReward;

    public void ShowLevelReward()
    {
        levelReward.SetActive(true);
    }

    public void ClearLevelReward()
    {
        levelReward.SetActive(false);
    }
}
