/*
 * Plays a chest reward sequence. CreateRewardPackAnimation builds the chest under the object named
 * Panel and caches its text fields. PlayRewardSound, AddCoinText and AddBrainText then run as a
 * chain, each starting the next. The full coin reward is credited at once while the display counts
 * up to it.
 */
using UnityEngine;
using System.Collections;

public class PackReward : MonoBehaviour
{
    public GameObject rewardChest;
    public Vector3 chestposition;
    public GameObject blackBox;
    GameObject chest;
    GameObject lockScreenBox;
    float timer = 0;
    private TextMesh rewardAmount;
    private TextMesh totalCoin;
    private TextMesh brainSize;
    private int coinCounter;
    private float lastBrainSize;
    private float nextBrainSize;

    public void CreateRewardPackAnimation(int rewardCoins, float lastBrain, float nextBrain)
    {
        coinCounter = rewardCoins;
        lastBrainSize = lastBrain;
        nextBrainSize = nextBrain;
        chest = Instantiate(rewardChest, chestposition, Quaternion.identity);
        chest.transform.SetParent(GameObject.Find("Panel").transform);
        lockScreenBox = Instantiate(blackBox, chestposition, Quaternion.identity);
        lockScreenBox.transform.SetParent(chest.transform.GetChild(0));
        lockScreenBox.SetActive(true);
        rewardAmount = chest.transform.GetChild(1).GetComponentInChildren<TextMesh>();
        rewardAmount.text = "+ " + rewardCoins;
        totalCoin = chest.transform.GetChild(2).GetComponentInChildren<TextMesh>();
        // The starting total is the decrypted fakeCoins value, which AddCoinText later parses as
        // an int.
        totalCoin.text = EncDec.refrence.DecryptRJ256(GameAttribute.refrence.fakeCoins);
        brainSize = chest.transform.GetChild(1).GetChild(2).GetComponentInChildren<TextMesh>();
        StartCoroutine("PlayRewardSound");
    }

    IEnumerator PlayRewardSound()
    {
        yield return new  WaitForSeconds(2.7f);
        SoundManager.refrence.PlaySoundEffect(SoundManager.refrence.packRewardSound, 1f);
        StartCoroutine("AddCoinText");
        // timer grows by one frame's deltaTime per pass, not by the 0.03 s waited, so at 60 fps
        // about ten ticks play. It is reset afterward for the next reward.
        while (timer <= .15f)
        {
            timer = timer + Time.deltaTime;
            yield return new WaitForSeconds(0.03f);
            SoundManager.refrence.PlaySoundEffect(SoundManager.refrence.rewardSound, 1f);
        }
        timer = 0;
    }

    IEnumerator AddCoinText()
    {
        int coin = int.Parse(totalCoin.text);
        GameAttribute.refrence.IncreaseCoins(coinCounter.ToString());
        // The label rises by one per frame, so a 50-coin reward takes about 50 frames.
        while(coinCounter>0)
        {
            coinCounter--;
            coin++;
            totalCoin.text = "" + coin;
            yield return new WaitForSeconds(0);
        }
        StartCoroutine("AddBrainText");
    }
    IEnumerator AddBrainText()
    {
        yield return new WaitForSeconds(1.5f);
        // Rises 3 points per second, so going from 40 to 43 takes about a second, and the loop
        // ends once the value passes nextBrain.
        while (lastBrainSize <= nextBrainSize )
        {
            lastBrainSize = lastBrainSize + Time.deltaTime * 3;
            brainSize.text = Mathf.Round(lastBrainSize) + "%";
            yield return new WaitForSeconds(0);
        }
    }
}
