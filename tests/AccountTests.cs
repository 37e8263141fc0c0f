/*
 * Exercises backup and recovery across two devices, refusals for bad addresses and wrong codes,
 * the one-time e-mail reward and the level gate of the online mode. Each test drives the game by
 * console commands while the in-process server holds backups, mailed codes and users.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Backup, recovery, the e-mail reward and the way into the online mode.</summary>
public class AccountTests : GameTest
{
    const string Mail = "player@mail.example";

    void Menu()
    {
        Boot();
        Do("click NextNote");
    }

    /// <summary>
    /// Requests a recovery code for mail; the one-second wait lets the server answer before the
    /// next command reads the result.
    /// </summary>
    void AskForCode(string mail)
    {
        Do("click Account", "click Recover", "type Email " + mail, "click SendEmail", "wait 1");
    }

    [Fact]
    public void ABackupIsRecoveredOnAnotherDeviceWithTheMailedCode()
    {
        PlayerPrefs.SetInt("Co", 900);
        PlayerPrefs.SetInt("NL", 12);
        Menu();
        Do("click Account", "click Backup", "type Email " + Mail, "click SendEmail", "wait 4");
        Assert.Contains(Fa.faConvertLine(" با موفقیت بر روی سرور "), Text("ResponseNote/Text"));
        Do("click OK");
        Assert.NotNull(Find("AccountPanel"));

        // Reset, an emptied PlayerPrefs and a new device id act as a second device; the server
        // object is unchanged, so it still holds the backup and the code.
        Player.Reset();
        PlayerPrefs.DeleteAll();
        SystemInfo.deviceUniqueIdentifier = "device-2";
        Menu();
        AskForCode(Mail);
        Assert.True(Printed("[mail] to " + Mail + ": your recovery code is " + server.Codes[Mail]));
        Do("click OK", "type SecretCode " + server.Codes[Mail], "click SendCode", "wait 1");
        Assert.Equal(Fa.faConvert("اطلاعات بازی شما  \nبا موفقیت بازیابی شد"), Text("ResponseNote/Text"));
        Assert.Equal(950, Coins);
        Assert.Equal(12, PlayerPrefs.GetInt("NL"));
        Assert.Equal(Mail, PlayerPrefs.GetString("Email"));
        Assert.Equal("950", GameAttribute.refrence.realCoins.ToString());
    }

    [Fact]
    public void AWrongCodeAnUnknownMailAndAMalformedMailRestoreNothing()
    {
        Menu();
        Do("click Account", "click Backup", "type Email not-a-mail", "click SendEmail", "wait 4");
        Assert.Null(Find("ResponseNote"));
        Assert.NotNull(Find("EmailForm"));
        Do("click Cancel");

        AskForCode("nobody@mail.example");
        Assert.Contains(Fa.faConvertLine("  امکان پذیر نیست"), Text("ResponseNote/Text"));
        Do("click OK");
        Assert.Null(Find("SecretCodeForm"));

        Do("click Backup", "type Email " + Mail, "click SendEmail", "wait 4", "click OK");
        AskForCode(Mail);
        // Code 1 is wrong: the code form stays open and coins remain 530, the balance these tests
        // see after Menu alone.
        Do("click OK", "type SecretCode 1", "click SendCode", "wait 1", "click OK");
        Assert.NotNull(Find("SecretCodeForm"));
        Assert.Equal(530, Coins);
        Assert.False(Printed("[exception]"));
    }

    [Fact]
    public void TheMailAddressEarnsHundredAndTwentyCoinsOnce()
    {
        Menu();
        // The address pays once: 530 + 120 = 650, and the reopened panel no longer has the Email
        // offer.
        Do("click FreeCoins", "click Email", "type Email " + Mail, "click SendEmail", "wait 2");
        Assert.Equal(650, Coins);
        Do("click DialogBox/Next", "click FreeCoins");
        Assert.Null(Find("FreeCoinPanel/Email"));
    }

    [Fact]
    public void PastLevelHundredTheNameFormLeadsIntoTheOnlineMode()
    {
        PlayerPrefs.SetInt("NL", 100);
        Menu();
        // At level 100 the Online button opens no name form; at 101 it does, and the typed name
        // reaches the server under device-1.
        Do("click Online", "wait 1");
        Assert.Null(Find("UserNameForm"));
        PlayerPrefs.SetInt("NL", 101);
        Do("click Online", "wait 1", "type UserName مریم", "click RegUser", "wait 2");
        Assert.Equal("Online_Scene", SceneManager.GetActiveScene().name);
        Assert.Equal("مریم", (string)server.Users["device-1"]["UserName"]);
    }
}
