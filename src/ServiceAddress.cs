/*
 * Holds service endpoint URLs as a ScriptableObject asset, so the values live on the asset rather
 * than in code. ServiceManagerMulti reads only getProfileURL from it, through its _path field.
 */
using UnityEngine;

public class ServiceAddress : ScriptableObject
{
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
}
