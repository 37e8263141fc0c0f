/*
 * Retries a failed online request or leaves to the main menu. The service field names the request
 * to repeat. TryAgain restarts the matching ServicesManager coroutine with whatever the public
 * string fields hold, so those must match the failed call before a retry.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class OnlineErrorHandler : MonoBehaviour
{
    public static OnlineErrorHandler refrence;

    public enum services
    {
        connectionTest,
        register,
        getTabels,
        getDay,
        requestSecretCode,
        createBackup,
        getRecovery,
        getProfile,
        setProfile,
        getScore,
        setScore,
        getLeaderBoard
    }

    public LevelManager levelManager;
    /// <summary>
    /// Defaults to connectionTest, so a retry with nothing set reloads the online level through
    /// levelManager.
    /// </summary>
    public services service = services.connectionTest;
    public string email;
    public string userName;
    public string coin;
    public string pLevel;
    public string devID;
    public string score;
    public string secretCode;
    public string day;
    public string[] solvedTable;

    void Start()
    {
        // Set in Start, so it is still unset for code that runs before this Start.
        refrence = this;
    }

    public void DontTry()
    {
        // Loads Main_Menu, dropping the current scene along with any retry.
        SceneManager.LoadScene("Main_Menu");
    }

    public void TryAgain()
    {
        // The coroutines start on ServicesManager.refrence, so they run on that object rather than
        // on this handler. A service value with no branch below leaves TryAgain doing nothing.
        if (service == services.connectionTest)
            levelManager.LoadOnlineLevel();
        else if (service == services.register)
            ServicesManager.refrence.StartCoroutine(ServicesManager.refrence.RegisterPlayer());
        else if (service == services.getTabels)
            ServicesManager.refrence.StartCoroutine(ServicesManager.refrence.GetGrid());
        else if (service == services.getDay)
            ServicesManager.refrence.StartCoroutine(ServicesManager.refrence.GetDayOfYear());
        else if (service == services.requestSecretCode)
            ServicesManager.refrence.StartCoroutine(ServicesManager.refrence.RequestSecretCode(email));
        else if (service == services.createBackup)
            ServicesManager.refrence.StartCoroutine(ServicesManager.refrence.CreateBackUp(userName, email, coin, pLevel, score, devID));
        else if (service == services.getRecovery)
            ServicesManager.refrence.StartCoroutine(ServicesManager.refrence.RecoverAccount(email, secretCode));
        else if (service == services.getProfile)
            ServicesManager.refrence.StartCoroutine(ServicesManager.refrence.GetProfile(devID));
        else if (service == services.setProfile)
            ServicesManager.refrence.StartCoroutine(ServicesManager.refrence.SetProfile(userName, email, coin, pLevel,devID));
        else if (service == services.setScore)
            ServicesManager.refrence.StartCoroutine(ServicesManager.refrence.SendScore(day,devID,solvedTable));
        else if (service == services.getLeaderBoard)
            ServicesManager.refrence.StartCoroutine(ServicesManager.refrence.GetLeaderBoard());
    }
}
