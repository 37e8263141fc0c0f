using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class MainMenuTests : GameTest
{
    [Fact]
    public void TheMenuOpensWithTheWelcomeMessageAndItsCoins()
    {
        Boot();
        Assert.Equal(Fa.faConvertLine("به بازی خوش آمدید"), Text("NotificationBox/Message"));
        Assert.Equal(530, Coins);
        Do("click NextNote");
        Assert.NotNull(Find("MainMenu"));
        Assert.Equal("530", Text("MainMenu/Coins"));
    }
}
