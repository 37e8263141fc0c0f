/*
 * Tests the start-up messages from the server. Notifications and a gift pay coins once per id, a
 * notification's discount drives a countdown banner and the shop prices, and a picture message is
 * shown once. Each test sets the server data before Boot.
 */
using System;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Messages and gifts, the discount offer and the picture message at start.</summary>
public class MainMenuTests : GameTest
{
    /// <summary>
    /// Comma-separated link: address, intent action, package and a last field; Install turns it
    /// into a VIEW intent for that package.
    /// </summary>
    const string Link = "bazaar://details?id=com.example.app,ACTION_VIEW,com.farsitel.bazaar,1";

    /// <summary>
    /// Replaces the server notifications with two; only the second has a link, a discount list and
    /// an end time some hours ahead in sortable format.
    /// </summary>
    void Messages(string discount = "", double hours = 2)
    {
        server.Data["notifications"] = JArray.FromObject(new[]
        {
            new { ID = 1, Coin = 50, MSG = "پیام اول", Link = "", Discount = "", EndDate = "", Description = "" },
            new { ID = 2, Coin = 70, MSG = "پیام دوم", Link, Discount = discount, EndDate = DateTime.Now.AddHours(hours).ToString("s"), Description = "تخفیف" },
        });
    }

    void Restart()
    {
        Player.Reset();
        Boot();
    }

    [Fact]
    public void NewMessagesAndTheGiftAddTheirCoinsOnce()
    {
        Messages();
        server.Data["gifts"] = JObject.Parse("{'device-1': {'ID': 9, 'Coin': 200, 'Text': 'هدیه'}}");
        Boot();
        // The first boot adds both messages and the gift: 480 + 50 + 70 + 200 = 800, and the gift
        // is removed from the server.
        Assert.Equal(480 + 50 + 70 + 200, Coins);
        Assert.Equal(Fa.faConvertLine("پیام اول"), Text("NotificationBox/Message"));
        Assert.Null(Find("NotificationBox/Install"));
        Do("click NextNote");
        Assert.Equal(Fa.faConvertLine("پیام دوم"), Text("NotificationBox/Message"));
        Assert.Equal("نصب", Text("Install/Text"));
        Do("click Install");
        Assert.True(Printed("[device] intent action=android.intent.action.VIEW, data=bazaar://details?id=com.example.app, package=com.farsitel.bazaar"));
        Do("click NextNote");
        Assert.Equal(Fa.faConvertLine("هدیه"), Text("NotificationBox/Message"));
        Assert.Null(Find("NotificationBox/Install"));
        Assert.False(((JObject)server.Data["gifts"]).ContainsKey("device-1"));

        // After a restart nothing pays again and no box opens; Messages replays the notes and
        // Install still fires, giving two intents.
        Restart();
        Assert.Equal(800, Coins);
        Assert.Null(Find("NotificationBox"));
        Do("click Messages");
        Assert.Equal(Fa.faConvertLine("پیام اول"), Text("NotificationBox/Message"));
        Do("click NextNote", "click Install");
        Assert.Equal(2, Player.Lines.FindAll(l => l.StartsWith("[device] intent")).Count);
    }

    [Fact]
    public void OnlyAMessageWithANewIdAddsCoins()
    {
        Messages("10,20,30");
        // NoteID 1 marks the first message as seen, so only 70 is added: 550.
        PlayerPrefs.SetInt("NoteID", 1);
        Boot();
        Assert.Equal(480 + 70, Coins);
        Assert.Equal(Fa.faConvertLine("پیام دوم"), Text("NotificationBox/Message"));
        Assert.Equal("نصب", Text("Install/Text"));
    }

    [Fact]
    public void ADiscountShowsItsBannerCountingDownAndTheDiscountedPacks()
    {
        Messages("10,20,30,40,15", 2);
        Boot();
        Do("click NextNote", "click NextNote");
        Assert.Equal(Fa.faConvertLine("تخفیف"), Text("DiscountBanner/Title"));
        string before = Text("DiscountBanner/Time");
        // The end time is two hours ahead, so the banner starts below two hours and changes after
        // three seconds.
        Assert.Contains("1:59:", before);
        Do("wait 3");
        Assert.NotEqual(before, Text("DiscountBanner/Time"));

        var packs = Find("ShopController").GetComponent<Shop>().ShopWindow.GetComponent<Shop_Packages>();
        // The fifth price is set to 99 before the shop opens; with the fifth discount, 15, that
        // pack shows 85, and the sixth pack, beyond the five entries, shows no discount.
        packs.price[4] = 99;
        Do("click Shop");
        Assert.Equal("900", Text("PN_01/Discount/OffPrice"));
        Assert.Equal("20", Text("PN_02/Discount/Percent"));
        Assert.Equal("85", Text("PN_05/Discount/OffPrice"));
        Assert.Null(Find("PN_06/Discount"));
    }

    [Fact]
    public void ThePictureMessageIsShownOncePerId()
    {
        server.Data["picture"] = JObject.Parse("{'ID': '5', 'ImgUrl': 'p5.png', 'Text': 'https://example.com/page,ACTION_VIEW,com.android.chrome,2'}");
        Boot();
        Do("click NextNote");
        Assert.Equal("مشاهده", Text("PictureAction/Text"));
        Assert.NotEmpty(Find("PicturePanel/Picture").GetComponent<RawImage>().texture.data);
        Do("click PictureAction");
        Assert.True(Printed("[device] intent action=android.intent.action.VIEW, data=https://example.com/page, package=com.android.chrome"));
        Do("click ClosePicture");
        Assert.NotNull(Find("MainMenu"));

        Player.Reset();
        Boot();
        // The same picture id after a restart shows no panel.
        Assert.Null(Find("PicturePanel"));
    }
}
