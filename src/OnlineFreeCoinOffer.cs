/*
 * Decides whether to show the free-coin ad button for this puzzle, then hands the level and the
 * OFCOS list to OnlineAvd.
 */
using UnityEngine;

public class OnlineFreeCoinOffer : MonoBehaviour
{

    private int levelNumber;
    private string fcos;
    private bool canViewAdv = true;
    public GameObject advButton;

    public void CheckForAdv()
    {
        levelNumber = GetComponent<PuzzelAsigner>().puzzelNumber;
        fcos = PlayerPrefs.GetString("OFCOS", string.Empty);
        if (!string.IsNullOrEmpty(fcos))
        {
            string[] fcosparts = fcos.Split(new char[] { ',' });
            // The list ends with a comma, so the last split part is empty and skipped. For "3,5,"
            // the loop checks 3 and 5.
            for (int i = 0; i < fcosparts.Length - 1; i++)
            {
                if (int.Parse(fcosparts[i]) == levelNumber)
                {
                    canViewAdv = false;
                }
            }
        }
        else
        {
            canViewAdv = true;
        }
        if (canViewAdv)
        {
            advButton.SetActive(true);
        }
        OnlineAvd.refrence.fcos = fcos;
        OnlineAvd.refrence.levelNumber = levelNumber;
    }
}
