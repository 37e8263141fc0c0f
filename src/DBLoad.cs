/*
 * Fetches server notifications at start, grants their coins, stores any discount and shows unseen
 * messages one at a time in a dialog, then checks for a picture notification that is shown only
 * once. Each server request is started on ServicesManager and awaited by polling responseIsDone
 * every frame, after which responseText is parsed as JSON. Message texts and their links sit in
 * parallel lists read at notificationIndex, which ShowNextNote, InstallLinkedNote and
 * ShowOldMessages all share. The other public methods open Android intents or an ad and grant
 * coins through FreeCoinAnimation, which adds the reward's source to the FCOS preference and shows
 * a thank-you dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DBLoad : MonoBehaviour
{
    /// <summary>
    /// Turned on when a notification carries a valid discount, and hidden whenever the free-coin or
    /// notification panel opens.
    /// </summary>
    public GameObject disscountBanner;
    public GameObject mainMenu, sidePanel, freeCoinPanel, notificationPanel, notificationBox;
    public Text notificationText;
    /// <summary>
    /// Texts of the messages being paged through in the dialog; CheckForGift fills it with new
    /// messages and ShowOldMessages replaces it with the saved history.
    /// </summary>
    public List<string> notificationTexts;
    public List<string> oldNotificationTexts;
    /// <summary>
    /// Link strings matching notificationTexts by index, each
    /// "uri,IntentActionFieldName,package,labelCode" with quotes stripped, or empty when the
    /// message has no link.
    /// </summary>
    public List<string> linkedNotification;
    public List<string> oldLinkedNotification;
    /// <summary>
    /// Position of the message on screen within notificationTexts and linkedNotification; it is
    /// never reset after the first run, only by ShowOldMessages.
    /// </summary>
    private int notificationIndex = 0;
    public GameObject nextNoteButton;
    public GameObject installButton;

    private void Start()
    {
        // Hands this GameObject to the ad component as its reward target.
        advertisementComponent.rewardComponent = this.gameObject;
        // Reads NL with a default of 1 and writes it back, so the key exists from the first launch
        // on.
        int nextLevel = PlayerPrefs.GetInt("NL", 1);
        PlayerPrefs.SetInt("NL", nextLevel);
        // Started by name; it chains into ShowPictureNotification when it ends.
        StartCoroutine("CheckForGift");
    }

    private string userName;
    public GameObject dialogBox;
    public GameObject blackBox;
    public TextMesh Dialog;
    public GameObject nextButton;
    private Animator anim;
    public CheckForFreeCoinOffer offer;

    /// <summary>
    /// Swaps the main menu for the side panel with its free-coin page.
    /// </summary>
    public void ShowFreeCoinPanel()
    {
        disscountBanner.SetActive(false);
        sidePanel.SetActive(true);
        freeCoinPanel.SetActive(true);
        mainMenu.SetActive(false);
    }

    /// <summary>
    /// Same swap as ShowFreeCoinPanel, but opens the notification page.
    /// </summary>
    public void ShowNofificationPanel()
    {
        disscountBanner.SetActive(false);
        sidePanel.SetActive(true);
        notificationPanel.SetActive(true);
        mainMenu.SetActive(false);
    }

    IEnumerator CheckForGift()
    {
        //سکه هدیه و تخفیف و اعلان هایی که برای همه فعال هستند بررسی میشوند
        ServicesManager.refrence.GetNotification();
        // Waits one frame at a time until ServicesManager reports that the notification request
        // has finished.
        while (!ServicesManager.refrence.responseIsDone)
        {
            yield return null;
        }

        JSONObject notifications = new JSONObject(ServicesManager.refrence.responseText);
        // Highest notification ID already handled, read once before the loop, so every entry above
        // it in this response counts as new whatever its order.
        int noteID = PlayerPrefs.GetInt("NoteID", 0);
        notificationTexts = new List<string>();
        oldNotificationTexts = new List<string>();

        bool newMessageExists = false;
        // A response that is not a JSON array is skipped, leaving no new messages and no discount
        // from this part.
        if (notifications.IsArray)
        {
            foreach (JSONObject notification in notifications.list)
            {
                if (notification.HasField("ID"))
                {
                    // The ID field's text is parsed as an int; an entry without an ID contributes
                    // nothing at all.
                    int tempNoteID = int.Parse(notification.GetField("ID").ToString());
                    // Example: stored NoteID 3 and entries with IDs 2, 4, 5 give coins and new
                    // messages for 4 and 5, and NoteID ends as 5, the last new ID in list order.
                    if (noteID < tempNoteID)
                    {
                        newMessageExists = true;
                        //سکه هدیه
                        string coinGiftValue = notification.GetField("Coin").ToString();
                        PlayerPrefs.SetInt("NoteID", tempNoteID);
                        // The Coin field is passed as text, so any quotes in it reach
                        // IncreaseCoins unchanged.
                        GameAttribute.refrence.IncreaseCoins(coinGiftValue);
                        notificationTexts.Add(Fa.faConvertLine(notification.GetField("MSG").ToString()));
                        linkedNotification.Add(notification.GetField("Link").ToString());
                    }

                    // Every entry with an ID, new or not, is kept in the history that
                    // ShowOldMessages replays.
                    oldNotificationTexts.Add(Fa.faConvertLine(notification.GetField("MSG").ToString()));
                    oldLinkedNotification.Add(notification.GetField("Link").ToString());

                    //تخفیف
                    string discount = notification.GetField("Discount").ToString();
                    // The Discount field's text is stripped of quotes and split on commas, e.g.
                    // "10,20,30,40,50" gives five parts.
                    string[] discountProperties = discount.Replace("\"", string.Empty).Split(',');
                    // Five or more parts are needed; the first five become
                    // GameAttribute.discount[0..4] and extra parts are ignored.
                    if (discountProperties.Length > 4)
                    {
                        GameAttribute.refrence.discount[0] = int.Parse(discountProperties[0]);
                        GameAttribute.refrence.discount[1] = int.Parse(discountProperties[1]);
                        GameAttribute.refrence.discount[2] = int.Parse(discountProperties[2]);
                        GameAttribute.refrence.discount[3] = int.Parse(discountProperties[3]);
                        GameAttribute.refrence.discount[4] = int.Parse(discountProperties[4]);
                        disscountBanner.SetActive(true);
                        // The discount runs from now until EndDate, and SetDiscountDate turns that
                        // gap into the countdown seconds.
                        GameAttribute.refrence.startDate = System.DateTime.Now;
                        GameAttribute.refrence.endDate = System.DateTime.Parse(notification.GetField("EndDate").ToString().Replace("\"", string.Empty));
                        DiscountAnnouncer.refrence.discountTitle.text = Fa.faConvert(notification.GetField("Description").ToString().Replace("\"", string.Empty));
                        DiscountAnnouncer.refrence.SetDiscountDate();
                        // Writes the first countdown text and, on its first call, starts the blink
                        // and tick coroutines.
                        DiscountAnnouncer.refrence.ChangeDiscountTimer(DiscountAnnouncer.refrence.discountTime);
                    }
                }
            }
        }

        // A second request, for a message addressed to this user alone, awaited the same way.
        ServicesManager.refrence.GetPrivateNotification();
        while (!ServicesManager.refrence.responseIsDone)
        {
            yield return null;
        }
        notifications = new JSONObject(ServicesManager.refrence.responseText);
        string userCoin;
        // A private message exists only when the response object has an ID field.
        if (notifications.HasField("ID"))
        {
            newMessageExists = true;
            userCoin = notifications.GetField("Coin").ToString();
            notificationTexts.Add(Fa.faConvertLine(notifications.GetField("Text").ToString()));
            // A private message has no link, so an empty string is added at its index and the
            // dialog shows no install button for it.
            linkedNotification.Add(string.Empty);
            // Asks the server to remove the private message before paying it, and waits for that
            // reply.
            ServicesManager.refrence.RemovePrivateNotification();
            while (!ServicesManager.refrence.responseIsDone)
            {
                yield return null;
            }
            // The coins are granted only if the removal reply is exactly "1", so a failed removal
            // pays nothing.
            if (ServicesManager.refrence.responseText == "1")
            {
                GameAttribute.refrence.IncreaseCoins(userCoin);
            }
        }

        //پیام هایی که کاربر ندیده است نمایش داده میشود
        if (notificationTexts.Count > 0 && newMessageExists)
        {
            // Reached only when at least one new or private message was found this run; the first
            // one is shown at the current index.
            mainMenu.SetActive(false);
            blackBox.SetActive(true);
            notificationBox.SetActive(true);
            nextNoteButton.SetActive(true);
            notificationText.text = notificationTexts[notificationIndex].Replace("\"", string.Empty);

            // The install button appears only when the message's link is non-empty after quotes
            // are removed.
            if (!string.IsNullOrEmpty(linkedNotification[notificationIndex].Replace("\"", string.Empty)))
            {
                string[] note = linkedNotification[notificationIndex].Replace("\"", string.Empty).Split(',');
                // The fourth comma field picks the button label: "1" to "4" choose
                // linkedNoteButtonText[0] to [3]; any other value keeps the current label, but the
                // button is still shown.
                if (note[3] == "1")
                {
                    linkedNoteButton.GetComponentInChildren<Text>().text = linkedNoteButtonText[0];
                }
                else if (note[3] == "2")
                {
                    linkedNoteButton.GetComponentInChildren<Text>().text = linkedNoteButtonText[1];
                }
                else if (note[3] == "3")
                {
                    linkedNoteButton.GetComponentInChildren<Text>().text = linkedNoteButtonText[2];
                }
                else if (note[3] == "4")
                {
                    linkedNoteButton.GetComponentInChildren<Text>().text = linkedNoteButtonText[3];
                }
                installButton.SetActive(true);
            }
        }

        // The picture check runs whether or not any text message was shown.
        StartCoroutine("ShowPictureNotification");
    }

    /// <summary>
    /// Pages forward: with three messages the index goes 0, 1, 2, and the next press closes the
    /// dialog.
    /// </summary>
    public void ShowNextNote()
    {
        // Hidden first and turned back on only if the next message has a link.
        installButton.SetActive(false);
        int maxNote = notificationTexts.Count;
        if (notificationIndex < maxNote - 1)
        {
            notificationIndex += 1;
            notificationText.text = notificationTexts[notificationIndex].Replace("\"", string.Empty);

            if (!string.IsNullOrEmpty(linkedNotification[notificationIndex].Replace("\"", string.Empty)))
            {
                string[] note = linkedNotification[notificationIndex].Replace("\"", string.Empty).Split(',');
                if (note[3] == "1")
                {
                    linkedNoteButton.GetComponentInChildren<Text>().text = linkedNoteButtonText[0];
                }
                else if (note[3] == "2")
                {
                    linkedNoteButton.GetComponentInChildren<Text>().text = linkedNoteButtonText[1];
                }
                else if (note[3] == "3")
                {
                    linkedNoteButton.GetComponentInChildren<Text>().text = linkedNoteButtonText[2];
                }
                else if (note[3] == "4")
                {
                    linkedNoteButton.GetComponentInChildren<Text>().text = linkedNoteButtonText[3];
                }
                installButton.SetActive(true);
            }
        }
        else
        {
            // When history is being replayed the main menu is left hidden on close; otherwise it
            // comes back.
            if (!oldNoteReaded)
            {
                mainMenu.SetActive(true);
            }
            blackBox.SetActive(false);
            notificationBox.SetActive(false);
            nextNoteButton.SetActive(false);
            // Cleared so the next close after new messages restores the main menu.
            oldNoteReaded = false;
        }
    }

    /// <summary>
    /// Fetches picture notifications and shows the image only if its ID differs from the last one
    /// stored in NOTPICID.
    /// </summary>
    IEnumerator ShowPictureNotification()
    {
        //پیام تصویری
        ServicesManager.refrence.StartCoroutine(ServicesManager.refrence.GetPictureNote());
        string imageUrl = string.Empty;
        string notificationId = string.Empty;
        // GetPictureNote runs as a coroutine on ServicesManager; this loop waits until it reports
        // completion.
        while (!ServicesManager.refrence.responseIsDone)
        {
            yield return null;
        }
        // Responses of 20 characters or fewer are treated as having no picture note.
        if (ServicesManager.refrence.responseText.Length > 20)
        {
            JSONObject pictureNotes = new JSONObject(ServicesManager.refrence.responseText);
            // Each entry overwrites imageUrl, notificationId and the action label, so only the
            // last entry in the list is used.
            foreach (JSONObject notif in pictureNotes.list)
            {
                imageUrl = ServicesManager.refrence.pictureLocationURL + notif.GetField("ImgUrl").ToString().Replace("\"", string.Empty);
                notificationId = notif.GetField("ID").ToString().Replace("\"", string.Empty);
                string[] linked = notif.GetField("Text").ToString().Replace("\"", string.Empty).Split(',');
                // Same labelCode rule as for text messages: the fourth comma field of Text picks
                // one of the four button labels.
                if (linked[3] == "1")
                {
                    notificationAction.GetComponentInChildren<Text>().text = linkedNoteButtonText[0];
                }
                else if (linked[3] == "2")
                {
                    notificationAction.GetComponentInChildren<Text>().text = linkedNoteButtonText[1];
                }
                else if (linked[3] == "3")
                {
                    notificationAction.GetComponentInChildren<Text>().text = linkedNoteButtonText[2];
                }
                else if (linked[3] == "4")
                {
                    notificationAction.GetComponentInChildren<Text>().text = linkedNoteButtonText[3];
                }
            }
            // The ID is compared with the stored one (default "NotSet"), and it is saved before
            // the image loads, so a given picture is offered once.
            if (notificationId != PlayerPrefs.GetString("NOTPICID", "NotSet"))
            {
                PlayerPrefs.SetString("NOTPICID", notificationId);
                PlayerPrefs.Save();
                if (imageUrl.Length > 0)
                {
                    mainMenu.SetActive(false);
                    pictureNotificationPanel.SetActive(true);
                    loadingIcon.SetActive(true);
                    StartCoroutine(LoadImage(notificationPicture, imageUrl));
                }
            }
        }
    }

    IEnumerator LoadImage(RawImage pic, string picUrl)
    {
        // A small placeholder texture is assigned at once, and LoadImageIntoTexture replaces its
        // content when the download succeeds.
        Texture2D t = new Texture2D(4, 4, TextureFormat.DXT1, false);
        pic.texture = t;
        // The image is made fully transparent while it downloads.
        pic.color = new Color(pic.color.r, pic.color.g, pic.color.b, 0);
        WWW www = new WWW(picUrl);
        // Yielding on the WWW request suspends this coroutine until the download ends.
        yield return www;
        // On a download error the placeholder texture is kept and no image data is written.
        if (string.IsNullOrEmpty(www.error))
            www.LoadImageIntoTexture(t);

        // Runs after success or failure alike, making the image visible and hiding the loading
        // icon.
        pic.material.mainTexture = t;
        pic.color = new Color(pic.color.r, pic.color.g, pic.color.b, 255);
        loadingIcon.SetActive(false);
    }

    /// <summary>
    /// Replays every stored message from the first, using the same dialog and ShowNextNote paging.
    /// </summary>
    public void ShowOldMessages()
    {
        if (oldNotificationTexts.Count > 0)
        {
            notificationIndex = 0;
            mainMenu.SetActive(false);
            blackBox.SetActive(true);
            notificationBox.SetActive(true);
            nextNoteButton.SetActive(true);
            // The current lists are overwritten with copies of the history, so paging and links
            // read the replayed messages.
            notificationTexts.Clear();
            notificationTexts.AddRange(oldNotificationTexts);
            linkedNotification.Clear();
            linkedNotification.AddRange(oldLinkedNotification);
            notificationText.text = notificationTexts[notificationIndex].Replace("\"", string.Empty);
            // Marks a replay, so ShowNextNote leaves the main menu hidden when the dialog closes.
            oldNoteReaded = true;
        }
    }

    private bool oldNoteReaded = false;
    /// <summary>
    /// Four labels chosen by labelCode "1" to "4" for linked-message and picture-notification
    /// buttons.
    /// </summary>
    public string[] linkedNoteButtonText;
    public Button linkedNoteButton;

    public GameObject pictureNotificationPanel;
    public RawImage notificationPicture;
    public Button notificationAction;
    public GameObject loadingIcon;

    /// <summary>
    /// Opens the link of the picture notification by parsing ServicesManager.responseText again and
    /// using the Text field of its last entry.
    /// </summary>
    public void NotificationAction()
    {
        string link = string.Empty;
        JSONObject jsonObject = new JSONObject(ServicesManager.refrence.responseText);
        foreach (var item in jsonObject.list)
        {
            link = item.GetField("Text").ToString();
        }
        // Same layout as message links: [0] is the URI, [1] the name of a static field on
        // android.content.Intent used as the action, [2] the package that must handle it.
        string[] address = link.Replace("\"", string.Empty).Split(',');
        string installAddress = address[0];

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");

        //Create an instance of the Intent class  
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        // address[1] names an Intent constant such as ACTION_VIEW, read through GetStatic rather
        // than sent as a literal action string.
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>(address[1]));

        //Create a class of Uri method to pass our website url  
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");

        //Call Variable "parse" to parse our   
        //url string address to uri  
        intentObject.Call<AndroidJavaObject>(
         "setData", uriClass.CallStatic<AndroidJavaObject>("parse", installAddress)
        );
        // setPackage limits the intent to the one app named in the link.
        intentObject.Call<AndroidJavaObject>(
            "setPackage", address[2]);

        AndroidJavaClass unity =
        new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity =
           unity.GetStatic<AndroidJavaObject>("currentActivity");

        // Launches the intent from Unity's current Android activity.
        currentActivity.Call("startActivity", intentObject);
    }

    /// <summary>
    /// Opens the link of the message on screen at notificationIndex, using the same intent layout
    /// as NotificationAction.
    /// </summary>
    public void InstallLinkedNote()
    {
        installButton.SetActive(false);
        string[] address = linkedNotification[notificationIndex].Replace("\"", string.Empty).Split(',');
        installButton.SetActive(true);

        string installAddress = address[0];

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");

        //Create an instance of the Intent class  
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>(address[1]));

        //Create a class of Uri method to pass our website url  
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");

        //Call Variable "parse" to parse our   
        //url string address to uri  
        intentObject.Call<AndroidJavaObject>(
         "setData", uriClass.CallStatic<AndroidJavaObject>("parse", installAddress)
        );
        intentObject.Call<AndroidJavaObject>(
            "setPackage", address[2]);

        AndroidJavaClass unity =
        new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity =
           unity.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call("startActivity", intentObject);
    }

    /// <summary>
    /// Opens the given URI with ACTION_VIEW in the fixed store app package, then grants 120 coins.
    /// </summary>
    public void InstallOtherApps(string packageAddress)
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");

        //Create an instance of the Intent class  
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        //Call Intent class method "setAction" and pass   
        //"android.Intent.action.VIEW" as parameter to tell   
        //Phone that we are going to view something   
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_VIEW"));

        //Create a class of Uri method to pass our website url  
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");

        //Call Variable "parse" to parse our   
        //url string address to uri  
        intentObject.Call<AndroidJavaObject>(
         "setData", uriClass.CallStatic<AndroidJavaObject>("parse", packageAddress)
        );
        intentObject.Call<AndroidJavaObject>(
            "setPackage", "com.farsitel.bazaar");

        AndroidJavaClass unity =
        new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity =
           unity.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call("startActivity", intentObject);
        // The package address is recorded as the reward's source in FCOS.
        StartCoroutine(FreeCoinAnimation("120", packageAddress));
    }

    /// <summary>
    /// Opens the store's details page for the package with ACTION_EDIT, then grants 120 coins
    /// recorded as "Vote".
    /// </summary>
    public void VoteToApp(string packageName)
    {
        string installAddress = "bazaar://details?id=" + packageName;
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");

        //Create an instance of the Intent class  
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_EDIT"));

        //Create a class of Uri method to pass our website url  
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");

        //Call Variable "parse" to parse our   
        //url string address to uri  
        intentObject.Call<AndroidJavaObject>(
         "setData", uriClass.CallStatic<AndroidJavaObject>("parse", installAddress)
        );
        intentObject.Call<AndroidJavaObject>(
            "setPackage", "com.farsitel.bazaar");

        AndroidJavaClass unity =
        new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity =
           unity.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call("startActivity", intentObject);
        StartCoroutine(FreeCoinAnimation("120", "Vote"));
    }

    /// <summary>
    /// Opens the Telegram channel page in the Telegram app; the 300-coin reward is granted only if
    /// FCOS does not yet contain "Telegram".
    /// </summary>
    public void JoinToTelegram(string channelName)
    {
        string installAddress = "https://telegram.me/" + channelName;
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");

        //Create an instance of the Intent class  
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        //Call Intent class method "setAction" and pass   
        //"android.Intent.action.VIEW" as parameter to tell   
        //Phone that we are going to view something   
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_VIEW"));

        //Create a class of Uri method to pass our website url  
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");

        //Call Variable "parse" to parse our   
        //url string address to uri  
        intentObject.Call<AndroidJavaObject>(
         "setData", uriClass.CallStatic<AndroidJavaObject>("parse", installAddress)
        );
        intentObject.Call<AndroidJavaObject>(
            "setPackage", "org.telegram.messenger");

        AndroidJavaClass unity =
        new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity =
           unity.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call("startActivity", intentObject);
        // A substring test on FCOS, which FreeCoinAnimation builds as " , name" entries.
        if (!PlayerPrefs.GetString("FCOS", string.Empty).Contains("Telegram"))
        {
            StartCoroutine(FreeCoinAnimation("300", "Telegram"));
        }
    }

    /// <summary>
    /// Opens a fixed Instagram profile URI and grants 300 coins once, guarded by "Instagram" in
    /// FCOS.
    /// </summary>
    public void JoinToInstagram(string channelName)
    {
        Application.OpenURL("instagram://user?username=examplegamepage");
        if (!PlayerPrefs.GetString("FCOS", string.Empty).Contains("Instagram"))
        {
            StartCoroutine(FreeCoinAnimation("300", "Instagram"));
        }
    }

    /// <summary>
    /// Sends the fixed share text to Telegram as plain text through ACTION_SEND, then grants 120
    /// coins once, guarded by "Share" in FCOS.
    /// </summary>
    public void intentMessageTelegram()
    {
        string textToShare = "سلام\n اگه یه سرگرمی جالب و شیرین میخوای من باقلوا رو پیشنهاد میکنم\n باقلوا رو میتونی از طریق کافه بازار و از لینک زیر دانلود کنی و کلی لذت ببری\n علاوه بر سرگرمی، به صورت علمی مهارت\u200Cهای ذهنی شما را در طولانی مدت ارتقاء میده\n https://cafebazaar.ir/app/com.NorlaFen.Belmero/?l=fa\n ";
        string telegramPackage = "org.telegram.messenger";

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");

        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        // With the package set, only Telegram can receive the share.
        intentObject.Call<AndroidJavaObject>("setPackage", telegramPackage);
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "SUBJECT");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), textToShare);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);

        if (!PlayerPrefs.GetString("FCOS", string.Empty).Contains("Share"))
        {
            StartCoroutine(FreeCoinAnimation("120", "Share"));
        }
    }

    public TaplighADV advertisementComponent;
    /// <summary>
    /// Shows an ad while the remaining ad count in ADV (3 by default) is above zero and the ad
    /// service is initialized.
    /// </summary>
    public void ViewAdvertisement()
    {
        if (PlayerPrefs.GetInt("ADV", 3) > 0 && TaplighInterface.Instance.IsInitializeDone())
        {
            // The loading screen stays up until FreeCoinAnimation, NoRewardDialog or ErrorDialog
            // hides it.
            ServicesManager.refrence.loadingScreen.SetActive(true);
            GameAttribute.refrence.GetComponent<TaplighADV>().ShowAd();
        }
        else if(!TaplighInterface.Instance.IsInitializeDone())
        {
            // Only an uninitialized service shows the error; with the count at zero and the
            // service ready, nothing happens.
            ErrorDialog();
        }
    }

    /// <summary>
    /// Grants 100 coins without adding anything to FCOS and lowers the ADV count by one, e.g. 3 to
    /// 2.
    /// </summary>
    public void AdvertisementReward()
    {  
        StartCoroutine(FreeCoinAnimation("100", string.Empty));
        int adCount = PlayerPrefs.GetInt("ADV", 3);
        adCount--;
        PlayerPrefs.SetInt("ADV", adCount);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Adds onBehalfOf to FCOS, refreshes the offer, waits 0.75 s, then shows the thank-you dialog
    /// and adds the coins.
    /// </summary>
    public IEnumerator FreeCoinAnimation(string freeCoin, string onBehalfOf)
    {
        string fcos = PlayerPrefs.GetString("FCOS", string.Empty);

        // An empty source, as in AdvertisementReward, leaves FCOS unchanged; otherwise "" becomes
        // " , Telegram" and then " , Telegram , Share".
        if (onBehalfOf != string.Empty)
        {
            fcos = fcos + " , " + onBehalfOf;
        }
        // Saved before the offer check and the delay.
        PlayerPrefs.SetString("FCOS", fcos);
        PlayerPrefs.Save();

        offer.CheckStatuse();

        yield return new WaitForSeconds(0.75f);

        ServicesManager.refrence.loadingScreen.SetActive(false);
        blackBox.SetActive(true);
        dialogBox.SetActive(true);
        nextButton.SetActive(true);
        // The coin amount goes into the {0} slot after faConvert is applied to the template.
        Dialog.text = string.Format(Fa.faConvert("سپاس \nاکنون {0} سکه به سکه های شما \nاضافه شد. \n\n\n"), freeCoin);
        GameAttribute.refrence.IncreaseCoins(freeCoin);
    }

    /// <summary>
    /// Shares one dialog with FreeCoinAnimation and ErrorDialog and hides the loading screen; only
    /// the message text differs.
    /// </summary>
    public void NoRewardDialog()
    {
        ServicesManager.refrence.loadingScreen.SetActive(false);
        blackBox.SetActive(true);
        dialogBox.SetActive(true);
        nextButton.SetActive(true);
        Dialog.text = Fa.faConvert("جهت دریافت سکه رایگان \nویدیو را تا پایان مشاهده بفرمایید");
    }

    public void ErrorDialog()
    {
        ServicesManager.refrence.loadingScreen.SetActive(false);
        blackBox.SetActive(true);
        dialogBox.SetActive(true);
        nextButton.SetActive(true);
        Dialog.text = Fa.faConvert("مشکلی در ارتباط با سرور\n پیش آمده لطفاً چند دقیقه دیگر\n امتحان بفرمایید");
    }

    /// <summary>
    /// Closes the dialog opened by FreeCoinAnimation, NoRewardDialog or ErrorDialog.
    /// </summary>
    public void NextStep()
    {
        blackBox.SetActive(false);
        dialogBox.SetActive(false);
        nextButton.SetActive(false);
    }
}
