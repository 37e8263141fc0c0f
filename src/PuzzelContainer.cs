/*
 * Keeps one scene-wide puzzle holder, reached by other scripts through the static refrence, that
 * spawns the chosen puzzel prefab under the PuzzleClip object and removes it again.
 * InstantiatePuzzel needs puzzel to be assigned first, as PuzzelAsigner.AssignPuzzel does. It then
 * hides the scroll menu, restores hints, starts the level animation and sets levelStatus to 1.
 * DestroyPuzzel undoes this with levelStatus 0, and RestartPuzzel runs destroy and then
 * instantiate.
 */
using UnityEngine;

/// <summary>
/// Instantiate Puzzel Prefab and store reference
/// </summary>
public class PuzzelContainer : MonoBehaviour {

    public static PuzzelContainer refrence;

    public GameObject puzzel;
    public GameObject puzzelInstance;

    public void Start()
    {
        // Other scripts reach this component only through refrence, so a call made before this
        // Start runs finds it unset.
        refrence = this;
    }

    public void InstantiatePuzzel()
    {
        puzzelInstance = Instantiate(puzzel);
        puzzelInstance.transform.SetParent(GameObject.Find("PuzzleClip").transform);
        puzzelInstance.transform.localScale = Vector3.one;
        puzzelInstance.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);

        GUI_Manager.refrence.DoNotShowScrollMenu();

        Hints _hints = GameObject.FindGameObjectWithTag("GameController").GetComponent<Hints>();
        _hints.ShowUsedHints();

        _hints.LoadUsedHint();

        LevelStartAnimation.refrence.StartAnimation();

        GameAttribute.refrence.levelStatus = 1;

        GUI_Manager.refrence.ChangeBackButton();
    }

    public void DestroyPuzzel()
    {
        GameAttribute.refrence.levelStatus = 0;
        Destroy(refrence.puzzelInstance);
        LevelStartAnimation.refrence.StopAnimation();

        GUI_Manager.refrence.ChangeBackButton();
        
    }

    public void RestartPuzzel()
    {
        this.DestroyPuzzel();
        this.InstantiatePuzzel();

        GUI_Manager.refrence.ChangeBackButton();
    }
}
