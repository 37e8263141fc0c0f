using UnityEngine;
using Soomla.Store;

/// <summary>
/// The player's saved state (coins, tutorial and sound status) and the shop's discount, kept for
/// the whole run on the object that also carries TaplighADV.
/// </summary>
public class GameAttribute : MonoBehaviour
{
    public static GameAttribute refrence;
    static bool storeRegistered;

    public int realCoins;
    public string fakeCoins;
    public int tutorialStatus;
    public int soundStatus;
    public int levelStatus;
    public int[] discount = new int[5];
    public System.DateTime startDate;
    public System.DateTime endDate;

    public UserData.RootObject playerData
    {
        get { return new UserData.RootObject { Data = new UserData.Data { Coin = realCoins, PLevel = PlayerPrefs.GetInt("NL", 1) } }; }
    }

    void Awake()
    {
        if (refrence != null && refrence != this)
        {
            Destroy(refrence.gameObject);
        }
        refrence = this;
        DontDestroyOnLoad(gameObject);

        realCoins = PlayerPrefs.GetInt("Co", 480);
        fakeCoins = EncDec.refrence.EncryptRJ256(realCoins.ToString());
        tutorialStatus = PlayerPrefs.GetInt("Ts", 0);
        soundStatus = PlayerPrefs.GetInt("Ss", 0);

        // StoreEventHandler subscribes for good when built, so the store is registered once a run.
        if (!storeRegistered)
        {
            storeRegistered = true;
            new StoreEventHandler();
            SoomlaStore.Initialize(new BelmeroStore());
        }
    }

    public void IncreaseCoins(string amount)
    {
        SetCoins(realCoins + int.Parse(amount));
    }

    public void DecreaseCoins(string amount)
    {
        SetCoins(realCoins - int.Parse(amount));
    }

    void SetCoins(int coins)
    {
        realCoins = coins;
        fakeCoins = EncDec.refrence.EncryptRJ256(realCoins.ToString());
        SaveGameAttribute();
        ShowTotalCoin totalCoin = FindObjectOfType<ShowTotalCoin>();
        if (totalCoin != null)
        {
            totalCoin.ShowCoins();
        }
    }

    public void SaveGameAttribute()
    {
        PlayerPrefs.SetInt("Co", realCoins);
        PlayerPrefs.SetInt("Ts", tutorialStatus);
        PlayerPrefs.SetInt("Ss", soundStatus);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Stores a recovered account; the values come as JSON text, so strings keep their quotes.
    /// </summary>
    public void RecoverGameData(string userName, string coin, string score, string email, string pLevel)
    {
        PlayerPrefs.SetString("UserName", userName.Replace("\"", string.Empty));
        PlayerPrefs.SetString("Score", score.Replace("\"", string.Empty));
        PlayerPrefs.SetString("Email", email.Replace("\"", string.Empty));
        PlayerPrefs.SetInt("NL", int.Parse(pLevel.Replace("\"", string.Empty)));
        SetCoins(int.Parse(coin.Replace("\"", string.Empty)));
    }
}
