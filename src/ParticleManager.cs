/*
 * Spawns level and win particle effects at a given transform after a delay, keeping the newest of
 * each in a field. The Play methods are coroutines, so callers must run them with StartCoroutine.
 */
using UnityEngine;
using System.Collections;

public class ParticleManager : MonoBehaviour
{
    public static ParticleManager refrence;
    public GameObject currentLevelParticle;
    public GameObject openLevelParticle;
    public GameObject winParticle;
    [HideInInspector]
    public GameObject currentLevel_P;
    [HideInInspector]
    public GameObject openLevel_P;
    [HideInInspector]
    public GameObject win_P;

    void Awake()
    {
        // Set in Awake so other scripts can use it from their Start.
        refrence = this;
    }

    public void DestroyEffect(GameObject effectToDestroy, float inTime)
    {
        Destroy(effectToDestroy, inTime);
    }
    public IEnumerator PlayOpenLevelEffect(Transform pos, float delay)
    {
        yield return new WaitForSeconds(delay);
        openLevel_P = Instantiate(openLevelParticle, pos.position, Quaternion.identity);
        // Parenting to pos makes the effect follow it. A later call overwrites openLevel_P, so
        // only the newest instance stays reachable.
        openLevel_P.transform.SetParent(pos);
    }
    public IEnumerator PlayCurrentLevelEffect(Transform pos, float delay)
    {
        yield return new WaitForSeconds(delay);
        currentLevel_P = Instantiate(currentLevelParticle, pos.position, Quaternion.identity);
        currentLevel_P.transform.SetParent(pos);
    }
    public IEnumerator PlayWinEffect(Transform pos, float delay)
    {
        yield return new WaitForSeconds(delay);
        win_P = Instantiate(winParticle, pos.position, Quaternion.identity);
        win_P.transform.SetParent(pos);
    }
}
