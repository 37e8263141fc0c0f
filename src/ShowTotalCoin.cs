/*
 * Writes coin counts into this object's Text: the decrypted stored total on enable, or a given
 * reward amount.
 */
using UnityEngine;

public class ShowTotalCoin : MonoBehaviour {

    void OnEnable()
    {
        ShowCoins();
    }

    public void ShowCoins()
    {
        GetComponent<UnityEngine.UI.Text>().text = EncDec.refrence.DecryptRJ256(GameAttribute.refrence.fakeCoins);
    }

    public void ShowRewardCoins(int coin)
    {
        GetComponent<UnityEngine.UI.Text>().text = coin.ToString();
    }
}
