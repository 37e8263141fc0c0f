/*
 * Compares the word spelled by the dragged letters with each answer and, on a new match, places
 * copies of those letters into that answer's row. Start counts the answers only for ordinary
 * levels, so for online and multiplayer tables GetTotalAnswer must be called once answerWord is
 * set, or the level never completes. Finding the last answer calls LevelSolved, which saves
 * progress and starts the reward according to the level kind.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// One on each puzzle: collects the letters the player drags across and places each answer found
/// in its row. The answers come from the prefab, or from SetupOnlineLevel for online and
/// multiplayer tables.
/// </summary>
public class WordController : MonoBehaviour
{
    public static WordController refrence;

    public List<string> answerWord;
    public List<string> hintSentence;
    public bool isOnlineLevel;
    public bool isMultiLevel;
    /// <summary>
    /// A row per answer, one slot per letter; spaces in an answer have no slot.
    /// </summary>
    public List<Transform> answerPlace;
    public List<int> solvedPlaceIndex;
    public List<string> solvedWord;
    public string tempWord;
    public List<Transform> answerLetters;
    public Text progressTextLable;
    public bool solved;
    public int levelReward = 25;

    private int totalAnswer;

    void Awake()
    {
        refrence = this;
    }

    void Start()
    {
        if (!isOnlineLevel && !isMultiLevel)
        {
            GetTotalAnswer();
        }
    }

    public void GetTotalAnswer()
    {
        totalAnswer = answerWord.Count;
    }

    public void CheckForCorrectAnswer()
    {
        progressTextLable.text = Fa.faConvert(tempWord);
        for (int i = 0; i < answerWord.Count; i++)
        {
            // Answers are compared with all whitespace removed, so the answer "ab cd" matches
            // tempWord "abcd". An answer whose index is already in solvedPlaceIndex is skipped, so
            // spelling the same word again does nothing.
            if (tempWord == Regex.Replace(answerWord[i], @"\s", "") && !solvedPlaceIndex.Contains(i))
            {
                solvedPlaceIndex.Add(i);
                solvedWord.Add(answerWord[i]);
                // Letter j goes into child j of row i, so answerLetters must hold exactly the
                // letters of that answer in slot order. The copies lose ButtonController and
                // ButtonStatus, and the dragged originals stay where they are.
                for (int j = 0; j < answerLetters.Count; j++)
                {
                    GameObject letter = Instantiate(answerLetters[j].gameObject, answerLetters[j].position, Quaternion.identity);
                    Destroy(letter.GetComponent<ButtonController>());
                    Destroy(letter.GetComponent<ButtonStatus>());
                    letter.transform.SetParent(answerPlace[i].GetChild(j));
                    letter.GetComponent<ButtonAnimation>().preparForAnim((RectTransform)answerPlace[i].GetChild(j));
                }
                SoundManager.refrence.PlaySoundEffect(SoundManager.refrence.correctGuess, 1);
                if (solvedWord.Count == totalAnswer)
                {
                    LevelSolved();
                }
                return;
            }
        }
    }

    void LevelSolved()
    {
        solved = true;
        if (isMultiLevel)
        {
            return;
        }
        LevelManager levelManager = GameObject.FindGameObjectWithTag("LevelController").GetComponent<LevelManager>();
        if (isOnlineLevel)
        {
            // The table number is appended to both "SOL" and "TSOL", so solving table 3 after
            // table 1 leaves "13".
            string table = levelManager.currentLevel.ToString();
            PlayerPrefs.SetString("SOL", PlayerPrefs.GetString("SOL", string.Empty) + table);
            PlayerPrefs.SetString("TSOL", PlayerPrefs.GetString("TSOL", string.Empty) + table);
            PlayerPrefs.Save();
            OlineScoreAndGift scoreAndGift = FindObjectOfType<OlineScoreAndGift>();
            scoreAndGift.SaveScore();
            scoreAndGift.SendScore();
            return;
        }
        // The reward goes only to the saved next level ("NL", default 1), which is then advanced.
        // Replaying an earlier level runs the no-reward animation and leaves NL unchanged.
        int nextLevel = PlayerPrefs.GetInt("NL", 1);
        if (levelManager.currentLevel == nextLevel)
        {
            PlayerPrefs.SetInt("NL", nextLevel + 1);
            PlayerPrefs.Save();
            RewardAnimation.refrence.StartCoroutine(RewardAnimation.refrence.StartRewardAnimation(levelReward));
        }
        else
        {
            RewardAnimation.refrence.StartCoroutine(RewardAnimation.refrence.DonotStartRewardAnimation());
        }
    }
}
