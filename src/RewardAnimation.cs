using UnityEngine;
using System.Collections;

/// <summary>
/// show coin Increases reward 
/// </summary>
public class RewardAnimation : MonoBehaviour {

    public static RewardAnimation refrence;
    /// <summary>
    /// Animation target
    /// </summary>
    public ShowTotalCoin totalCoin;

    /// <summary>
    /// this coin image container we need just for  smooth our animation starter
    /// </summary>
    public FA_Reward fa_Reward;

    /// <summary>
    /// refer to LevelManager for being asked to start reward animation
    /// </summary>
    public LevelManager levelManager;

    /// <summary>
    /// The static reference is null until this Start has run.
    /// </summary>
    private void Start()
    {
        refrence = this;
    }

    /// <summary>
    /// Start Animation It Makes Just start coin become appear then re 
    /// 
    ///    Coins looks like droping and Go faster for each one of coins reached 
    /// its destanation better to use from IEnumrator 
    /// for start / pause / resume animation 
    /// </summary>
    public IEnumerator StartRewardAnimation(int rewardCoin)
    {
        fa_Reward.ShowLevelReward();

        // The 4 second pause lets the reward panel show before counting starts.
        yield return new WaitForSeconds(4);


        int rewardCounter = 0;
        // Spreads about 0.2 seconds over the whole reward, e.g. 20 coins wait 0.01 s each. Unity
        // waits at least one frame per step, so large rewards take longer. A zero reward divides
        // to infinity, but then the loop never runs.
        float animationTime = 0.2f / rewardCoin;
        // This local count is for display only; the stored total changes once, through
        // IncreaseCoins after the loop. int.Parse throws if the decrypted text is not an integer.
        int coin = int.Parse(EncDec.refrence.DecryptRJ256(GameAttribute.refrence.fakeCoins));
        while (rewardCounter < rewardCoin)
        {
            yield return new WaitForSeconds(animationTime);
            rewardCounter++;
            coin++;
            totalCoin.ShowRewardCoins(coin);
            SoundManager.refrence.PlaySoundEffect(SoundManager.refrence.rewardSound, 1);
        }

        GameAttribute.refrence.IncreaseCoins(rewardCoin.ToString());


        fa_Reward.ClearLevelReward();
    }

    //this method for dontShow
    public IEnumerator DonotStartRewardAnimation()
    {
        fa_Reward.ClearLevelReward();
        yield return new WaitForSeconds(0);

    }

}
