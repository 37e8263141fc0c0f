using UnityEngine;

/// <summary>
/// Shows the animation for all of the day's tables solved.
/// </summary>
public class Tutorial_Online : MonoBehaviour
{
    public GameObject fullSolvedAnimation;

    public void ShowFullSolvedAnim()
    {
        fullSolvedAnimation.SetActive(true);
    }
}
