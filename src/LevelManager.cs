using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Drives a zone scene of levels. It unlocks levels in order, scrolls to the next level, and offers
/// reward packs.
/// </summary>
public class LevelManager : MonoBehaviour
{
    /** 
     * editable field,
     * last level in a zone, 
     * counted from first one to last one
     **/
    public int lastLevelInZone;
    /** 
     * editable field,
     * comunt all levels inside a level then
     * assign the number to this field  
     **/
    public int totalLevelInZone;           //editable field, total level in a zone 
    public int currentLevel;
    public GameObject previousZoneButton;  //editable field, previous able button if exists
    public GameObject nextZoneButton;      //editable field, next able button if exists
    public GameObject lastLevelSign;       //editable field, a sign shows up above the last level
    public int[] rewardPackAtLevel;        //editable field,check if reward pack should be appear at a given level
    public int[] rewardPackCoin;           //editable field,how much coin the pack contain
    public float[] rewardPackBrainBefor;   //editable field,before showing ad
    public float[] rewardPackBrainAfter;   //editable field,after showing ad
    public float[] cameraLevelPos;


    private UnityEngine.UI.ScrollRect levelScroll;
    
    private int cLevel;                     //current level
    private Transform lastLevelSignPos;
    private Transform lastLevel;
    private int nextLevel;

    public bool eligibleForRewardPack;

    public bool isOnlinelevel;             //to set LeveManager on online or ofline level playing

    public GameObject registerForm;

    private void Start()
    {
        // The counter starts at the zone's last level. MoveToNextLevel uses this value to decide
        // whether to scroll.
        currentLevel = lastLevelInZone; //set this to level counter if player has closed level counter window
        if (GameObject.Find("Scroll_View"))
        {
            levelScroll = GameObject.Find("Scroll_View").GetComponent<UnityEngine.UI.ScrollRect>();
            levelScroll.horizontalNormalizedPosition = 0;      //reset level scroll to first level while loading a new level scene
            CheckForUnlockedLevels();
        }

        //move to next level according to preset camera positions
        if (cameraLevelPos.Length > 0)
        {
            // cLevel is set by CheckForUnlockedLevels, which runs only if "Scroll_View" exists.
            // Without it, levelScroll is null here.
            levelScroll.horizontalNormalizedPosition = cameraLevelPos[cLevel];
        }
    }

    /// <summary>
    /// Load level main menu
    /// </summary>
    public void LoadMainMenu()
    {
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Load Online level menu
    /// </summary>
    public void LoadOnlineLevel()
    {
        int nextLevel = PlayerPrefs.GetInt("NL", 1);
        // The online mode opens only after level 100 has been passed.
        if (nextLevel > 100)
        {
            StartCoroutine("LoadOnline");
        }
    }

    /// <summary>
    /// Load multi player level menu
    /// </summary>
    public void LoadMultiplayerLevel()
    {

        SceneManager.LoadScene("MultiPlayer_Scene");
    }

    private IEnumerator LoadOnline()
    {
        ServicesManager.refrence.CheckForInternetConnection();
        while(!ServicesManager.refrence.responseIsDone)
        {
            yield return null;
        }
        if (ServicesManager.refrence.connectedToInternet)
        {
            ServicesManager.refrence.StartCoroutine("RegisterPlayer");
            while (!ServicesManager.refrence.responseIsDone)
            {
                yield return null;
            }
            // Quotes are removed because the stored name can come back JSON-quoted, as in "\"-\"".
            string userName = PlayerPrefs.GetString("UserName", "NotSet").Replace("\"", string.Empty);
            // "NotSet" or "-" means there is no registered name, so the registration form is shown
            // instead.
            if (userName != "NotSet" && userName != "-" && userName != "\"-\"")
            {
                while (!ServicesManager.refrence.responseIsDone)
                {
                    yield return null;
                }
                SceneManager.LoadScene("Online_Scene");
            }
            else
            {
                registerForm.SetActive(true);
                registerForm.GetComponent<Regisrtration>().ShowUserRegPanel();
            }
        }
        else
        {
            ServicesManager.refrence.errorScreen.SetActive(true);
        }
        yield return null;
    }

    /// <summary>
    /// Load next zone
    /// </summary>
    public void LoadNextZone()
    {
        int sceneNumber = SceneManager.GetActiveScene().buildIndex + 1;     //increase scene number to load next zone
        // The zone is saved so that LoadLastZone can reopen it later. Zones are consecutive build
        // indices.
        PlayerPrefs.SetInt("LastZone", sceneNumber);
        PlayerPrefs.Save();
        SceneManager.LoadScene(sceneNumber);
    }

    /// <summary>
    /// Load previous zone
    /// </summary>
    public void LoadPreviousZone()
    {
        int sceneNumber = SceneManager.GetActiveScene().buildIndex - 1;     //decrease scene number to load previous zone
        PlayerPrefs.SetInt("LastZone", sceneNumber);
        PlayerPrefs.Save();
        SceneManager.LoadScene(sceneNumber);
    }

    /// <summary>
    /// Load last visited zone
    /// </summary>
    public void LoadLastZone()
    {
        int sceneNumber = PlayerPrefs.GetInt("LastZone", 1);
        SceneManager.LoadScene(sceneNumber);
    }

    /// <summary>
    /// Check for next availble level, 
    /// * unlock next availble level
    /// * lock next unavailble level
    /// </summary>
    public void CheckForUnlockedLevels()
    {
        if (!isOnlinelevel)
        {
            nextLevel = PlayerPrefs.GetInt("NL", 1);    // if there's no data about player and next level, next level set to 1
            GameObject levelConteiner = GameObject.FindGameObjectWithTag("LevelContainer");
            // Levels are walked in child order. Each level numbered up to NL unlocks, and the
            // first locked level stops the walk.
            for (int i = 0; i < lastLevelInZone; i++)
            {
                GameObject level = levelConteiner.transform.GetChild(i).gameObject;
                if (level.GetComponent<PuzzelAsigner>().puzzelNumber <= nextLevel)
                {
                    level.GetComponent<UnityEngine.UI.Button>().enabled = true;
                    level.GetComponent<UnityEngine.UI.Image>().fillAmount = 0;
                    level.GetComponent<SpriteRenderer>().enabled = false;

                    lastLevelSignPos = levelConteiner.transform.GetChild(i).GetChild(0);
                    lastLevel = levelConteiner.transform.GetChild(i);
                    lastLevelSign.transform.position = lastLevelSignPos.position;
                    // The sign sits 10 units above the level's first child.
                    lastLevelSign.transform.position = new Vector3(lastLevelSign.transform.position.x, lastLevelSign.transform.position.y + 10, lastLevelSign.transform.position.z);
                    // This becomes the index of the highest unlocked level, which is where the
                    // sign, scroll and effects point.
                    cLevel = i;
                    if(ParticleManager.refrence.currentLevel_P != null)
                    {
                        ParticleManager.refrence.DestroyEffect(ParticleManager.refrence.currentLevel_P, 0);
                    }
                }
                else
                {
                    level.GetComponent<UnityEngine.UI.Button>().enabled = false;
                    break;
                }
            }

            lastLevelSign.SetActive(true);      //unhide a sign at last level by default, then cheack to see if it was not last level and that it should be hiden

            // When NL reaches the zone's level count, the zone is done: the sign hides and the
            // next zone unlocks.
            if (nextLevel >= totalLevelInZone)
            {
                lastLevelSign.SetActive(false);             //ensure that sign is not showen in last zone after finishing all levels

                if (nextZoneButton)
                {
                    //unlock next zone button if exists
                    nextZoneButton.GetComponent<UnityEngine.UI.Button>().enabled = true;
                    nextZoneButton.GetComponent<UnityEngine.UI.Image>().fillAmount = 0;
                    nextZoneButton.GetComponent<SpriteRenderer>().enabled = false;

                    //enable button full calor, all levels are solved in zone - applicabel when this zone should be played once more
                    for (int i = 0; i < lastLevelInZone; i++)
                    {
                        GameObject level = levelConteiner.transform.GetChild(i).gameObject;
                        level.GetComponent<UnityEngine.UI.Button>().enabled = true;
                        level.GetComponent<UnityEngine.UI.Image>().fillAmount = 0;
                    }
                }
            }
            else
            {
                //move the scroller to the first unsolved level  
                StartCoroutine("MoveToNextLevel");
            }
        }
        else            //check solved online levels
        {
            GameObject levelConteiner = GameObject.FindGameObjectWithTag("LevelContainer");
            // Online scenes always have exactly 6 levels, and all of them start unlocked.
            for (int i = 0; i < 6; i++)
            {
                GameObject level = levelConteiner.transform.GetChild(i).gameObject;
                level.GetComponent<UnityEngine.UI.Button>().enabled = true;
                level.GetComponent<SpriteRenderer>().enabled = false;
            }

            string solMenu = PlayerPrefs.GetString("SOL", string.Empty);
            char[] solvedMenu = solMenu.ToCharArray();
            int[] solvedLevel = new int[solvedMenu.Length];
            for (int i = 0; i < solvedMenu.Length; i++)
            {
                // Each character of SOL is one solved level digit, so only ids 0 to 9 fit.
                solvedLevel[i] = int.Parse(solvedMenu[i].ToString());
            }


            for (int i = 0; i < solvedLevel.Length; i++)
            {
                // Level id n maps to child n-2, so stored ids are expected to start at 2.
                int index = solvedLevel[i] - 2;
                GameObject level = levelConteiner.transform.GetChild(index).gameObject;
                level.GetComponent<UnityEngine.UI.Button>().enabled = false;
                level.GetComponent<SpriteRenderer>().enabled = true;
            }
        }
    }

    /// <summary>
    /// Show reward pack animation if eligible
    /// </summary>
    public void CheckForRewardPack()
    {
        if (eligibleForRewardPack)
        {
            PackReward packReward = GetComponent<PackReward>();
            for (int i = 0; i < rewardPackAtLevel.Length; i++)
            {
                // A pack is offered when the next level equals one of the configured levels. The
                // four reward arrays share the same index.
                if (rewardPackAtLevel[i] == nextLevel)
                {
                    packReward.CreateRewardPackAnimation(rewardPackCoin[i], rewardPackBrainBefor[i], rewardPackBrainAfter[i]);
                }
            }
        }
    }

    /// <summary>
    /// Doing move animation to next position
    /// </summary>
    /// <param name="currentPos">current position</param>
    /// <param name="nextPos">next posoition need to reach</param>
    /// <param name="velocity">camera speed</param>
    private IEnumerator MoveToNextPos(Transform currentPos, Vector3 nextPos, Vector3 velocity, float smoothTime)
    {
        float timer = 0;
        // This eases toward the target for about 4 seconds, whether or not the target is reached
        // earlier.
        while (timer < 4)
        {
            timer += Time.deltaTime;
            currentPos.position = Vector3.SmoothDamp(currentPos.position, nextPos, ref velocity, smoothTime);
            yield return new WaitForSeconds(0);
        }
    }

    /// <summary>
    /// Move scroll to next level automatically
    /// </summary>
    private IEnumerator MoveToNextLevel()
    {
        float currentLevelPos = levelScroll.horizontalNormalizedPosition;   //set to current horizontal view /from 0 to 1/
        // cameraLevelPos needs one entry for each level index up to cLevel.
        float nextLevelPos = cameraLevelPos[cLevel]; //set level horizontal view direction
        float moveSteps = 0.001f;

        // For example, with total 20, current 10 and last 10: 20-10=10, then 10-10=0, then +1
        // gives 1.
        int currentLevelNumber = totalLevelInZone - currentLevel;
        currentLevelNumber = lastLevelInZone - currentLevelNumber;
        currentLevelNumber++;
        if (currentLevelNumber >= cLevel)
        {
            // The scroll overshoots forward past the target, then steps back until it is just
            // below it. This works in steps of 0.001 per frame.
            while (currentLevelPos <= nextLevelPos)
            {
                levelScroll.horizontalNormalizedPosition += (moveSteps);
                currentLevelPos = levelScroll.horizontalNormalizedPosition;
                yield return new WaitForSeconds(0.0f);
            }
            while (currentLevelPos >= nextLevelPos)
            {
                levelScroll.horizontalNormalizedPosition -= (moveSteps);
                currentLevelPos = levelScroll.horizontalNormalizedPosition;
                yield return new WaitForSeconds(0.0f);
            }
        }
        // The level effects and the reward check run after scrolling, even when no scrolling took
        // place.
        StartCoroutine(ParticleManager.refrence.PlayOpenLevelEffect(lastLevel,0));
        StartCoroutine(ParticleManager.refrence.PlayCurrentLevelEffect(lastLevel, 0));
        CheckForRewardPack();
    }
}
