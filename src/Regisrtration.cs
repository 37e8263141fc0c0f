/*
 * Drives the first-scene account panels: username registration, email registration, account
 * backup, and recovery by an emailed code. Each server call is started on
 * ServicesManager.refrence. A coroutine here then polls its responseIsDone flag every frame and
 * reads responseText. selectedOption, set by CreateBackUp or RequestSecretCode, picks the branch
 * RegisterEmail takes and how ShowMainMenu and CancelRecovery behave. actionPath is set before
 * ShowResponseNote and decides where RemoveResponseNote leads once the note is dismissed.
 * PlayerPrefs keys such as NL, Email, DevID and UserName carry state between these steps.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
/// <summary>
/// Handle both direction for user registration
/// </summary>
public class Regisrtration : MonoBehaviour {

    /// <summary>
    /// None is the default flow. CreateBackup and RecoverAccount are set only by CreateBackUp and
    /// RequestSecretCode, and ShowMainMenu resets them to None.
    /// </summary>
    public enum SelectedOption
    {
        None,
        CreateBackup,
        RecoverAccount
    }

    /// <summary>
    /// Target of RemoveResponseNote after a note is closed: SecretCode opens the code form,
    /// MainMenu calls ShowMainMenu, and None only hides the note.
    /// </summary>
    public enum ActionPath
    {
        None,
        MainMenu,
        SecretCode
    }

    /// <summary>
    ///this is the main menu object in first scene
    /// </summary>
    public GameObject mainMenu;

    /// <summary>
    /// the panel for enter userName
    /// </summary>
    public GameObject userNameRegForm;

    /// <summary>
    /// the panel for enter email
    /// </summary>
    public GameObject emailRegForm;

    /// <summary>
    /// the Panel wich is reward new user
    /// </summary>
    public GameObject freeCoinPanel;

    /// <summary>
    /// the panel wich notify player hewhve way two select
    /// </summary>
    public GameObject notificationPanel;

    /// <summary>
    /// the panel for inform user abot account recovery/can not recovery/.../
    /// </summary>
    public GameObject recoverNote;

    /// <summary>
    /// the panel wich is user must enter secret key was came in mail
    /// </summary>
    public GameObject secretCodeForm;

    /// <summary>
    /// the InputField for Cod
    /// </summary>
    public InputField secretCode;

    /// <summary>
    /// the InputField for userName
    /// </summary>
    public InputField userName;

    /// <summary>
    /// the InputField for Email
    /// </summary>
    public InputField email;
    /// <summary>
    /// Used only to start its FreeCoinAnimation after an email is registered in the default flow.
    /// </summary>
    public DBLoad refrenceDBLoad;
    public GameObject responseNote;
    public GameObject discountBanner;
    /// <summary>
    /// Text inside responseNote that ShowResponseNote fills.
    /// </summary>
    public Text responseTxt;

    /// <summary>
    /// Neither field is initialised, so both start at None, the first enum value.
    /// </summary>
    private SelectedOption selectedOption;
    private ActionPath actionPath;

    private void Start()
    {
        // The main menu stays hidden until one of these panels leads to ShowMainMenu.
        mainMenu.SetActive(false);
    }
    /// <summary>
    /// show the form for enter userName
    /// </summary>
    public void ShowUserRegPanel()
    {
        // The NL pref defaults to 1, and the username form is offered only above 100. For example,
        // 101 shows the form, while 100 goes straight to the main menu.
        if (PlayerPrefs.GetInt("NL", 1) > 100)
        {
            mainMenu.SetActive(false);
            userNameRegForm.SetActive(true);
        }
        else
        {
            this.ShowMainMenu();
        }
    }
    /// <summary>
    /// show the form for enter Email
    /// </summary>
    public void ShowEmailRegPanel()
    {
        freeCoinPanel.SetActive(false);
        emailRegForm.SetActive(true);
    }



    /// <summary>
    /// call register user name service
    /// </summary>
    public void RegUser()
    {
        // Started by name, so the coroutine is looked up by the string RegisterUserName.
        StartCoroutine("RegisterUserName");
    }
    /// <summary>
    /// call register Email service
    /// </summary>
    public void RegEmail()
    {
        // An address that fails the pattern is ignored with no message, and the form stays open.
        if (IsEmail())
        {
            StartCoroutine("RegisterEmail");
        }
    }

    /// <summary>
    /// handle logic user name regist
    /// </summary>
    private IEnumerator RegisterUserName()
    {
        string devID = SystemInfo.deviceUniqueIdentifier;
        string uName = userName.text;
        string mail = PlayerPrefs.GetString("Email", "NotSet");
        // The coin count is decrypted from GameAttribute.fakeCoins and sent as plain text,
        // together with the NL level.
        string coin = EncDec.refrence.DecryptRJ256(GameAttribute.refrence.fakeCoins);
        string offlineLevel = PlayerPrefs.GetInt("NL", 1).ToString();
        ServicesManager.refrence.StartCoroutine(ServicesManager.refrence.SetProfile(uName, mail, coin, offlineLevel, devID));
        // The form is hidden and the prefs are saved right away, before the server answers.
        userNameRegForm.SetActive(false);

        PlayerPrefs.SetString("UserName", uName);
        PlayerPrefs.SetString("DevID", devID);
        PlayerPrefs.Save();

        // Polls once per frame. The scene changes as soon as responseIsDone is true, whatever
        // responseText holds.
        while (!ServicesManager.refrence.responseIsDone)
        {
            yield return null;
        }
        SceneManager.LoadScene("Online_Scene");

    }

    /// <summary>
    /// handle register Email
    /// </summary>
    private IEnumerator RegisterEmail()
    {
        // Recovery branch. It saves the email and device ID first because RecoverAcc later sends
        // the Email pref along with the code.
        if (selectedOption == SelectedOption.RecoverAccount)
        {
            PlayerPrefs.SetString("Email", email.text);
            PlayerPrefs.SetString("DevID", SystemInfo.deviceUniqueIdentifier);
            PlayerPrefs.Save();
            ServicesManager.refrence.StartCoroutine(ServicesManager.refrence.RequestSecretCode(email.text));
            

            while (!ServicesManager.refrence.responseIsDone)
            {
                yield return null;
            }
            // Only a reply of exactly "1" leads on to the secret code form. Any other reply routes
            // back to the main menu.
            if (ServicesManager.refrence.responseText == "1")
            {
                actionPath = ActionPath.SecretCode;
                ShowResponseNote(Fa.faConvert("ایمیلی حاوی کد بازیابی \n برای شما ارسال گردید "));
            }

            else
            {
                actionPath = ActionPath.MainMenu;
                ShowResponseNote(Fa.faConvert("بازیابی اکانت \n برای شما\n  امکان پذیر نیست"));
            }

            
        }
        else if (selectedOption == SelectedOption.CreateBackup)
        {
            // Backup branch. It sends the saved DevID, the coin count under Co (default 480), the
            // level under NL, UserName and Score together with the typed email.
            string devID = PlayerPrefs.GetString("DevID", "NotSet");
            PlayerPrefs.SetString("Email", email.text);
            int coin = PlayerPrefs.GetInt("Co", 480);
            int pLevel = PlayerPrefs.GetInt("NL", 1);
            string uName = PlayerPrefs.GetString("UserName", "NotSet");
            string score = PlayerPrefs.GetString("Score", "0");


            ServicesManager.refrence.StartCoroutine(ServicesManager.refrence.CreateBackUp(uName, email.text, coin.ToString(), pLevel.ToString(), score, devID));

            emailRegForm.SetActive(false);
            while (!ServicesManager.refrence.responseIsDone)
            {
                yield return null;
            }


            // After the first reply it waits 2.75 seconds and polls again before reading the
            // result. The Email pref set above is saved only at this point.
            yield return new WaitForSeconds(2.75f);

            while (!ServicesManager.refrence.responseIsDone)
            {
                yield return null;
            }

            PlayerPrefs.Save();
            // Both outcomes route to the main menu; only the note text differs.
            if (ServicesManager.refrence.responseText == "1")
            {
                actionPath = ActionPath.MainMenu;
                ShowResponseNote(Fa.faConvert("اطلاعات بازی شما \n با موفقیت بر روی سرور \n ذخیره سازی شد"));
            }
            else
            {
                actionPath = ActionPath.MainMenu;
                ShowResponseNote(Fa.faConvert("مشکلی بوجود آمده\nاتصال دستگاه به اینترنت\nو آدرس ایمیل خود را\nبازبینی نموده سپس \nاقدام فرمایید."));
            }
        }
        else
        {
            // Default flow. It sends an empty name with "0" coins and level, starts the free coin
            // animation with "120" and "Email", and returns to the main menu without a response
            // note.
            string devID = PlayerPrefs.GetString("DevID", "NotSet");
            PlayerPrefs.SetString("Email", email.text);
            ServicesManager.refrence.StartCoroutine(ServicesManager.refrence.SetProfile(string.Empty, email.text, "0", "0", devID));

            emailRegForm.SetActive(false);
            while (!ServicesManager.refrence.responseIsDone)
            {
                yield return null;
            }
            PlayerPrefs.Save();
            refrenceDBLoad.StartCoroutine(refrenceDBLoad.FreeCoinAnimation("120", "Email"));
            this.ShowMainMenu();

        }

    }
    /// <summary>
    /// check email formate
    /// </summary>
    private bool IsEmail()
    {
        return Regex.IsMatch(email.text, @"^(?("")(""[^""]+?""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9]{2,17}))$", RegexOptions.IgnoreCase);
    }

    /// <summary>
    /// recover account from damain 
    /// </summary>
    public void RecoverAccount()
    {
        StartCoroutine("RecoverAcc");
    }

    private IEnumerator RecoverAcc()
    {

        // The email comes from the pref saved in RegisterEmail's recovery branch, not from the
        // input field.
        string emailAddress = PlayerPrefs.GetString("Email", "Not Set");
        ServicesManager.refrence.StartCoroutine(ServicesManager.refrence.RecoverAccount(emailAddress, secretCode.text));
        secretCodeForm.SetActive(false);

        while (!ServicesManager.refrence.responseIsDone)
        {
            yield return null;
        }

        // Replies "0" and "-1" count as failure and lead back to the code form. Any other reply
        // counts as success and leads to the main menu.
        if (ServicesManager.refrence.responseText != "0" && ServicesManager.refrence.responseText != "-1")
        {
            actionPath = ActionPath.MainMenu;
            ShowResponseNote(Fa.faConvert("اطلاعات بازی شما  \nبا موفقیت بازیابی شد"));
        }
        else
        {
            actionPath = ActionPath.SecretCode;
            ShowResponseNote(Fa.faConvert("مشکلی بوجود آمده\nاتصال دستگاه به اینترنت و\nکد ارسال شده به ایمیل\nرا بازبینی نموده سپس \nاقدام فرمایید."));
        }
    }



    /// <summary>
    /// we do not want show these panel in furter
    /// </summary>
    public void ShowMainMenu()
    {
        // With no option chosen, this closes the whole registration flow: it shows the main menu,
        // shows the discount banner only if its text is non-empty, and deactivates this object.
        // After a backup or recovery, it instead resets both fields and reopens the notification
        // panel.
        if (selectedOption == SelectedOption.None)
        {
            selectedOption = SelectedOption.None;
            actionPath = ActionPath.None;
            mainMenu.SetActive(true);
            freeCoinPanel.SetActive(false);
            notificationPanel.SetActive(false);
            if (!string.IsNullOrEmpty(discountBanner.GetComponentInChildren<Text>().text))
            {
                discountBanner.SetActive(true);
            }
            gameObject.SetActive(false);
        }
        else
        {
            selectedOption = SelectedOption.None;
            actionPath = ActionPath.None;
            emailRegForm.SetActive(false);
            secretCodeForm.SetActive(false);
            notificationPanel.SetActive(true);
        }

    }
    /// <summary>
    /// refer to retrieve account
    /// </summary>
    public void ShowRecoverScreen()
    {
        recoverNote.SetActive(false);
        emailRegForm.SetActive(true);
    }
    public void ShowRecoveryMessage()
    {
        recoverNote.SetActive(true);
    }

    public void CancelRecovery()
    {
        if (selectedOption == SelectedOption.None)
        {
            recoverNote.SetActive(false);
            emailRegForm.SetActive(false);
            // This threshold is >= 100, while ShowUserRegPanel needs more than 100. At exactly 100
            // the call still ends in ShowMainMenu.
            if (PlayerPrefs.GetInt("NL", 1) >= 100)
            {
                this.ShowUserRegPanel();
            }
            else
            {
                this.ShowMainMenu();
            }
            
        }
        else
        {
            // After a backup or recovery, closing the form goes through ShowMainMenu's second
            // branch, which resets the option and shows the notification panel.
            emailRegForm.SetActive(false);
            ShowMainMenu();    
        }
        
    }

    /// <summary>
    /// we call from DB_Load in first scene
    /// </summary>
    public void CreateBackUp()
    {
        // Setting the option before opening the form makes the next RegEmail take the backup
        // branch of RegisterEmail.
        selectedOption = SelectedOption.CreateBackup;
        notificationPanel.SetActive(false);
        ShowEmailRegPanel();
    }

    public void RequestSecretCode()
    {
        // Makes the next RegEmail take the recovery branch, which requests a secret code for the
        // typed email.
        selectedOption = SelectedOption.RecoverAccount;
        notificationPanel.SetActive(false);
        ShowEmailRegPanel();
    }

    public void ShowSecretCodePanel()
    {
        secretCodeForm.SetActive(true);
    }



    private void ShowResponseNote(string description)
    {
        // Hides the email form so the note replaces it. Callers set actionPath before this so
        // RemoveResponseNote can route correctly.
        emailRegForm.SetActive(false);
        responseNote.SetActive(true);
        responseTxt.text = description;
    }

    public void RemoveResponseNote()
    {
        responseNote.SetActive(false);
        // If actionPath is None, only the note closes and no other panel opens.
        if (actionPath == ActionPath.SecretCode)
        {
            ShowSecretCodePanel();
        }
        else if (actionPath == ActionPath.MainMenu)
        {
            ShowMainMenu();
        }
    }
}
