using UnityEngine;

/// <summary>
/// Send selected Puzzel to Container and ask for instantiate
/// </summary>
public class PuzzelAsigner : MonoBehaviour {

    public GameObject puzzel;
    public int puzzelNumber;

    /// <summary>
    /// Only stores the prefab and level number; the copy is created later by
    /// PuzzelContainer.InstantiatePuzzel. Needs an object tagged "LevelController" that has a
    /// LevelManager.
    /// </summary>
    public void AssignPuzzel()
    {
        PuzzelContainer.refrence.puzzel = puzzel;
        GameObject levelController = GameObject.FindGameObjectWithTag("LevelController");
        LevelManager levelManager =  levelController.GetComponent<LevelManager>();
        levelManager.currentLevel = puzzelNumber;
    }
}
