/*
 * Keeps a static reference to the latest started instance and toggles its Animator's
 * IsLevelStarted flag to start or stop the level-start animation.
 */
using UnityEngine;

public class LevelStartAnimation : MonoBehaviour
{
    public static LevelStartAnimation refrence;

    void Start()
    {
        refrence = this;
    }

    public void StartAnimation()
    {
        GetComponent<Animator>().SetBool("IsLevelStarted", true);
    }

    public void StopAnimation()
    {
        GetComponent<Animator>().SetBool("IsLevelStarted", false);
    }
}
