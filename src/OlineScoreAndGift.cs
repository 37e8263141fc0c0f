/*
 * Awards points after a solved table and, once, a coin gift box. SaveScore adds the points for the
 * newest solved level to the shown rank, stores the result under Score, then checks for the gift.
 * SendScore forwards the TSOL list to ServicesManager. Both read a PlayerPrefs string in which
 * each character is one solved level.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class OlineScoreAndGift : MonoBehaviour
{
    public Animator cupAnimator;
    public Text score;
    public Text rank;
    public GameObject animatedGiftBox;
    public Tutorial_Online tutOnline;
    public OnlineGUI onlineGUI;
    private Dictionary<string, string> tableScores;

    private void Start()
    {
        // Keys are single characters because the solved-level strings are split per character. A
        // level "5" earns 12.
        tableScores = new Dictionary<string, string>();
        tableScores.Add("2", "2");
        tableScores.Add("3", "4");
        tableScores.Add("4", "7");
        tableScores.Add("5", "12");
        tableScores.Add("6", "18");
        tableScores.Add("7", "30");
    }

    private IEnumerator GivePlayerGiftBox()
    {
        onlineGUI.DoNotShowLevelSprites();
        onlineGUI.DoNotShowLeaderBoard();
        onlineGUI.DoNotShowProfile();
        onlineGUI.DoNotShowRank();
        GameObject giftBox = Instantiate(animatedGiftBox);
        giftBox.transform.Find("CoinIndicator").GetComponentInChildren<TextMesh>().text = GameAttribute.refrence.realCoins + "";
        giftBox.SetActive(true);
        yield return new WaitForSeconds(3.0f);
        // The indicator shows the balance plus 300 before IncreaseCoins actually adds it. After
        // one more second the box is removed and the tutorial's solved animation runs.
        giftBox.transform.Find("CoinIndicator").GetComponentInChildren<TextMesh>().text = (GameAttribute.refrence.realCoins + 300) + "";
        GameAttribute.refrence.IncreaseCoins("300");
        yield return new WaitForSeconds(1.0f);
        Destroy(giftBox);
        tutOnline.ShowFullSolvedAnim();
    }

    public void SaveScore()
    {
        StartCoroutine("SaveScoreAndSolvedLevels");
    }

    public void SendScore()
    {
        StartCoroutine("SendScoreToServer");
    }

    IEnumerator SendScoreToServer()
    {
        string solvedTables = PlayerPrefs.GetString("TSOL", "");
        char[] solvedNumbers = solvedTables.ToCharArray();
        string[] solvedLevel = new string[solvedNumbers.Length];
        for (int i = 0; i < solvedNumbers.Length; i++)
        {
            solvedLevel[i] = solvedNumbers[i].ToString();
        }

        ServicesManager.refrence.SendScoreToServer(solvedLevel);
        // Only yields one frame; it does not wait for the server call to finish.
        yield return null;
    }

    IEnumerator SaveScoreAndSolvedLevels()
    {
        string solvedTables = PlayerPrefs.GetString("SOL", "");
        char[] solvedNumbers = solvedTables.ToCharArray();
        string[] solvedLevel = new string[solvedNumbers.Length];
        for (int i = 0; i < solvedNumbers.Length; i++)
        {
            solvedLevel[i] = solvedNumbers[i].ToString();
        }
        // The last character is taken as the newest level, so SOL must be non-empty and end in 2
        // through 7 for the lookup to succeed. With SOL "234" and rank 10, the label shows +7 and
        // the rank becomes 17 after the 2.75 s cup delay.
        score.text = "+" + tableScores[solvedLevel[solvedNumbers.Length - 1]];
        cupAnimator.SetTrigger("ShowScore");
        yield return new WaitForSeconds(2.75f);
        int currentRank = int.Parse(rank.text);
        rank.text = "" + (currentRank + int.Parse(tableScores[solvedLevel[solvedNumbers.Length - 1]]));
        PlayerPrefs.SetString("Score", rank.text);
        PlayerPrefs.Save();

        CheckForGift();
    }

    void CheckForGift()
    {
        int totalSolvedLevels = PlayerPrefs.GetString("SOL", "").Length;
        if (totalSolvedLevels == 6)
        {
            // Fires when exactly six levels are solved, and writing "No" to COG keeps the gift
            // from repeating.
            if (PlayerPrefs.GetString("COG", "Not Set") != "No")
            {
                StartCoroutine("GivePlayerGiftBox");
                PlayerPrefs.SetString("COG", "No");
                PlayerPrefs.Save();
            }
        }
    }
}
