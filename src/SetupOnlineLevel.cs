/*
 * Fills a puzzle's answer words, hints and cell letters, then spawns letter prefabs into its
 * places. An online level waits for ServicesManager, decrypts the grid stored in PlayerPrefs and
 * keeps the entry whose Grid value equals tableSize. A multiplayer level copies the same lists
 * from matchData through PrepareMulti. Both paths end in SetupLevel, which passes the lists to
 * WordController.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SetupOnlineLevel : MonoBehaviour {
    public int tableSize;

    public List<string> answerWord;
    public List<string> hintSentences;
    public List<int> contentLetter;

    public GameObject[] lettersPrefab;
    public GameObject[] letterPlaces;
    public List<Content> contentPlaces;

    //for oneline multiplayer
    public MultiplyerMatchData.RootObject matchData;

    /// <summary>
    /// Runs on the instantiated puzzle before the spawner can set isMultiLevel; Start undoes the
    /// online flag for a multiplayer level.
    /// </summary>
    void Awake()
    {
        //if level is not multi
        if (!WordController.refrence.isMultiLevel)
            WordController.refrence.isOnlineLevel = true;
    }

    // Use this for initialization
    void Start () {

        //if level is not multi
        if (!WordController.refrence.isMultiLevel)
            StartCoroutine(GetGrid(tableSize));
        else
        {
            // Start runs after the spawner has set isMultiLevel, so the online flag set in Awake
            // is cleared here.
            WordController.refrence.isOnlineLevel = false;
        }
	}

    public IEnumerator GetGrid(int tableSize)
    {
        // Polls the shared flag, so this waits for whatever request is pending, such as GetGrid's
        // grid download.
        while (!ServicesManager.refrence.responseIsDone)
        {
            yield return null;
        }
    
        string onlineTables = PlayerPrefs.GetString("OnlL", "No Data Yet");

        // If no grid was ever stored, nothing is set up and no letters are spawned.
        if (onlineTables != "No Data Yet")
        {
            //decrypt it
            onlineTables = EncDec.refrence.DecryptRJ256(onlineTables);
            onlineTables = onlineTables.Replace("'", "\"");

            JSONObject data = new JSONObject(onlineTables);


            data.GetField("Data",(JSONObject tables) => 
            {
                foreach (JSONObject tableData in tables.list)
                {
                    tableData.GetField("Data", (JSONObject grid) => 
                    {
                        // Several stored grids can share a size; the last one is kept, as
                        // OnlineLevelManager picks its template.
                        if (tableSize == int.Parse(grid.GetField("Grid").ToString().Replace("\"",string.Empty)))
                        {
                            contentLetter.Clear();
                            answerWord.Clear();
                            hintSentences.Clear();
                            foreach (JSONObject cell in grid.GetField("Cells").list)
                            {
                                // Cell values are parsed as integers after their JSON quotes are
                                // trimmed; a non-numeric cell throws a FormatException.
                                contentLetter.Add(int.Parse(cell.GetField("cell").ToString().Trim('"')));
                            }

                            //get answers
                            foreach (JSONObject word in grid.GetField("Words").list)
                            {
                                answerWord.Add(word.GetField("word").ToString().Trim('"'));
                            }

                            //get hints
                            foreach (JSONObject hint in grid.GetField("Hints").list)
                            {
                                hintSentences.Add(hint.GetField("hint").ToString().Trim('"'));
                            }
                        }
                    }
                    );
                }
            }
            );


            yield return new WaitForSeconds(0.5f);
            
            SetupLevel();
        }
    }

    public void PrepareMulti()
    {
        //load some data
        for (int i = 0; i < matchData.Table.TableData.JSONContent.Data.Words.Count; i++)
        {
            // The lists are appended to as they are; they are not cleared first.
            answerWord.Add(matchData.Table.TableData.JSONContent.Data.Words[i].word);
        }

        for (int i = 0; i < matchData.Table.TableData.JSONContent.Data.Hints.Count; i++)
        {
            hintSentences.Add(matchData.Table.TableData.JSONContent.Data.Hints[i].hint);
        }

        for (int i = 0; i < matchData.Table.TableData.JSONContent.Data.Cells.Count; i++)
        {
            contentLetter.Add(matchData.Table.TableData.JSONContent.Data.Cells[i].cell);
        }

        SetupLevel();
    }

    public void SetupLevel()
    {
        GameObject  letter=null;
        for (int i = 0; i < answerWord.Count; i++)
        {
            // Words and hints are appended to WordController's lists, which this method does not
            // clear.
            WordController.refrence.answerWord.Add(answerWord[i]);
        }

        for (int i = 0; i < hintSentences.Count; i++)
        {
            WordController.refrence.hintSentence.Add(hintSentences[i]);
        }

        // letterPlaces sets the loop length, so contentLetter needs at least as many entries. For
        // example, contentLetter[2] = 5 spawns lettersPrefab[5] under letterPlaces[2].
        for (int i = 0; i < letterPlaces.Length; i++)
        {
            letter = Instantiate(lettersPrefab[contentLetter[i]],letterPlaces[i].transform.position,Quaternion.identity);
            letter.transform.SetParent(letterPlaces[i].transform);
            letter.transform.localScale = Vector3.one;           
        }

        // Called only after all answers are in WordController's lists.
        WordController.refrence.GetTotalAnswer();
    }

    [System.Serializable]
    public class Content
    {
        public List<int> contentPlace;
    }
}
