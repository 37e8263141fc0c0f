/*
 * Talks to the game's web services through Unity's WWW class, and every request shares one result
 * slot: responseText, responseImage, responseError and the responseIsDone flag. Each service
 * coroutine records its service and arguments in OnlineErrorHandler, starts DoGet or DoPost, then
 * polls responseIsDone once per frame before it reads responseText. Posts send "=" followed by an
 * EncDec-encrypted JSON object as a UTF-8 body. Replies other than the bare codes -1, 0, 1 and 2
 * are decrypted, and their single quotes become double quotes. A request started while another is
 * pending overwrites the same fields. GetGrid ties the day reply to the grid kept in PlayerPrefs
 * and clears the per-day progress keys when the day changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ServicesManager : MonoBehaviour
{
    /// <summary>
    /// Endpoints are assigned in the Inspector; privateNotificationURL serves both GetPrivateNote
    /// and RemovePrivateNote, and only the Recieved field tells those posts apart.
    /// </summary>
    public string gridURL;
    public string getDayURL;
    public string RegisterURL;
    public string recoverAccountURL;
    public string createBackUpURL;
    public string secretCodeURL;
    public string notificationURL;
    public string privateNotificationURL;
    public string getProfileURL;
    public string setProfileURL;
    public string setScoreURL;
    public string getScoreURL;
    public string getLeaderBoardURL;
    public string pictureNotificationURL;
    public string pictureLocationURL;
    /// <summary>
    /// CreateBackUp and CheckForInternet fetch this address only to see whether a reply arrives;
    /// nothing but the error is read from it.
    /// </summary>
    public string connectionProbeURL = "http://google.com/";

    //static instance
    public static ServicesManager refrence;

    /// <summary>
    /// Emptied when a request starts and filled with the reply after its double quotes are removed;
    /// for posts, replies other than the bare codes are also decrypted. Callers read it once
    /// responseIsDone is true.
    /// </summary>
    public string responseText;
    public string responseError;
    public Texture2D responseImage;

    public GameObject loadingScreen;
    public GameObject errorScreen;
    /// <summary>
    /// Set false when a request starts and true when it ends. DoGet, GetNote and CheckForInternet
    /// also set it true on error, while DoPost, GetPrivateNote and RemovePrivateNote leave it false
    /// on error, so a polling loop stays in its loop until some later request sets it.
    /// </summary>
    public bool responseIsDone;
    /// <summary>
    /// Holds the outcome of the most recent probe of connectionProbeURL, written by CreateBackUp or
    /// CheckForInternet.
    /// </summary>
    public bool connectedToInternet;

    public InputField dateField;
    /// <summary>
    /// Element 0 is compared with the server's day in GetGrid and is the day that SendScoreToServer
    /// sends.
    /// </summary>
    string[] dayAndRandInClient;
    /// <summary>
    /// Suffix for gridURL, set only by GetGridByDate; if GetGrid runs without it, the field is null
    /// and gridURL is requested as it is.
    /// </summary>
    string gridDate;
    // Use this for initialization
    void Awake()
    {
        // Assigned in Awake so that other scripts can reach this instance from their Start methods
        // onward.
        refrence = this;
        // Cleared here so that SetupOnlineLevel.GetGrid keeps waiting until the first request here
        // completes.
        responseIsDone = false;
    }

    /// <summary>
    /// The stored value is split on commas; element 0 is compared against the server's day in
    /// GetGrid, so it must be read before GetGrid runs. GetGrid then keeps the server's day here.
    /// </summary>
    void Start()
    {
        //get data from client (data and number of puzzele that is send today
        dayAndRandInClient = PlayerPrefs.GetString("DOY", "Not Set").Split(',');
    }

    //for grid service its not nessesory to pass parameters
    public IEnumerator DoGet(string serviceURL)
    {
        errorScreen.SetActive(false);
        responseText = string.Empty;
        responseIsDone = false;
        loadingScreen.SetActive(true);

        // A plain GET with no body; unlike DoPost, the reply text is not decrypted, only stripped
        // of double quotes.
        WWW www = new WWW(serviceURL);
        yield return www;

        // On error responseText stays empty, yet responseIsDone still becomes true below, so
        // callers see completion with no text; GetGrid checks for that empty text.
        if (!string.IsNullOrEmpty(www.error))
        {
            loadingScreen.SetActive(false);
            
            errorScreen.SetActive(true);
        }
        else
        {
            responseText = www.text;
            responseText = responseText.Replace("\"", string.Empty);
        }

        responseIsDone = true;
        loadingScreen.SetActive(false);
    }

    /// <summary>
    /// The shared POST path. The caller passes the finished body; needText decides whether
    /// responseText is filled and needImage whether the reply is also taken as a texture.
    /// </summary>
    IEnumerator DoPost(string serviceURL, string parametersToPost,bool needText,bool needImage)
    {
        errorScreen.SetActive(false);

        //get text response
        responseIsDone = false;
        
        //on
        loadingScreen.SetActive(true);

        //data recieved
        responseError = string.Empty;
        responseText = string.Empty;

        WWWForm form = new WWWForm();

        // Only the default headers of an empty form are used; the form itself is never sent, only
        // the raw bytes built below.
        Dictionary<string, string> headers = form.headers;
        
        // Encode as UTF-8 to help with international language encoding such as Abkhaz and Kurdish
        byte[] rawData = System.Text.Encoding.UTF8.GetBytes(parametersToPost);

        //allocate data with post
        WWW www = new WWW(serviceURL, rawData, headers);
        yield return www;


        // On error the reply body goes to responseError and responseIsDone stays false, so callers
        // waiting on the flag do not move on.
        if (!string.IsNullOrEmpty(www.error))
        {
            //off
            loadingScreen.SetActive(false);

            //on
            errorScreen.SetActive(true);

            responseError = www.text;
            responseIsDone = false;
        }

        else
        {
            if (needText)
            {
                responseText = www.text;
                
                //clean text
                responseText = responseText.Replace("\"", string.Empty);

                //if text related to service error is not decrypt it
                if (responseText != "-1" && responseText != "0" && responseText != "1" && responseText != "2")
                {
                    // Any reply other than the four bare codes is treated as encrypted. For
                    // example, a reply "1" becomes 1 after the quotes are removed and is kept as
                    // it is, while any longer reply is decrypted and its single quotes are turned
                    // into double quotes so that it parses as JSON.
                    responseText = EncDec.refrence.DecryptRJ256(responseText);
                    responseText = responseText.Replace("'", "\"");
                }
            }

            if (needImage)
            {
                responseImage = www.texture;
            }

            responseIsDone = true;
        }

        loadingScreen.SetActive(false);
    }

    /// <summary>
    /// The date is appended to gridURL when GetGrid downloads, so gridURL itself stays as it is.
    /// </summary>
    public void GetGridByDate(string date)
    {
        gridDate = date;
        // Started by name, so StopCoroutine("GetGrid") can stop it.
        StartCoroutine("GetGrid");
    }

    public IEnumerator GetGrid()
    {
        //Do get day of year

        StartCoroutine("GetDayOfYear");

        // StartCoroutine runs GetDayOfYear, and DoGet inside it, up to their first yield at once,
        // so responseIsDone is already false here and this loop waits for the day reply.
        while (!responseIsDone)
        {
            yield return null;
        }

        //compare server date with client date
        string[] dayAndRandInServer = responseText.Split(',');

        //get new grid from server
        if (!string.IsNullOrEmpty(responseText))
        {
            // The grid is downloaded only when the whole day reply differs from the stored value;
            // while "Not Set" is stored, the first run always downloads.
            if (PlayerPrefs.GetString("DOY", "Not Set") != responseText)
            {
                OnlineErrorHandler.refrence.service = OnlineErrorHandler.services.getTabels;

                
                refrence.responseIsDone = false;

                // The day parts were split off earlier because DoGet empties responseText and then
                // fills it with the grid.
                StartCoroutine(DoGet(gridURL + gridDate));

                while (!responseIsDone)
                {
                    yield return null;
                }

                // The marker is saved only with a downloaded grid, so a failed download is tried
                // again.
                if (!string.IsNullOrEmpty(responseText))
                {
                    // Joining the split parts rebuilds the day reply as it arrived, so the next
                    // run's comparison against the stored value matches.
                    PlayerPrefs.SetString("DOY", string.Join(",", dayAndRandInServer));
                    PlayerPrefs.SetString("OnlL", responseText);
                    PlayerPrefs.Save();
                }
            }
            
            //if day of  year not equal to stored day of year
            //make some action
            
            if (dayAndRandInClient[0]!= dayAndRandInServer[0])
            {
             
                // Only element 0 is compared. A stored 44,2 against a reply 45,1 resets the keys
                // below; 45,2 against 45,1 does not, although the grid above is still downloaded.
                // A stored "Not Set" differs from any server day, so the first run resets too.
                PlayerPrefs.SetString("SOL", string.Empty);
                PlayerPrefs.SetString("COG", "Yes");
                PlayerPrefs.SetString("OFCOS", string.Empty);
                PlayerPrefs.SetString("Letter", string.Empty);
                PlayerPrefs.SetString("PN", "0");
                PlayerPrefs.SetInt("HC", 0);
                PlayerPrefs.SetInt("WC", 0);
                PlayerPrefs.SetInt("SC", 0);
                PlayerPrefs.SetInt("TUH", 0);
                PlayerPrefs.SetInt("HI", 0);
               
                PlayerPrefs.Save();
                // Keeping the server's parts means a second GetGrid in the same session does not
                // reset again, and SendScoreToServer sends this day.
                dayAndRandInClient = dayAndRandInServer;
            }
        }
        
        string onlineTables = PlayerPrefs.GetString("OnlL", "No Data Yet");

        onlineTables = EncDec.refrence.DecryptRJ256(onlineTables);

        onlineTables = onlineTables.Replace("'", "\"");
        
        // Runs whether or not a new grid was downloaded; it needs a GameObject tagged
        // LevelController that carries a LevelManager, otherwise this line throws.
        GameObject.FindGameObjectWithTag("LevelController").GetComponent<LevelManager>().CheckForUnlockedLevels();

    }

    public IEnumerator GetDayOfYear()
    {
        OnlineErrorHandler.refrence.service = OnlineErrorHandler.services.getDay;

        // The day reply is left in responseText for the caller; GetGrid splits it on commas.
        StartCoroutine(DoGet(getDayURL));
        while (!responseIsDone)
        {
            yield return null;
        }
    }

    public IEnumerator RegisterPlayer()
    {
        OnlineErrorHandler.refrence.service = OnlineErrorHandler.services.register;

        errorScreen.SetActive(false);

        // DevID stays "NotSet" until the server answers 1, so each call tries to register again
        // until then; once DevID is stored, the coroutine only yields one frame.
        string uniqueID = PlayerPrefs.GetString("DevID", "NotSet");
        
        //if uniqueID is not null crearte user
        if (uniqueID == "NotSet")
        {
            //get text response
            responseIsDone = false;
            
            // The device identifier is both the registration key and the value that is stored as
            // DevID on success.
            uniqueID = SystemInfo.deviceUniqueIdentifier;

            JSONObject parameters = new JSONObject(JSONObject.Type.OBJECT);

            parameters.AddField("DeviceID", uniqueID);


            // The body is "=" followed by the encrypted JSON, which is the shape every post in
            // this class uses.
            StartCoroutine(DoPost(RegisterURL, "=" + EncDec.refrence.EncryptRJ256(parameters.ToString()), true, false));
        
            while (!responseIsDone)
            {
                yield return null;
            }
        
            if (responseText == "1")
            {
                PlayerPrefs.SetString("DevID", uniqueID);
                PlayerPrefs.Save();
            }

            else if (responseText == "-1")
            {
                // Only the reply -1 shows the error screen here; the replies 0 and 2 leave
                // everything unchanged.
                errorScreen.SetActive(true);
            }
        }


        yield return null;
    }

    public IEnumerator RecoverAccount(string email, string secretCode)
    {
        OnlineErrorHandler.refrence.service = OnlineErrorHandler.services.getRecovery;

        // Email and secret code are copied to OnlineErrorHandler before the request is made.
        OnlineErrorHandler.refrence.email = email;
        OnlineErrorHandler.refrence.secretCode = secretCode;


        JSONObject parameters = new JSONObject(JSONObject.Type.OBJECT);

        parameters.AddField("Email", email);
        parameters.AddField("SecretCode", secretCode);

        // The request carries this device's current identifier, not the DevID stored at
        // registration.
        string deviceID = SystemInfo.deviceUniqueIdentifier;
        parameters.AddField("DeviceID", deviceID);


        StartCoroutine(DoPost(recoverAccountURL, "=" + EncDec.refrence.EncryptRJ256(parameters.ToString()), true, false));
        
        while (!responseIsDone)
        {
            yield return null;
        }


        // Parses the decrypted reply as a user object; GetField results are passed on with
        // ToString, so string fields keep their JSON quotes. A bare code reply recovers nothing.
        if (responseText != "-1" && responseText != "0" && responseText != "1" && responseText != "2")
        {
            JSONObject user = new JSONObject(responseText);
            GameAttribute.refrence.RecoverGameData(user.GetField("UserName").ToString(), user.GetField("Coin").ToString(), user.GetField("Score").ToString(), user.GetField("Email").ToString(), user.GetField("PLevel").ToString());
        }
        
        yield return null;
    }

    public IEnumerator CreateBackUp(string userName, string email,string coin,string pLevel,string onlineScore,string deviceId)
    {
        OnlineErrorHandler.refrence.service = OnlineErrorHandler.services.createBackup;

        OnlineErrorHandler.refrence.userName = userName;
        OnlineErrorHandler.refrence.email = email;
        OnlineErrorHandler.refrence.coin = coin;
        OnlineErrorHandler.refrence.pLevel = pLevel;
        OnlineErrorHandler.refrence.devID = deviceId;
        OnlineErrorHandler.refrence.score = onlineScore;


        JSONObject parameters = new JSONObject(JSONObject.Type.OBJECT);

        parameters.AddField("UserName", userName);
        parameters.AddField("Email", email);
        parameters.AddField("PLevel", pLevel);
        parameters.AddField("Coin", coin.ToString());
        parameters.AddField("Score", onlineScore);
        // DeviceID is taken from SystemInfo; the deviceId argument is only recorded in
        // OnlineErrorHandler.
        parameters.AddField("DeviceID", SystemInfo.deviceUniqueIdentifier);

        loadingScreen.SetActive(true);
        WWW www = new WWW(connectionProbeURL);

        yield return www;

        // The probe decides whether anything is sent. With no connection the error screen is
        // shown, and neither registration nor backup is attempted.
        if (!string.IsNullOrEmpty(www.error))
        {
            loadingScreen.SetActive(false);

            errorScreen.SetActive(true);
            connectedToInternet = false;
        }
        else
        {
            connectedToInternet = true;
        }

        // Setting the flag true here lets the wait after RegisterPlayer pass at once when DevID is
        // already stored, because that path never clears the flag.
        responseIsDone = true;
        loadingScreen.SetActive(false);
        
        if (connectedToInternet)
        {
            StartCoroutine("RegisterPlayer");

            while (!responseIsDone)
            {
                yield return null;
            }

            // Sent only after the registration step, so a first-time device gets DevID stored
            // before its backup is made.
            StartCoroutine(DoPost(createBackUpURL, "=" + EncDec.refrence.EncryptRJ256(parameters.ToString()), true, false));
            
            while (!responseIsDone)
            {
                yield return null;
            }

        }
    }

    public IEnumerator RequestSecretCode(string email)
    {
        OnlineErrorHandler.refrence.service = OnlineErrorHandler.services.requestSecretCode;

        OnlineErrorHandler.refrence.email = email;

        JSONObject parameters = new JSONObject(JSONObject.Type.OBJECT);
        parameters.AddField("Email", email);

        // The reply, a bare code or decrypted text, is left in responseText once the loop below
        // ends.
        StartCoroutine(DoPost(secretCodeURL, "=" + EncDec.refrence.EncryptRJ256(parameters.ToString()), true, false));
        
        while (!responseIsDone)
        {
            yield return null;
        }
    }

    public void GetNotification()
    {
        StartCoroutine("GetNote");
    }

    //it is time to get notification 
    //do get
    IEnumerator GetNote()
    {
        // Unlike DoGet, no loading or error screen is touched, and an error only leaves
        // responseText empty before responseIsDone is set.
        responseIsDone = false;
        responseText = string.Empty;

        //allocate data with get
        WWW www = new WWW(notificationURL);
        yield return www;


        if (!string.IsNullOrEmpty(www.error))
        {
        }

        else
        {
            responseText = www.text;

            //clean text
            responseText = responseText.Replace("\"", string.Empty);

            //if text related to service error is not decrypt it
            if (responseText != "-1" && responseText != "0" && responseText != "1" && responseText != "2")
            {
                // Same rule as in DoPost: only non-code replies are decrypted and have single
                // quotes turned into double quotes.
                responseText = EncDec.refrence.DecryptRJ256(responseText);
                responseText = responseText.Replace("'", "\"");
            }
        }

        responseIsDone = true;
    }

    //get privateNotification
    public void GetPrivateNotification()
    {
        StartCoroutine("GetPrivateNote");
    }

    IEnumerator GetPrivateNote()
    {
        //reset some value
        responseIsDone = false;
        responseError = string.Empty;
        responseText = string.Empty;

        WWWForm form = new WWWForm();
        Dictionary<string, string> headers = form.headers;
        JSONObject parameters = new JSONObject(JSONObject.Type.OBJECT);


        // The player is identified by this device's current identifier.
        parameters.AddField("DeviceID", SystemInfo.deviceUniqueIdentifier);
        
        
        // The body has the same shape as the one DoPost sends, but the request is made here, so no
        // loading or error screen appears.
        byte[] rawData = System.Text.Encoding.UTF8.GetBytes("=" + EncDec.refrence.EncryptRJ256(parameters.ToString()));

        //allocate data with post
        WWW www = new WWW(privateNotificationURL, rawData, headers);

        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            responseIsDone = false;
        }

        else
        {
            responseText = www.text;

            //clean text
            responseText = responseText.Replace("\"", string.Empty);
            
            //if text related to service error is not decrypt it
            if (responseText != "-1" && responseText != "0" && responseText != "1" && responseText != "2")
            {
                responseText = EncDec.refrence.DecryptRJ256(responseText);
                responseText = responseText.Replace("'", "\"");
            }

            responseIsDone = true;
        }
    }

    public void RemovePrivateNotification()
    {
        StartCoroutine("RemovePrivateNote");
    }

    IEnumerator RemovePrivateNote()
    {
        //reset some value
        responseIsDone = false;
        responseError = string.Empty;
        responseText = string.Empty;

        WWWForm form = new WWWForm();
        Dictionary<string, string> headers = form.headers;
        JSONObject parameters = new JSONObject(JSONObject.Type.OBJECT);
        
        parameters.AddField("DeviceID", SystemInfo.deviceUniqueIdentifier);
        // Recieved set to "1" is the only thing that makes this post differ from GetPrivateNote's
        // post to the same URL.
        parameters.AddField("Recieved", "1");


        byte[] rawData = System.Text.Encoding.UTF8.GetBytes("=" + EncDec.refrence.EncryptRJ256(parameters.ToString()));

        //allocate data with post
        WWW www = new WWW(privateNotificationURL, rawData, headers);

        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            responseIsDone = false;
        }

        else
        {
            responseText = www.text;

            //clean text
            responseText = responseText.Replace("\"", string.Empty);

            // This reply is not decrypted: after the double quotes are removed, single quotes are
            // turned into double quotes.
            responseText = responseText.Replace("'", "\"");

            responseIsDone = true;
        }
    }
    
    public IEnumerator GetPictureNote()
    {
        JSONObject parameters = new JSONObject(JSONObject.Type.OBJECT);

        
        parameters.AddField("DeviceID", "TestDeviceId");

        StartCoroutine(DoPost(pictureNotificationURL, "=" + EncDec.refrence.EncryptRJ256(parameters.ToString()), true, false));

        // DoPost runs on its own, and this coroutine ends one frame later, so the reply must be
        // read from responseText after responseIsDone turns true.
        yield return null;
    }

    //get user profile
    public void GetUserProfile()
    {
       // Uses this device's current identifier rather than the stored DevID.
       StartCoroutine(GetProfile(SystemInfo.deviceUniqueIdentifier));
    }

    public IEnumerator GetProfile(string deviceID)
    {
        OnlineErrorHandler.refrence.service = OnlineErrorHandler.services.getProfile;
        OnlineErrorHandler.refrence.devID = deviceID;

        JSONObject parameters = new JSONObject(JSONObject.Type.OBJECT);

        parameters.AddField("DeviceID", deviceID);

        StartCoroutine(DoPost(getProfileURL, "=" + EncDec.refrence.EncryptRJ256(parameters.ToString()), true, false));
        
        while (!responseIsDone)
        {
            yield return null;
        }


        // Expects the decrypted reply to be a JSON object with UserName and Score fields.
        JSONObject user = new JSONObject(responseText);


        // ToString on a JSON string field keeps its surrounding quotes, which are stripped.
        PlayerPrefs.SetString("UserName", user.GetField("UserName").ToString().Replace("\"", string.Empty));
        PlayerPrefs.SetString("Score", user.GetField("Score").ToString().Replace("\"", string.Empty));
        PlayerPrefs.Save();
    }

    public IEnumerator SetProfile(string userName, string email, string coin, string pLevel, string deviceId)
    {
        OnlineErrorHandler.refrence.service = OnlineErrorHandler.services.setProfile;

        OnlineErrorHandler.refrence.userName = userName;
        OnlineErrorHandler.refrence.email = email;
        OnlineErrorHandler.refrence.coin = coin;
        OnlineErrorHandler.refrence.pLevel = pLevel;
        OnlineErrorHandler.refrence.devID = deviceId;

        JSONObject parameters = new JSONObject(JSONObject.Type.OBJECT);
        parameters.AddField("UserName", userName);
        parameters.AddField("Email", email);
        parameters.AddField("PLevel", pLevel);
        parameters.AddField("Coin", coin);
        parameters.AddField("DeviceID", deviceId);

        // The reply is left in responseText; nothing is stored locally after the update.
        StartCoroutine(DoPost(setProfileURL, "=" + EncDec.refrence.EncryptRJ256(parameters.ToString()), true, false));

        while (!responseIsDone)
        {
            yield return null;
        }
    }

    //Only send the name of the table you solved
    public void SendScoreToServer(string[] solved)
    {
        // Uses the server's day as GetGrid last read it.
        StartCoroutine(SendScore(dayAndRandInClient[0], SystemInfo.deviceUniqueIdentifier, solved));
    }

    public IEnumerator SendScore(string day, string deviceID, string[] solvedTable)
    {

        OnlineErrorHandler.refrence.service = OnlineErrorHandler.services.setScore;

        OnlineErrorHandler.refrence.day = day;
        OnlineErrorHandler.refrence.devID = deviceID;

        OnlineErrorHandler.refrence.solvedTable = solvedTable;

        JSONObject parameters = new JSONObject(JSONObject.Type.OBJECT);

        parameters.AddField("DayOfYear", day);
        parameters.AddField("DeviceID", deviceID);

        // Each solvedTable entry becomes one string in the Solved array; an empty solvedTable
        // sends an empty array.
        JSONObject solved = new JSONObject(JSONObject.Type.ARRAY);

        parameters.AddField("Solved", solved);

        for (int i = 0; i < solvedTable.Length; i++)
        {
            solved.Add(solvedTable[i]);
        }


        StartCoroutine(DoPost(setScoreURL, "=" + EncDec.refrence.EncryptRJ256(parameters.ToString()), true, false));

        while (!responseIsDone)
        {
            yield return null;
        }

        // Only the reply 1 clears TSOL; any other reply keeps it for a later send.
        if (responseText == "1")
        {
            //set name of tables as solved
            PlayerPrefs.SetString("TSOL", string.Empty);

            PlayerPrefs.Save();
        }
    }

    public IEnumerator GetLeaderBoard()
    {
        OnlineErrorHandler.refrence.service = OnlineErrorHandler.services.getLeaderBoard;

        // Uses the DevID stored at registration, so an unregistered device sends "NotSet".
        string devID = PlayerPrefs.GetString("DevID", "NotSet");

        JSONObject parameters = new JSONObject(JSONObject.Type.OBJECT);

        parameters.AddField("DeviceID", devID);


        StartCoroutine(DoPost(getLeaderBoardURL, "=" + EncDec.refrence.EncryptRJ256(parameters.ToString()), true, false));
        
        while (!responseIsDone)
        {
            yield return null;
        }
    }

    public void CheckForInternetConnection()
    {
        StartCoroutine("CheckForInternet");
    }

    //call on update screen special on default menu if there is no connection 
    //open a new screen and when this method call as equal to screen and  go to menu
    //else open screen and retry again
    public IEnumerator CheckForInternet()
    {
        OnlineErrorHandler.refrence.service = OnlineErrorHandler.services.connectionTest;

        errorScreen.SetActive(false);

        //get text response
        responseIsDone = false;

        //on
        loadingScreen.SetActive(true);

        WWW www = new WWW(connectionProbeURL);

        yield return www;

        // Any error counts as no connection; the reply body itself is ignored.
        if (!string.IsNullOrEmpty(www.error))
        {
            //off
            loadingScreen.SetActive(false);

            //on
            errorScreen.SetActive(true);
            connectedToInternet = false;
        }
        else
        {
            connectedToInternet = true;
        }

        // Set true on both outcomes, so callers read connectedToInternet for the result once this
        // flag is true.
        responseIsDone = true;
        loadingScreen.SetActive(false);
    }
}
