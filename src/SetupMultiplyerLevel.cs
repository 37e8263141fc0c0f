/*
 * Builds a multiplayer puzzle. It instantiates the template picked by tableSolotion under
 * puzzleClip, fills the puzzle from the tableIndex entry of services.openTabels, registers it with
 * PuzzelContainer, hides the scroll menu, plays the start animation and sets levelStatus to 1.
 */
using UnityEngine;

public class SetupMultiplyerLevel : MonoBehaviour {

    public ServiceManagerMulti services;
    public GameObject puzzleClip;
    public GameObject[] levelTemplates;

    public int tableIndex;
    public int tableSolotion;

    public void SetupLevel()
    {
        // tableSolotion counts from 1, so a value of 1 picks levelTemplates[0].
        GameObject puzzle = Instantiate(levelTemplates[tableSolotion-1]);

        puzzle.GetComponent<WordController>().isMultiLevel = true;
        puzzle.transform.SetParent(puzzleClip.transform);
        puzzle.transform.localScale = Vector3.one;
        puzzle.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

        // matchData must be set before PrepareMulti, which reads it.
        puzzle.GetComponent<SetupOnlineLevel>().matchData = services.openTabels[tableIndex];
        puzzle.GetComponent<SetupOnlineLevel>().PrepareMulti();

        PuzzelContainer.refrence.puzzel = puzzle;
        PuzzelContainer.refrence.puzzelInstance = puzzle;

        GUI_Manager.refrence.DoNotShowScrollMenu();

        LevelStartAnimation.refrence.StartAnimation();

        GameAttribute.refrence.levelStatus = 1;
    }
}
