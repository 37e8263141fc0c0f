/*
 * Tests the free coin panel and the sound button. Ads pay until a four-hour lockout, and each app
 * offer pays once. The mute state is saved in PlayerPrefs and survives a restart.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The free coin panel and the sound button.</summary>
public class FreeCoinAndSoundTests : GameTest
{
    void OpenFreeCoins()
    {
        Boot();
        Do("click NextNote", "click FreeCoins");
    }

    [Fact]
    public void ThreeAdsGiveHundredCoinsEachThenTheButtonWaitsFourHours()
    {
        OpenFreeCoins();
        // Each ad adds 100, so three give 530 + 300 = 830, and the ADV counter drops from its
        // default of 3 to 0.
        for (int i = 0; i < 3; i++) Do("click Ad", "wait 1", "click DialogBox/Next");
        Assert.Equal(530 + 300, Coins);
        Assert.Equal(0, PlayerPrefs.GetInt("ADV", 3));
        Do("wait 1");
        Assert.StartsWith("03:59:5", Text("Ad/Timer"));
        Assert.Null(Find("Ad/CoinIcon"));
        // A fourth click during the lockout pays nothing and the balance stays 830.
        Do("click Ad", "wait 1");
        Assert.Equal(830, Coins);
        Do("click Back");
        Assert.Equal("830", Text("MainMenu/Coins"));
    }

    [Fact]
    public void TheAdButtonOpensAgainWhenTheFourHoursAreOver()
    {
        PlayerPrefs.SetInt("ADV", 0);
        // The timer key holds a DateTime.ToBinary value one minute in the past, so on opening the
        // counter returns to 3 and the key is removed.
        PlayerPrefs.SetString("ADVTimer", DateTime.Now.AddMinutes(-1).ToBinary().ToString());
        OpenFreeCoins();
        Do("wait 2");
        Assert.Equal(3, PlayerPrefs.GetInt("ADV", 0));
        Assert.NotNull(Find("Ad/CoinIcon"));
        Assert.False(PlayerPrefs.HasKey("ADVTimer"));
    }

    [Fact]
    public void EachOfferOpensItsAppAndTheOncePerPlayerOffersPayOnce()
    {
        OpenFreeCoins();
        // Telegram pays 300 once but opens the channel on both clicks, hence two intent lines.
        Do("click Telegram", "wait 1", "click DialogBox/Next", "click Telegram", "wait 1");
        Assert.Equal(530 + 300, Coins);
        Assert.Null(Find("Telegram/TelegramCoin"));
        Assert.Equal(2, Player.Lines.FindAll(l => l.Contains("data=https://telegram.me/examplechannel, package=org.telegram.messenger")).Count);
        Do("click Install", "wait 1", "click Vote", "wait 1", "click Instagram", "wait 1", "click Share", "wait 1", "click Instagram", "wait 1");
        // The four paying offers add 660 to 830, so the balance is 1490; the second Instagram
        // click adds nothing.
        Assert.Equal(830 + 120 + 120 + 300 + 120, Coins);
        Assert.True(Printed("[device] intent action=android.intent.action.EDIT, data=bazaar://details?id=com.example.wordgame"));
        Assert.True(Printed("[device] open instagram://user?username=examplegamepage"));
        Assert.True(Printed("action=android.intent.action.SEND, package=org.telegram.messenger, type=text/plain"));
        Assert.Null(Find("Vote"));
        Assert.Null(Find("Share/ShareCoin"));
        Assert.Null(Find("Instagram/InstagramCoin"));
        Assert.True(Printed("data=bazaar://details?id=com.example.Amirza, package=com.farsitel.bazaar"));
        Assert.Null(Find("FreeCoinPanel/Install"));
        // After a restart the Install offer is still gone, so its payment is remembered across
        // sessions.
        Player.Reset();
        OpenFreeCoins();
        Assert.Null(Find("FreeCoinPanel/Install"));
    }

    [Fact]
    public void MutingTheMusicIsSavedAndKeptAtTheNextStart()
    {
        Boot();
        Do("click NextNote", "click SoundButton");
        // Ss set to 1 is the muted state.
        Assert.Equal(1, PlayerPrefs.GetInt("Ss", 0));
        Assert.False(Find("SoundButton").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("mute", Find("SoundButton").GetComponent<SpriteRenderer>().sprite.name);
        Player.Reset();
        Boot();
        Assert.False(Find("SoundButton").GetComponent<AudioSource>().isPlaying);
        Do("click SoundButton");
        Assert.True(Find("SoundButton").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("play", Find("SoundButton").GetComponent<SpriteRenderer>().sprite.name);
    }
}
