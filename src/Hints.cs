/*
 * Reveals answer letters as paid hints: one letter at a time (FindLetter, 120 coins), a whole word
 * (FindWord, 400) or all clue sentences (ShowSentence, 300). GetCorrectAnswer builds four parallel
 * lists from WordController.refrence.answerWord, one entry per answer: text without whitespace,
 * length, next unrevealed position and letters already revealed. Each revealed letter is drawn by
 * cloning the matching object from alphabet into a slot of WordController.refrence.answerPlace,
 * then SaveUsedHint writes the counters and letters to PlayerPrefs under the puzzle's name.
 * LoadUsedHint reads them back for the same puzzle and redraws them, and ResetRefrence clears
 * everything so the next level rebuilds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
public class Hints : MonoBehaviour
{
    /// <summary>
    /// Assigned the same List object as WordController.refrence.answerWord, so the Clear in
    /// ResetRefrence empties that list as well.
    /// </summary>
    private List<string> tmpAnswers;

    public List<string> answers;             //correct answers in a puzzel
    public List<string> usedHints;           //which characters have been used as hint
    public List<GameObject> alphabet;        //GameObjects for each characters
    public List<int> answerLenght;           //each answers lenght
    /// <summary>
    /// Equal to answerLenght for an answer once it is fully revealed or already solved by the
    /// player; FindLetter and FindWord use that to skip it.
    /// </summary>
    public List<int> answerIndex;            //each answer character index for using hint
    /// <summary>
    /// Advanced after every letter hint, so consecutive FindLetter calls reveal letters in
    /// different answers in turn, wrapping back to 0 past the last answer.
    /// </summary>
    public int hintCounter;                  //index for each answer
    private int totalUsedHint;
    /// <summary>
    /// Advanced once per FindWord, with the same wrap to 0 as hintCounter.
    /// </summary>
    public int wordCounter;                  //index for each answer

    private int totalAnswers;
    private bool initialized = false;   //prevent reinitializing in 'GetCorrectAnswer' method
    /// <summary>
    /// Child slot inside the current answerPlace row where ShowLetter or ShowWord parents the next
    /// cloned letter.
    /// </summary>
    public int hintIndex;
    /// <summary>
    /// One-character string that FindRefrenceLetter compares with each HintLetter.letterName.
    /// </summary>
    private string letterToShow;
    public Text notes;
    private int sentenceCounter;
    /// <summary>
    /// Recomputed at the start of each FindLetter and FindWord call; false once every answer has no
    /// letters left.
    /// </summary>
    public bool canUseHint = true;
    /// <summary>
    /// Only the first ShowSentence call charges coins; after that the notes are just reopened.
    /// </summary>
    private bool canUseSentence = true;

    /// <summary>
    /// This method gets called once a level is closed
    /// </summary>
    public void ResetRefrence()
    {
        notes.text = string.Empty;
        // If GetCorrectAnswer never ran, only the notes text is cleared and the lists are left as
        // they are.
        if (initialized)
        {
            tmpAnswers.Clear();             //clear tmp answers befor processing each level
            initialized = false;            //set refrences to uninitialized befor runnig 'GetCorrectAnswer' method
            canUseHint = true;              //set all togeder to tru so player can use all hints again

            answers.Clear();                //clear used hint list befor going to a new level
            usedHints.Clear();              //clear used hint list befor going to a new level
            answerLenght.Clear();           //clear used hint list befor going to a new level
            answerIndex.Clear();            //clear used hint list befor going to a new level

            hintCounter = 0;
            totalUsedHint = 0;
            wordCounter = 0;
            totalAnswers = 0;
            hintIndex = 0;
            letterToShow = null;
            sentenceCounter = 0;
            notes.text = string.Empty;
            canUseSentence = true;
        }
    }

    /// <summary>
    /// Get corrent answer for each level
    /// </summary>
    public void GetCorrectAnswer()
    {
        // Guard so that the repeated calls from FindLetter, FindWord and WaitAndLoadUsedHint don't
        // append the answers twice.
        if (!initialized)
        {
            tmpAnswers = WordController.refrence.answerWord;

            for (int i = 0; i < tmpAnswers.Count; i++)
            {
                // Example: "NEW YORK" is stored as "NEWYORK", with length 7, position 0 and a null
                // used-hint entry.
                answers.Add(Regex.Replace(tmpAnswers[i], @"\s", "")); //remove whitespace    
                answerLenght.Add(answers[i].Length);
                answerIndex.Add(0);
                // Starts as null; the later string concatenation treats null as empty, so the
                // first hint gives just that letter.
                usedHints.Add(null);
            }
            totalAnswers = tmpAnswers.Count;
            initialized = true;
        }
    }

    /// <summary>
    /// Find a character in alphabet
    /// * show it to the user
    /// </summary>
    /// <returns>refrence character</returns>
    private GameObject FindRefrenceLetter()
    {
        // Linear search that returns the first match, or null when no alphabet object has that
        // letter; callers then skip drawing it.
        for (int i = 0; i < alphabet.Count; i++)
        {
            if (alphabet[i].GetComponent<HintLetter>().letterName.Equals(letterToShow))
            {
                return alphabet[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Save used hints in player preference
    /// </summary>
    private void SaveUsedHint()
    {
        // Example: usedHints {"AB", null} gives "0____AB----1____----", index and letters joined
        // by "____" and each entry ended by "----".
        string letters = null;
        for (int i = 0; i < usedHints.Count; i++)
        {
            letters = letters + i + "____" + usedHints[i] + "----";
        }

        PlayerPrefs.SetString("Letter", letters); //letters which contain already shown hint
        // The puzzle name is stored so WaitAndLoadUsedHint only restores hints saved for the same
        // puzzle.
        PlayerPrefs.SetString("PN", PuzzelContainer.refrence.puzzelInstance.name);
        PlayerPrefs.SetInt("HC", hintCounter);
        PlayerPrefs.SetInt("WC", wordCounter);
        PlayerPrefs.SetInt("SC", sentenceCounter);
        PlayerPrefs.SetInt("TUH", totalUsedHint);
        PlayerPrefs.SetInt("HI", hintIndex);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// if player has alraedy used hints, recall used hints
    /// </summary>
    /// <returns></returns>
    private IEnumerator WaitAndLoadUsedHint()
    {
        // Online levels wait one second before GetCorrectAnswer reads WordController's answers.
        if (WordController.refrence.isOnlineLevel)
        {
            yield return new WaitForSeconds(1);
        }
        GetCorrectAnswer();
        string puzzelName = PlayerPrefs.GetString("PN", "NotSet");
        if (puzzelName.Equals(PuzzelContainer.refrence.puzzelInstance.name))
        {
            string letters = PlayerPrefs.GetString("Letter", string.Empty);
            // Because every entry ends in "----", the split leaves an empty last element, which
            // the loop skips with Length - 1.
            string[] savedHints = Regex.Split(letters, "----");
            for (int i = 0; i < (savedHints.Length - 1); i++)
            {
                string answerHint = Regex.Replace(savedHints[i], @"____", string.Empty);        //remove the joine 
                // Removes every occurrence of the index text, e.g. "0____AB" becomes "0AB" and
                // then "AB".
                usedHints[i] = Regex.Replace(answerHint, i.ToString(), string.Empty); //remove character index
                // Hints always fill an answer from its start, so the count of saved letters is
                // where the next letter hint continues.
                answerIndex[i] = usedHints[i].Length;   //mark where the hint left
            }
            // Each read falls back to the current value when the key is missing.
            hintCounter = PlayerPrefs.GetInt("HC", hintCounter);
            wordCounter = PlayerPrefs.GetInt("WC", wordCounter);
            sentenceCounter = PlayerPrefs.GetInt("SC", sentenceCounter);
            totalUsedHint = PlayerPrefs.GetInt("TUH", totalUsedHint);
            hintIndex = PlayerPrefs.GetInt("HI", hintIndex);
            ShowUsedHints();
        }
    }

    /// <summary>
    /// wait untill "WordContainer" gets initialized
    /// </summary>
    public void LoadUsedHint()
    {
        StartCoroutine("WaitAndLoadUsedHint");
    }

    /// <summary>
    /// Show already used hint when playing level
    /// </summary>
    /// <returns></returns>
    private IEnumerator WaitAndShowUsedHint()
    {
        if (WordController.refrence.isOnlineLevel)
        {
            yield return new WaitForSeconds(1);
        }
        // Does nothing until GetCorrectAnswer has run; no coins are charged and nothing is saved
        // here.
        if (initialized)
        {
            int totalUsed = usedHints.Count;
            if (totalUsed > 0)
            {
                for (int k = 0; k < totalUsed; k++)
                {
                    if (!string.IsNullOrEmpty(usedHints[k]))
                    {
                        // Letter j of answer k goes into child j of answerPlace[k], matching the
                        // start-to-end order in which hints reveal letters.
                        for (int j = 0; j < usedHints[k].Length; j++)
                        {
                            letterToShow = usedHints[k].Substring(j, 1);
                            GameObject letter = FindRefrenceLetter();
                            if (letter != null)
                            {
                                GameObject letterInstance = Instantiate(letter);
                                letterInstance.transform.SetParent(WordController.refrence.answerPlace[k].GetChild(j));
                                // The clone is reset to unit scale, centred in its slot and sized
                                // to the slot's sizeDelta.
                                letterInstance.transform.localScale = Vector3.one;
                                letterInstance.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                                letterInstance.GetComponent<RectTransform>().sizeDelta = WordController.refrence.answerPlace[k].GetChild(j).GetComponent<RectTransform>().sizeDelta;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// wait untill "WordContainer" gets initialized
    /// </summary>
    public void ShowUsedHints()
    {
        StartCoroutine("WaitAndShowUsedHint");
    }

    /// <summary>
    /// Show a Character
    /// </summary>
    private void ShowLetter()
    {
        // Relies on FindLetter having set letterToShow, hintCounter and hintIndex just before this
        // call.
        GameObject letter = FindRefrenceLetter();
        if (letter != null)
        {
            GameObject letterInstance = Instantiate(letter);
            letterInstance.transform.SetParent(WordController.refrence.answerPlace[hintCounter].GetChild(hintIndex));
            letterInstance.transform.localScale = Vector3.one;
            letterInstance.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            letterInstance.GetComponent<RectTransform>().sizeDelta = WordController.refrence.answerPlace[hintCounter].GetChild(hintIndex).GetComponent<RectTransform>().sizeDelta;
        }
        // The charge and the save happen even when no matching alphabet object was found; the
        // letter is already recorded in usedHints.
        GameAttribute.refrence.DecreaseCoins("120");
        RewardAnimation.refrence.totalCoin.ShowCoins();
        // Runs before FindLetter increments hintCounter, so the stored HC is the answer that was
        // just hinted.
        SaveUsedHint();
    }

    /// <summary>
    /// Show a character for eache answer
    /// </summary>
    public void FindLetter()
    {
        // The coin value comes from EncDec.refrence.DecryptRJ256 on fakeCoins, parsed as an int;
        // below 120 the shop window opens instead.
        if (int.Parse(EncDec.refrence.DecryptRJ256(GameAttribute.refrence.fakeCoins)) >= 120)
        {
            GetCorrectAnswer();
            // True as soon as any answer still has letters; with zero answers the loop doesn't run
            // and canUseHint keeps its old value.
            for (int i = 0; i < totalAnswers; i++)
            {
                if (answerIndex[i] < answerLenght[i])
                {
                    canUseHint = true;
                    break;
                }
                else
                {
                    canUseHint = false;
                }
            }
            if (canUseHint)
            {
                // Past the last answer, hintCounter wraps to 0 and the call repeats.
                if (hintCounter < totalAnswers)
                {
                    if (answerIndex[hintCounter] < answerLenght[hintCounter])
                    {
                        // An answer the player already solved is marked full and skipped; each
                        // repeat either advances, wraps or marks an answer full, and once all are
                        // full the loop above stops further calls.
                        if (WordController.refrence.solvedPlaceIndex.Contains(hintCounter))
                        {
                            answerIndex[hintCounter] = answerLenght[hintCounter];
                            hintCounter++;
                            FindLetter();
                            return;
                        }

                        // Example: answers[0] "CAT" at position 1 sets hintIndex 1 and letter "A",
                        // usedHints goes from "C" to "CA" and the position becomes 2.
                        hintIndex = answerIndex[hintCounter];
                        letterToShow = answers[hintCounter].Substring(answerIndex[hintCounter], 1);
                        usedHints[hintCounter] = usedHints[hintCounter] + letterToShow;
                        answerIndex[hintCounter]++;
                        
                        var lenght = usedHints[hintCounter].Length;
                        // Hints are switched off when this letter completes the answer and
                        // solvedWord already holds all but one answer.
                        if (lenght.Equals(answerLenght[hintCounter]))
                        {
                            if (WordController.refrence.solvedWord.Count.Equals(answers.Count - 1))
                            {
                                canUseHint = false;
                            }
                        }
                        ShowLetter();
                    }
                    else
                    {
                        hintCounter++;
                        FindLetter();
                        return;
                    }
                    // Moving to the next answer is what spreads successive letter hints across
                    // answers.
                    hintCounter++;
                }
                else
                {
                    hintCounter = 0; 
                    FindLetter();
                }
            }
        }
        else
        {
            GameObject.Find("ShopController").GetComponent<Shop>().ShowShopWindow();
        }
    }

    /// <summary>
    /// Show a complete word
    /// </summary>
    public void FindWord()
    {
        // Same coin check as FindLetter, with a threshold of 400, matching the deduction below.
        if (int.Parse(EncDec.refrence.DecryptRJ256(GameAttribute.refrence.fakeCoins)) >= 400)
        {
            GetCorrectAnswer();
            for (int i = 0; i < totalAnswers; i++)
            {
                if(answerIndex[i] < answerLenght[i])
                {
                    canUseHint = true;
                    break;
                }
                else
                {
                    canUseHint = false;
                }
            }
            if(canUseHint)
            {
                if (wordCounter < totalAnswers)
                {
                    // No letters revealed yet: every letter is drawn from slot 0, e.g. "CAT" fills
                    // slots 0, 1 and 2, and coins are deducted once for the whole word.
                    if (string.IsNullOrEmpty(usedHints[wordCounter]))
                    {
                        if (WordController.refrence.solvedPlaceIndex.Contains(wordCounter))
                        {
                            answerIndex[wordCounter] = answerLenght[wordCounter];
                            wordCounter++;
                            FindWord();
                            return;
                        }
                        hintIndex = 0;
                        for (int i = 0; i < answerLenght[wordCounter]; i++)
                        {
                            letterToShow = answers[wordCounter].Substring(i, 1);
                            usedHints[wordCounter] = usedHints[wordCounter] + letterToShow;
                            ShowWord();
                            hintIndex++;
                            answerIndex[wordCounter]++;
                        }
                        wordCounter++;
                        totalUsedHint++;
                        GameAttribute.refrence.DecreaseCoins("400");
                        RewardAnimation.refrence.totalCoin.ShowCoins();
                    }
                    else
                    {
                        if (WordController.refrence.solvedPlaceIndex.Contains(wordCounter))
                        {
                            answerIndex[wordCounter] = answerLenght[wordCounter];
                            wordCounter++;
                            FindWord();
                            return;
                        }
                        if (answerIndex[wordCounter] < answerLenght[wordCounter])
                        {
                            // Only the remaining letters are drawn; hintIndex starts one below
                            // answerIndex because it is incremented before ShowWord. Example:
                            // "CAT" with "C" used gives 2 letters, "A" in slot 1 and "T" in slot
                            // 2.
                            int lenght = (answerLenght[wordCounter] - usedHints[wordCounter].Length);
                            hintIndex = (answerIndex[wordCounter] - 1);
                            for (int i = 0; i < lenght; i++)
                            {
                                letterToShow = answers[wordCounter].Substring(answerIndex[wordCounter], 1);
                                usedHints[wordCounter] = usedHints[wordCounter] + letterToShow;
                                hintIndex++;
                                ShowWord();
                                answerIndex[wordCounter]++;
                            }
                            wordCounter++;
                            totalUsedHint++;
                            GameAttribute.refrence.DecreaseCoins("400");
                            RewardAnimation.refrence.totalCoin.ShowCoins();
                        }
                        else
                        {
                            // The answer is already full, so move on and try the next one.
                            wordCounter++;
                            FindWord();
                            return;
                        }
                    }
                }
                else
                {
                    // Wraps to the first answer and retries, like FindLetter.
                    wordCounter = 0;
                    FindWord();
                }
            }
        }
        else
        {
            GameObject.Find("ShopController").GetComponent<Shop>().ShowShopWindow();
        }
    }

    /// <summary>
    /// show word when using hint
    /// </summary>
    private void ShowWord()
    {
        // Uses wordCounter rather than hintCounter as the row; no coins are charged here, and the
        // save runs once for each letter.
        GameObject letter = FindRefrenceLetter();
        if (letter != null)
        {
            GameObject letterInstance = Instantiate(letter);
            letterInstance.transform.SetParent(WordController.refrence.answerPlace[wordCounter].GetChild(hintIndex));
            letterInstance.transform.localScale = Vector3.one;
            letterInstance.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            letterInstance.GetComponent<RectTransform>().sizeDelta = WordController.refrence.answerPlace[wordCounter].GetChild(hintIndex).GetComponent<RectTransform>().sizeDelta;
        }
        SaveUsedHint();
    }

    /// <summary>
    /// Show notes in fari when using hint
    /// </summary>
    public void ShowSentence()
    {
        // The first successful call deducts 300 coins and fills the notes; every later call only
        // shows the notes panel again.
        if (canUseSentence)
        {
            if (int.Parse(EncDec.refrence.DecryptRJ256(GameAttribute.refrence.fakeCoins)) >= 300)
            {
                GameAttribute.refrence.DecreaseCoins("300");
                RewardAnimation.refrence.totalCoin.ShowCoins();

                GUI_Manager.refrence.ShowNotesHint();
                // Each sentence is passed through Fa.faConvert and added after a newline, so the
                // text begins with an empty line.
                for (int i = 0; i < WordController.refrence.hintSentence.Count; i++)
                {
                    // Every clue sentence is appended in order.
                    notes.text = notes.text + "\n" + Fa.faConvert(WordController.refrence.hintSentence[i]);
                    // Ends up counting the sentences added on top of any value restored from
                    // PlayerPrefs.
                    sentenceCounter++;
                }
                canUseSentence = false;
            }
            else
            {
                GameObject.Find("ShopController").GetComponent<Shop>().ShowShopWindow();
            }
        }
        else
        {
            GUI_Manager.refrence.ShowNotesHint();
        }
    }
}
