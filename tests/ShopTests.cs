/*
 * Drives the shop through scripted clicks and checks the coin balance. A purchase left unpaid
 * keeps the starting 530 coins. A purchase paid through Billing.PayNextPurchase adds the pack's
 * coins once.
 */
using Soomla.Store;
using UnityEngine;
using Xunit;

/// <summary>The shop and the billing stand-in.</summary>
public class ShopTests : GameTest
{
    [Fact]
    public void AnUnpaidPurchaseLeavesTheCoins()
    {
        Boot();
        Do("click NextNote", "click Shop", "click PN_01");
        Assert.True(Printed("[billing] PN_01 not paid: the purchase is cancelled"));
        Assert.Equal(530, Coins);
        Do("click CloseShop");
        Assert.Null(Find("ShopWindow"));
        Assert.NotNull(Find("MainMenu"));
    }

    [Fact]
    public void APaidPackIsCreditedOnceAfterSceneLoads()
    {
        Debug.quiet = false;
        Boot();
        Do("scene 1", "wait 1", "scene Main_Menu", "wait 1", "click NextNote", "click Shop");
        // This call comes before the PN_02 click because it pays the next purchase. The scene
        // round trip before it checks that reloading does not credit the pack again.
        Billing.PayNextPurchase();
        Do("click PN_02");
        Assert.Equal(530 + 7000, Coins);
        Do("click ShopWindow TryToBuyPackage PN_09");
        // Buying the missing PN_09 leaves the total at 530 + 7000 = 7530.
        Assert.True(Printed("The package You are trying to buy does not exist"));
        Assert.Equal(7530, Coins);
    }
}
