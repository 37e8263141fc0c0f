/*
 * Runs the multiplayer client. On Start it waits a second and posts the device's game profile
 * request. If a profile comes back, it opens a SignalR hub connection authorised by the profile's
 * token and reloads saved open tables. Most HTTP calls go through DoPost, which posts "=" plus an
 * already encrypted JSON string and decrypts replies that are not error codes. Callers poll the
 * shared responseIsDone flag and read responseText, so overlapping requests overwrite each other's
 * state. Hub messages named GameResp either show the waiting screen or store a new match in
 * openTabels and the OpenTables pref.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using BestHTTP.SignalR;
using BestHTTP.SignalR.Hubs;
using BestHTTP.SignalR.Authentication;
using BestHTTP.SignalR.Messages;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;


public class ServiceManagerMulti : MonoBehaviour {
    public Multiplyer_UI _UI;
    public ServiceAddress _path;
    /// <summary>
    /// Set by DoGet and DoPost with double quotes removed. In DoPost it is also decrypted unless it
    /// is one of the error codes.
    /// </summary>
    public string responseText;
    public string responseError;
    public Texture2D responseImage;
    public GameObject loadingScreen;
    public GameObject errorScreen;
    /// <summary>
    /// Set false when a request starts. It becomes true when DoGet, a successful DoPost or
    /// CheckForInternet finishes. The request coroutines here wait on it every frame.
    /// </summary>
    public bool responseIsDone;
    public bool connectedToInternet;

    /// <summary>
    /// Endpoints for the profile, friend, backup, recovery and result coroutines. GetProfile uses
    /// _path instead.
    /// </summary>
    public string registerProfileURL;
    public string friendRequestURL;
    public string friendResponseURL;
    public string getGameProfileURL;
    public string createBackUPURL;
    public string recoverGameURL;
    public string setGameResultURL;

    public string signalRURL = "https://203.0.113.10/signalr";
    public string connectionProbeURL = "http://google.com/";

    /// <summary>
    /// Hub name used when opening the connection and for every On and Call.
    /// </summary>
    string hub = "MyHub";
    Connection signalrConnection;

    public UserData.RootObject user;
    public MultiplyerMatchData.RootObject matchData;
    public List<MultiplyerMatchData.RootObject> openTabels;

    void Start()
    {
        StartCoroutine(GetGameProfile(SystemInfo.deviceUniqueIdentifier));
    }

    void ConnectViaSignalR()
    {
        // Needs user to be set, because the authenticator takes user.Data.Token. GetGameProfile
        // calls this only after deserialising a profile.
        Uri uri = new Uri(signalRURL);

        Connection connection = new Connection(uri, new string[] { hub });

        signalrConnection = connection;

        connection.AuthenticationProvider = new HeaderAuthenticator(user.Data.Token);

        // Open runs before the event handlers are attached. OnConnected logs the size of
        // openTabels, which SetOpenedTabels creates right after this method returns.
        connection.Open();

        connection.OnConnected += (BestHTTP.SignalR.Connection con) =>
        {
            Debug.Log("Connected");
            Debug.Log("We have opened Tabels : " + openTabels.Count);
        };
        connection.OnError += (BestHTTP.SignalR.Connection conection, string err) =>
        {
            Debug.Log("Error => : " + err);
        };
        connection.OnClosed += (conection) =>
        {
            Debug.Log("Connection Closed  ");
        };

        connection.OnNonHubMessage += (con, data) =>
        {
            Debug.Log("Message from server: " + data.ToString());
        };
        // Routes hub calls named GameResp to the GameResp method below.
        connection[hub].On("GameResp", GameResp);
    }

    public void GameResp(Hub hub, MethodCallMessage msg)
    {
        Debug.Log(msg.Arguments[1]);
        // The second argument decides the case. The string "0" means still searching and shows the
        // waiting screen; anything else is parsed as match JSON.
        if (msg.Arguments[1].ToString() == "0")
        {
            Debug.Log("Finding Opponent");
            _UI.RankedMatchWaitingScreenState(true);
        }
        else
        {
            Debug.Log("Your Game Is ready");
            matchData = JsonConvert.DeserializeObject<MultiplyerMatchData.RootObject>(msg.Arguments[1].ToString());

            openTabels.Add(matchData);

            // Each match JSON is appended followed by a $, so the pref holds a $-separated list
            // that SetOpenedTabels splits. Two matches give "{...}${...}$".
            string res = PlayerPrefs.GetString("OpenTables", string.Empty);
            res += msg.Arguments[1].ToString() + "$";
            PlayerPrefs.SetString("OpenTables", res);
            PlayerPrefs.Save();

            _UI.RankedMatchWaitingScreenState(false);
            _UI.ShowRankedMatchReadyScreen(matchData.Game.Gamer1.Icon,
                                    matchData.Game.Gamer1.UserName,
                                    matchData.Game.Gamer2.Icon,
                                    matchData.Game.Gamer2.UserName
                                    );
        }

    }

    public void RequestRankedMatch()
    {

        // Asks the hub method Send for a ranked game. The answer arrives later through GameResp.
        signalrConnection[hub].Call("Send", "req,game,-");

    }

    public IEnumerator DoGet(string serviceURL)
    {
        // DoGet is public, but no caller in this class uses it.
        errorScreen.SetActive(false);
        responseText = string.Empty;
        responseIsDone = false;
        loadingScreen.SetActive(true);

        WWW www = new WWW(serviceURL);
        yield return www;
        // On a network error responseText stays empty but responseIsDone still becomes true, so
        // callers see an empty reply.
        if (!string.IsNullOrEmpty(www.error))
        {
            loadingScreen.SetActive(false);
            errorScreen.SetActive(true);
        }
        else
        {
            responseText = www.text;
            // Double quotes are stripped, so a JSON string reply "\"1\"" compares equal to "1".
            responseText = responseText.Replace("\"", string.Empty);

        }
        responseIsDone = true;
        loadingScreen.SetActive(false);
    }
        
    IEnumerator DoPost(string serviceURL, string parametersToPost)
    {
        Debug.Log("Called : " + serviceURL);
        errorScreen.SetActive(false);
        responseIsDone = false;
        loadingScreen.SetActive(true);

        responseError = string.Empty;
        responseText = string.Empty;

        WWWForm form = new WWWForm();

        // Only the content type is set on the form's headers. The body is the raw UTF-8 string,
        // not form fields.
        Dictionary<string, string> headers = form.headers;
        headers["Content-Type"] = "application/x-www-form-urlencoded";

        byte[] rawData = System.Text.Encoding.UTF8.GetBytes(parametersToPost);
        WWW www = new WWW(serviceURL, rawData, headers);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            loadingScreen.SetActive(false);
            errorScreen.SetActive(true);

            Debug.Log("Error Code: " + www.error);

            responseError = www.text;

            Debug.Log("Service URL : " + serviceURL);
            Debug.Log("Error Content: " + responseError);

            // On error the done flag stays false, and the server's error body goes to
            // responseError, not responseText.
            responseIsDone = false;

        }
        else
        {
            responseText = www.text;
            responseText = responseText.Replace("\"", string.Empty);

            // "0" and "-1" through "-5" are kept as plain error codes; "-3", for example, stays
            // "-3". Any other reply goes through DecryptRJ256.
            if (responseText == "0" || responseText == "-1" || responseText == "-2" || responseText == "-3" || responseText == "-4" || responseText == "-5")
            {
                Debug.Log("Noooooooooooooo, Error Code : " + responseText);
            }
            else
            {
                Debug.Log("=> " + responseText);
                responseText = EncDec.refrence.DecryptRJ256(responseText);
            }

            responseIsDone = true;
            loadingScreen.SetActive(false);

        }

    }

    /// <summary>
    /// Unlike the other posts, this one sends the JSON unencrypted to the URL from _path, and only
    /// logs the parsed reply.
    /// </summary>
    public IEnumerator GetProfile(string deviceID)
    {
        JSONObject parameters = new JSONObject(JSONObject.Type.OBJECT);
        parameters.AddField("DeviceID", deviceID);
        Debug.Log("Send : " + parameters.ToString());

        StartCoroutine(DoPost(_path.getProfileURL, "=" + parameters.ToString()));

        while (!responseIsDone)
        {
            yield return null;
        }
        JSONObject user = new JSONObject(responseText, -2, false, false);
        Debug.Log(user.print(false));
    }

    public IEnumerator RegisterProfile(string name, int iconIndex)
    {
        // Yields one frame before building the request.
        yield return null;

        JSONObject parameters = new JSONObject(JSONObject.Type.OBJECT);
        parameters.AddField("DeviceID", SystemInfo.deviceUniqueIdentifier);
        parameters.AddField("Name", name);
        parameters.AddField("Icon", iconIndex);

        Debug.Log("Send : " + parameters.ToString());
        Debug.Log("=" + EncDec.refrence.EncryptRJ256(parameters.ToString()));
        StartCoroutine(DoPost(registerProfileURL, "=" + EncDec.refrence.EncryptRJ256(parameters.ToString())));


        while (!responseIsDone)
        {
            yield return null;
        }
        Debug.Log("SetProfile : " + responseText);

        JSONObject user = new JSONObject(responseText, -2, false, false);
        Debug.Log(user.print(false));

    }

    public IEnumerator GetGameProfile(string deviceID)
    {
        // Waits a second after Start, then reads GameAttribute.refrence.playerData, which must be
        // loaded by then.
        yield return new WaitForSeconds(1);
        JSONObject parameters = new JSONObject(JSONObject.Type.OBJECT);
        parameters.AddField("DeviceID", deviceID);
        // A stored coin count of 0 is sent as -1. Any other count is sent unchanged.
        if (GameAttribute.refrence.playerData.Data.Coin == 0)
        {
            parameters.AddField("Coin", -1);
        }
        else
        {
            parameters.AddField("Coin", GameAttribute.refrence.playerData.Data.Coin);
        }
        parameters.AddField("PLevel", GameAttribute.refrence.playerData.Data.PLevel);

        Debug.Log("Send : " + EncDec.refrence.EncryptRJ256(parameters.ToString()));
        StartCoroutine(DoPost(getGameProfileURL, "=" + EncDec.refrence.EncryptRJ256(parameters.ToString())));

        while (!responseIsDone)
        {
            yield return null;
        }
        Debug.Log(parameters.ToString());

        // A reply of "0", or any reply starting with "-", means no profile was found. Otherwise
        // the decrypted JSON becomes user, and after another second the hub connects and the saved
        // tables load.
        if (responseText == "0" || responseText.StartsWith("-"))
        {
            Debug.Log("no profile found");

        }
        else
        {
            user = JsonConvert.DeserializeObject<UserData.RootObject>(responseText);
            yield return new WaitForSeconds(1);
            this.ConnectViaSignalR();
            this.SetOpenedTabels();
        }

    }

    public IEnumerator _SendFriendRequest(string friendName)
    {
        JSONObject parameters = new JSONObject(JSONObject.Type.OBJECT);
        // Reads user.Data, so a profile must already have been loaded by GetGameProfile. The same
        // holds for the friend response and backup requests.
        parameters.AddField("DeviceID", user.Data.DeviceID);
        parameters.AddField("FriendUserName", friendName);


        Debug.Log("Send : " + parameters.ToString());
        Debug.Log("=" + EncDec.refrence.EncryptRJ256(parameters.ToString()));
        
        StartCoroutine(DoPost(friendRequestURL, "=" + EncDec.refrence.EncryptRJ256(parameters.ToString())));

        while (!responseIsDone)
        {
            yield return null;
        }
        Debug.Log(parameters.ToString());
        Debug.Log("friend request : " + responseText);

        // The reply is only parsed and logged; nothing here stores it.
        JSONObject data = new JSONObject(responseText, -2, false, false);
        Debug.Log(data.print(false));
    }

    public IEnumerator _SendFriendResponse(string friendName, bool decide)
    {
        JSONObject parameters = new JSONObject(JSONObject.Type.OBJECT);
        parameters.AddField("DeviceID", user.Data.DeviceID);
        parameters.AddField("FriendUserName", friendName);
        parameters.AddField("Approved", decide);

        Debug.Log("Send : " + parameters.ToString());
        Debug.Log("=" + EncDec.refrence.EncryptRJ256(parameters.ToString()));
        StartCoroutine(DoPost(friendResponseURL, "=" + EncDec.refrence.EncryptRJ256(parameters.ToString())));

        while (!responseIsDone)
        {
            yield return null;
        }
        Debug.Log(parameters.ToString());
        Debug.Log("friend response : " + responseText);

        JSONObject data = new JSONObject(responseText, -2, false, false);
        Debug.Log(data.print(false));
    }

    public IEnumerator _CreateBackUP(string emailAddress)
    {
        JSONObject parameters = new JSONObject(JSONObject.Type.OBJECT);
        parameters.AddField("Email", emailAddress);
        parameters.AddField("DeviceID", user.Data.DeviceID);
        parameters.AddField("UserName", user.Data.UserName);
        // Coin and level come from the server profile in user, not from local prefs.
        parameters.AddField("Coin", user.Data.Coin);
        parameters.AddField("PLevel", user.Data.PLevel);


        Debug.Log("Send : " + parameters.ToString());
        Debug.Log("=" + EncDec.refrence.EncryptRJ256(parameters.ToString()));
        
        StartCoroutine(DoPost(createBackUPURL, "=" + EncDec.refrence.EncryptRJ256(parameters.ToString())));

        while (!responseIsDone)
        {
            yield return null;
        }
        Debug.Log(parameters.ToString());
        Debug.Log("Create Backup : " + responseText);

        JSONObject data = new JSONObject(responseText, -2, false, false);
        Debug.Log(data.print(false));
    }

    public IEnumerator _RecoverGameData(string secretCode)
    {
        JSONObject parameters = new JSONObject(JSONObject.Type.OBJECT);
        // Email is read from the pref without a default, and the current device ID is sent rather
        // than the one in user.
        parameters.AddField("Email", PlayerPrefs.GetString("Email"));
        parameters.AddField("DeviceID", SystemInfo.deviceUniqueIdentifier);
        parameters.AddField("SecretCode", secretCode);

        Debug.Log("Send : " + parameters.ToString());
        Debug.Log("=" + EncDec.refrence.EncryptRJ256(parameters.ToString()));
        StartCoroutine(DoPost(recoverGameURL, "=" + EncDec.refrence.EncryptRJ256(parameters.ToString())));

        while (!responseIsDone)
        {
            yield return null;
        }

        Debug.Log("Recover Game Data : " + responseText);

        JSONObject data = new JSONObject(responseText, -2, false, false);
        Debug.Log(data.print(false));
    }

    IEnumerator SetGameResult(int gameID, string DevID, bool isCompelete)
    {
        // Sends the game ID, device ID and completion flag. As in the other requests, the reply is
        // only logged.
        JSONObject parameters = new JSONObject(JSONObject.Type.OBJECT);
        parameters.AddField("GameID", gameID);
        parameters.AddField("DeviceID", DevID);
        parameters.AddField("Completed", isCompelete);


        Debug.Log("Send : " + parameters.ToString());
        Debug.Log("=" + EncDec.refrence.EncryptRJ256(parameters.ToString()));
        StartCoroutine(DoPost(setGameResultURL, "=" + EncDec.refrence.EncryptRJ256(parameters.ToString())));

        while (!responseIsDone)
        {
            yield return null;
        }
        Debug.Log(parameters.ToString());
        Debug.Log("Game Result : " + responseText);

        JSONObject data = new JSONObject(responseText, -2, false, false);
        Debug.Log(data.print(false));
    }

    public void CheckForInternetConnection()
    {
        StartCoroutine("CheckForInternet");
    }

    public IEnumerator CheckForInternet()
    {
        // Records connectionTest in OnlineErrorHandler.refrence.service before probing.
        OnlineErrorHandler.refrence.service = OnlineErrorHandler.services.connectionTest;

        errorScreen.SetActive(false);

        responseIsDone = false;
        loadingScreen.SetActive(true);

        // Any fetch of connectionProbeURL without an error counts as online; the content is not
        // read.
        WWW www = new WWW(connectionProbeURL);
        yield return www;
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
        responseIsDone = true;
        loadingScreen.SetActive(false);
    }

    public void SetOpenedTabels()
    {

        // The list is rebuilt from scratch from the OpenTables pref on each call.
        openTabels = new List<MultiplyerMatchData.RootObject>();

        string res = PlayerPrefs.GetString("OpenTables", string.Empty);

        if (!string.IsNullOrEmpty(res))
        {
            string[] tabels = res.Split('$');
            for (int i = 0; i < tabels.Length; i++)
            {
                // Empty pieces are skipped, including the one after the trailing $. For example,
                // "A$B$" splits into A, B and an empty string.
                if (!string.IsNullOrEmpty(tabels[i]))
                {
                    MultiplyerMatchData.RootObject rootObject = JsonConvert.DeserializeObject<MultiplyerMatchData.RootObject>(tabels[i]);
                    openTabels.Add(rootObject);
                }
            }
        }
        // The UI is refreshed even when no tables were saved.
        _UI.ShowOpenTables();

    }


}
