/*
 * Builds every scene's object graph in code, wiring components, fields and button listeners as a
 * scene file would. Register stores the server address and gives each builder to Player under a
 * scene name. The builders share small helpers that create objects, labels, buttons, dialogs and
 * prefabs, and every service endpoint is built from the stored address. The three level-playing
 * scenes call Play first, because it creates the GUI manager, hints, setting menu and puzzle clip,
 * and the later steps look these up by type or name. Zone levels come from the zones table, while
 * online and multiplayer tables are templates that are filled at runtime.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The scenes, built as the engine would load them: 0 Main_Menu, 1 and 2 the zones, 3 Online_Scene,
/// 4 MultiPlayer_Scene. What is not wired here gets a placeholder from the engine stand-in.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// A data.json file beside the application's base directory. Program passes it to the server
    /// when GAME_DATA is not set.
    /// </summary>
    public static string DefaultData => Path.Combine(AppContext.BaseDirectory, "data.json");
    /// <summary>The tile alphabet: index 0 is the blocked cell, then one tile per letter (the tables' Cells index it).</summary>
    public const string Alphabet = "ابپتثجچحخدذرزژسشصضطظعغفقکگلمنوهی";
    /// <summary>
    /// Four captions that MainMenu assigns to DBLoad.linkedNoteButtonText.
    /// </summary>
    static readonly string[] notes = { "نصب", "مشاهده", "عضویت", "امتیاز" };

    // zone levels: answers (space between words), clues ('|' between), tiles (letters; '#' a blocked cell)
    static readonly (string answers, string clues, string tiles)[][] zones =
    {
        new[] { ("گل", "گیاهی با گلبرگ", "گلد"), ("سر دل", "بالای تن|جای مهر", "سردل#"), ("باد", "هوای روان", "دابر"),
                ("کتاب", "برای خواندن", "باکت#"), ("شیر شمع", "شاه جنگل|روشنی می دهد", "شیرمع") },
        new[] { ("پدر", "بابا", "درپ"), ("مادر", "مامان", "رادم#") },
    };

    /// <summary>
    /// The server address with no trailing slash, set by Register. Services and Multiplayer build
    /// every URL by appending a path to it, so Register must run before any scene builder. Program
    /// calls it before Player.Boot.
    /// </summary>
    static string server;

    /// <summary>
    /// The scenes are registered in the order their summary numbers them. Each zone lambda captures
    /// its index into zones, so Zone_02 builds from zones[1].
    /// </summary>
    public static void Register(string serverUrl)
    {
        // TrimEnd removes every trailing slash, so an address ending in "/" followed by
        // "/api/grid" does not produce a double slash.
        server = serverUrl.TrimEnd('/');
        Player.AddScene("Main_Menu", MainMenu);
        Player.AddScene("Zone_01", () => Zone(0));
        Player.AddScene("Zone_02", () => Zone(1));
        Player.AddScene("Online_Scene", Online);
        Player.AddScene("MultiPlayer_Scene", Multiplayer);
    }

    // ---- helpers ----
    static GameObject Obj(string name, GameObject parent = null, bool active = true, params Type[] types)
    {
        var go = new GameObject(name, types);
        if (parent != null) go.transform.SetParent(parent.transform);
        if (!active) go.SetActive(false);
        return go;
    }
    /// <summary>
    /// Creates a fresh object that holds a single component of type T and returns that component
    /// rather than the object.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component => Obj(name, parent, active).AddComponent<T>();
    static Text Label(string name, GameObject parent, string text = "") { var t = Add<Text>(name, parent); t.text = text; return t; }
    static TextMesh Mesh(string name, GameObject parent) => Add<TextMesh>(name, parent);
    /// <summary>
    /// Listeners are added in argument order, and the click calls them in that order. Tutorial2
    /// relies on this to run a hint before NextStep.
    /// </summary>
    static Button Btn(string name, GameObject parent, params UnityAction[] actions)
    {
        var b = Add<Button>(name, parent);
        foreach (var a in actions) b.onClick.AddListener(a);
        return b;
    }
    /// <summary>
    /// Registers a call to SetActive on target with the given flag, naming the method by string. It
    /// returns the same button so calls can chain. ClosePicture uses this to hide its panel and
    /// then show the menu.
    /// </summary>
    static Button Show(this Button b, GameObject target, bool active) { b.onClick.AddListener(target, "SetActive", active); return b; }
    /// <summary>
    /// The object is passed to Player.MakePrefab. This builder uses it for templates such as tiles,
    /// puzzles, the chest, effects and leaderboard rows.
    /// </summary>
    static GameObject Prefab(string name, params Type[] types) { var go = new GameObject(name, types); Player.MakePrefab(go); return go; }
    static GameObject Animated(string name) => Prefab(name, typeof(Animator));
    /// <summary>
    /// Passes each named field of c to Player.LeaveUnset. It is used for fields this builder does
    /// not fill, such as nextZoneButton in the last zone.
    /// </summary>
    static void Unset(Component c, params string[] fields) { foreach (var f in fields) Player.LeaveUnset(c, f); }

    /// <summary>A dialog: the box with its text and its next button.</summary>
    static (GameObject box, TextMesh text, GameObject next) Dialog(string name, GameObject parent, UnityAction next)
    {
        // The box starts inactive, with an Image child named BlackBox. The tuple order (box, text,
        // next) matches the deconstruction into dialogBox, Dialog and nextButton at each call
        // site.
        var box = Obj(name, parent, false);
        Add<Image>("BlackBox", box);
        return (box, Mesh("Text", box), Btn("Next", box, next).gameObject);
    }

    /// <summary>
    /// Builds the ServicesManager, its error and loading screens, and an OnlineErrorHandler.
    /// MainMenu and Online each call this, so each of those scenes gets its own instances.
    /// </summary>
    static void Services()
    {
        var services = Add<ServicesManager>("ServicesManager");
        // Reflection gives every public string field whose name ends in "URL" a default of server
        // + "/api/" + the name with "URL" removed. For example, a field fooURL becomes
        // server/api/foo.
        foreach (var f in typeof(ServicesManager).GetFields().Where(f => f.Name.EndsWith("URL") && f.FieldType == typeof(string)))
            f.SetValue(services, server + "/api/" + f.Name.Replace("URL", ""));
        // These assignments run after the loop so they override its defaults. For example,
        // getDayURL would otherwise get /api/getDay and RegisterURL /api/Register.
        services.gridURL = server + "/api/grid";
        services.getDayURL = server + "/api/day";
        services.RegisterURL = server + "/api/register";
        services.recoverAccountURL = server + "/api/recover";
        services.createBackUpURL = server + "/api/backup";
        services.notificationURL = server + "/api/notifications";
        // Ends with "/" and so serves as a prefix rather than a full endpoint.
        services.pictureLocationURL = server + "/api/pictures/";
        services.connectionProbeURL = server + "/api/day";
        var handler = Add<OnlineErrorHandler>("OnlineErrorHandler");
        services.errorScreen = Obj("ErrorScreen", null, false);
        // The error screen's two buttons call the handler's TryAgain and DontTry. Both screens
        // start inactive.
        Btn("TryAgain", services.errorScreen, handler.TryAgain);
        Btn("DontTry", services.errorScreen, handler.DontTry);
        services.loadingScreen = Obj("Loading", null, false);
    }

    static void Sound(GameObject parent)
    {
        // A single object carries the audio source, the sound manager, the renderer and the icon
        // changer. The click below reaches both behaviours through GetComponent on it.
        var sound = Obj("SoundButton", parent, true, typeof(AudioSource), typeof(SoundManager), typeof(SpriteRenderer), typeof(SoundIconChanger));
        var changer = sound.GetComponent<SoundIconChanger>();
        changer.muteIcon = new Sprite { name = "mute" };
        changer.playIcon = new Sprite { name = "play" };
        // Mute runs first and the icon change second, in the order they are added.
        sound.AddComponent<Button>().onClick.AddListener(sound.GetComponent<SoundManager>().MuteMusic);
        sound.GetComponent<Button>().onClick.AddListener(changer.ChangeSoundIcon);
    }

    /// <summary>
    /// Builds a shop controller whose inactive window holds seven package buttons, PN_01 to PN_07.
    /// Each button calls TryToBuyPackage with its own name. When parent is null, the controller
    /// sits at the root.
    /// </summary>
    static Shop Shop(GameObject parent, GameObject overSetting)
    {
        var controller = Obj("ShopController", parent);
        var shop = controller.AddComponent<Shop>();
        shop.ShopWindow = Obj("ShopWindow", controller, false);
        shop.overSetting = overSetting;
        var packs = shop.ShopWindow.AddComponent<Shop_Packages>();
        var prices = new[] { 1000, 3500, 5000, 20000, 50000, 150000, 0 };
        // Shop_Packages gets only the first five prices. The sixth and seventh, 150000 and 0,
        // appear only as label text.
        packs.price = prices.Take(5).ToArray();
        packs.discountBanner = new GameObject[5]; packs.discount = new Text[5]; packs.offPrice = new Text[5];
        for (int i = 0; i < 7; i++)
        {
            var pack = Btn("PN_0" + (i + 1), shop.ShopWindow).gameObject;
            pack.GetComponent<Button>().onClick.AddListener(packs, "TryToBuyPackage", "PN_0" + (i + 1));
            Label("Price", pack, prices[i].ToString());
            // Only the first five packages get a discount banner with percent and off-price
            // labels. The three arrays have five slots, so index 5 and 6 skip this and stay in
            // range.
            if (i >= 5) continue;
            packs.discountBanner[i] = Obj("Discount", pack, false);
            packs.discount[i] = Label("Percent", packs.discountBanner[i]);
            packs.offPrice[i] = Label("OffPrice", packs.discountBanner[i]);
        }
        Btn("CloseShop", shop.ShopWindow, shop.DoNotShowShopWindow);
        return shop;
    }

    // ---- 0: the main menu ----
    static void MainMenu()
    {
        // The key and IV come from GameServer.Server, so the client decrypts what the server
        // encrypts. EncDec.Awake destroys an older instance's object and keeps the new one across
        // scene loads.
        var encDec = Add<EncDec>("EncDec");
        encDec.key = GameServer.Server.Key;
        encDec.iv = GameServer.Server.IV;
        Obj("GameAttribute", null, true, typeof(GameAttribute), typeof(TaplighADV));
        Services();
        var levels = Add<LevelManager>("LevelManager");
        var dbLoad = Add<DBLoad>("DBLoad");
        var discounts = Add<DiscountAnnouncer>("DiscountAnnouncer");
        // Registration starts inactive. Buttons further down activate it before they call its
        // methods.
        var registration = Add<Regisrtration>("Regisrtration", null, false);
        levels.registerForm = registration.gameObject;

        var menu = Obj("MainMenu");
        // The chained assignment gives DBLoad and Registration the same menu object. The same
        // pattern at 180, 207 and 230 shares the banner and panels between them.
        dbLoad.mainMenu = registration.mainMenu = menu;
        // ShowTotalCoin and a Text share one object.
        Add<ShowTotalCoin>("Coins", menu).gameObject.AddComponent<Text>();
        Btn("Play", menu, levels.LoadLastZone);
        Btn("Online", menu, levels.LoadOnlineLevel);
        Btn("Multiplayer", menu, levels.LoadMultiplayerLevel);
        Btn("FreeCoins", menu, dbLoad.ShowFreeCoinPanel);
        Btn("Account", menu, dbLoad.ShowNofificationPanel);
        Btn("Messages", menu, dbLoad.ShowOldMessages);
        Sound(menu);

        dbLoad.disscountBanner = registration.discountBanner = Obj("DiscountBanner", null, false);
        discounts.discountTitle = Label("Title", dbLoad.disscountBanner);
        discounts.discountTime = Label("Time", dbLoad.disscountBanner);

        // messages
        dbLoad.blackBox = Obj("BlackBox", null, false);
        dbLoad.notificationBox = Obj("NotificationBox", null, false);
        dbLoad.notificationText = Label("Message", dbLoad.notificationBox);
        dbLoad.nextNoteButton = Btn("NextNote", dbLoad.notificationBox, dbLoad.ShowNextNote).gameObject;
        // The Install button is stored twice, as linkedNoteButton and as installButton, and starts
        // hidden.
        dbLoad.linkedNoteButton = Btn("Install", dbLoad.notificationBox, dbLoad.InstallLinkedNote);
        Label("Text", dbLoad.linkedNoteButton.gameObject);
        dbLoad.installButton = dbLoad.linkedNoteButton.gameObject;
        dbLoad.installButton.SetActive(false);
        dbLoad.linkedNoteButtonText = notes;
        (dbLoad.dialogBox, dbLoad.Dialog, dbLoad.nextButton) = Dialog("DialogBox", null, dbLoad.NextStep);
        // The dialog's Next button starts hidden.
        dbLoad.nextButton.SetActive(false);

        // the picture message
        dbLoad.pictureNotificationPanel = Obj("PicturePanel", null, false);
        dbLoad.notificationPicture = Add<RawImage>("Picture", dbLoad.pictureNotificationPanel);
        dbLoad.notificationAction = Btn("PictureAction", dbLoad.pictureNotificationPanel, dbLoad.NotificationAction);
        Label("Text", dbLoad.notificationAction.gameObject);
        // Closing the picture hides its panel and then shows the menu, in that order.
        Btn("ClosePicture", dbLoad.pictureNotificationPanel).Show(dbLoad.pictureNotificationPanel, false).Show(menu, true);

        // the side panels: free coins, and the account (backup or recovery)
        dbLoad.sidePanel = Obj("SidePanel");
        var freeCoins = Obj("FreeCoinPanel", dbLoad.sidePanel, false);
        dbLoad.freeCoinPanel = registration.freeCoinPanel = freeCoins;
        // The offer component sits on the free-coin panel. The buttons below hand it their objects
        // and coin signs.
        var offer = dbLoad.offer = freeCoins.AddComponent<CheckForFreeCoinOffer>();
        var ad = Btn("Ad", freeCoins, dbLoad.ViewAdvertisement);
        offer.advBottun = ad.gameObject;
        // The timer's text starts inactive, while the coin icon starts active.
        var timer = ad.gameObject.AddComponent<AdvertisementTimer>();
        timer.coinIcon = Obj("CoinIcon", ad.gameObject);
        timer.advTimerText = Add<Text>("Timer", ad.gameObject, false);
        offer.amirzaButton = Btn("Install", freeCoins).gameObject;
        // These buttons pass a fixed string argument by method name: a store link, an application
        // id, or a channel or page name.
        offer.amirzaButton.GetComponent<Button>().onClick.AddListener(dbLoad, "InstallOtherApps", "bazaar://details?id=com.example.Amirza");
        offer.voteBottun = Btn("Vote", freeCoins).gameObject;
        offer.voteBottun.GetComponent<Button>().onClick.AddListener(dbLoad, "VoteToApp", "com.example.wordgame");
        var telegram = Btn("Telegram", freeCoins);
        telegram.onClick.AddListener(dbLoad, "JoinToTelegram", "examplechannel");
        offer.telegramCoinSign = Obj("TelegramCoin", telegram.gameObject);
        var instagram = Btn("Instagram", freeCoins);
        instagram.onClick.AddListener(dbLoad, "JoinToInstagram", "examplegamepage");
        offer.InstagramCoinSign = Obj("InstagramCoin", instagram.gameObject);
        // The coin sign is a child of the Share button, and clicking Share calls
        // intentMessageTelegram.
        offer.telegramShareCoinSign = Obj("ShareCoin", Btn("Share", freeCoins, dbLoad.intentMessageTelegram).gameObject);
        // The Show listener is added first, so the registration object is active before
        // ShowEmailRegPanel runs from the next line.
        offer.emailBottun = Btn("Email", freeCoins).Show(registration.gameObject, true).gameObject;
        offer.emailBottun.GetComponent<Button>().onClick.AddListener(registration.ShowEmailRegPanel);
        Btn("Back", dbLoad.sidePanel, registration.ShowMainMenu);

        var account = Obj("AccountPanel", dbLoad.sidePanel, false);
        dbLoad.notificationPanel = registration.notificationPanel = account;
        // As with Email, each button activates registration before calling CreateBackUp or
        // RequestSecretCode.
        Btn("Backup", account).Show(registration.gameObject, true).onClick.AddListener(registration.CreateBackUp);
        Btn("Recover", account).Show(registration.gameObject, true).onClick.AddListener(registration.RequestSecretCode);

        // the registration forms
        var reg = registration.gameObject;
        // The three forms and the response note all start inactive under the registration object.
        registration.userNameRegForm = Obj("UserNameForm", reg, false);
        registration.userName = Add<InputField>("UserName", registration.userNameRegForm);
        Btn("RegUser", registration.userNameRegForm, registration.RegUser);
        registration.emailRegForm = Obj("EmailForm", reg, false);
        registration.email = Add<InputField>("Email", registration.emailRegForm);
        Btn("SendEmail", registration.emailRegForm, registration.RegEmail);
        Btn("Cancel", registration.emailRegForm, registration.CancelRecovery);
        registration.secretCodeForm = Obj("SecretCodeForm", reg, false);
        registration.secretCode = Add<InputField>("SecretCode", registration.secretCodeForm);
        Btn("SendCode", registration.secretCodeForm, registration.RecoverAccount);
        registration.responseNote = Obj("ResponseNote", reg, false);
        registration.responseTxt = Label("Text", registration.responseNote);
        Btn("OK", registration.responseNote, registration.RemoveResponseNote);
        registration.refrenceDBLoad = dbLoad;

        // The Shop call is evaluated first, so ShopController and OverSetting exist before the
        // Shop button that opens the window.
        Btn("Shop", menu, Shop(menu, Obj("OverSetting", null, false)).ShowShopWindow);
    }


    // ---- what playing a level needs, in a zone and in the online and multiplayer scenes ----
    static GameObject tilePrefab;

    /// <summary>A letter tile: a UI button that adds its letter while the player drags across it.</summary>
    static GameObject Tile(string name, GameObject parent, char letter)
    {
        // Without a parent, the tile becomes a prefab. With one, it is a plain child, as in the
        // zone levels.
        var tile = parent == null ? Prefab(name) : Obj(name, parent);
        // A blocked cell gets only an Image and a ButtonBlocker: no letter, controller or
        // animation.
        if (letter == '#')
        {
            tile.AddComponent<Image>();
            tile.AddComponent<ButtonBlocker>();
            return tile;
        }
        tile.AddComponent<Image>();
        var controller = tile.AddComponent<ButtonController>();
        tile.AddComponent<ButtonAnimation>();
        controller.letter = letter.ToString();
        // LetterImage and the Letter label are children of the tile. The two named sprites are the
        // tile's default and selected looks.
        controller.letterImage = Add<Image>("LetterImage", tile);
        controller.defaultSprite = new Sprite { name = "tile" };
        controller.selectedSprite = new Sprite { name = "tile selected" };
        Label("Letter", tile, letter.ToString());
        return tile;
    }

    /// <summary>The answer rows: a row per answer, a slot per letter.</summary>
    static List<Transform> Rows(GameObject puzzle, IEnumerable<int> lengths)
    {
        // For each length n, a row RowN gets n slots of 60 by 60 under a shared Rows object.
        // Lengths 2 and 2 give Row1 and Row2, each holding Slot1 and Slot2.
        var rows = Obj("Rows", puzzle);
        return lengths.Select((n, i) =>
        {
            var row = Obj("Row" + (i + 1), rows);
            for (int j = 0; j < n; j++) Obj("Slot" + (j + 1), row).GetComponent<RectTransform>().sizeDelta = new Vector2(60, 60);
            return row.transform;
        }).ToList();
    }

    static WordController Puzzle(string name, string answers, string clues)
    {
        var puzzle = Prefab(name);
        var words = puzzle.AddComponent<WordController>();
        // Answers split on spaces and clues on '|', one entry per word. Given an empty string,
        // Split returns one empty entry, which is why Templates clears both lists.
        words.answerWord = answers.Split(' ').ToList();
        words.hintSentence = clues.Split('|').ToList();
        words.progressTextLable = Label("Progress", puzzle);
        return words;
    }

    /// <summary>A table template for online and multiplayer tables: eight letter places and four rows, filled by SetupOnlineLevel.</summary>
    static GameObject[] Templates()
    {
        // The Blocked tile is prepended, so index 0 is the blocked cell and Alphabet[i] lands at i
        // + 1, matching the index that tables' Cells use.
        var letters = Alphabet.Select(c => Tile("Tile_" + c, null, c)).Prepend(Tile("Blocked", null, '#')).ToArray();
        // Six templates are made, for k from 0 to 5, with tableSize k + 2, giving 2 to 7. These
        // are the same sizes Online builds buttons for. Online and Multiplayer each build their
        // own set.
        return Enumerable.Range(0, 6).Select(k =>
        {
            var words = Puzzle("Table" + (k + 1), "", "");
            words.answerWord.Clear(); words.hintSentence.Clear();
            var setup = words.gameObject.AddComponent<SetupOnlineLevel>();
            setup.tableSize = k + 2;
            setup.lettersPrefab = letters;
            var places = Obj("Tiles", words.gameObject);
            // Eight letter places, P1 to P8, and four answer rows of eight slots each, whatever
            // the table size.
            setup.letterPlaces = Enumerable.Range(1, 8).Select(i => Obj("P" + i, places)).ToArray();
            words.answerPlace = Rows(words.gameObject, new[] { 8, 8, 8, 8 });
            return words.gameObject;
        }).ToArray();
    }

    /// <summary>The objects a level is played with; returns the object that holds the levels.</summary>
    static GameObject Play(LevelManager levels, string scroll = "Scroll_View")
    {
        // Creates the objects that later steps find by type or name, such as GUI_Manager, Hints,
        // SettingMenu and PuzzleClip, so Play must run before the tutorials and before
        // Multiplayer's Player.Find call.
        var gui = Add<GUI_Manager>("GUI_Manager");
        gui.levelManager = levels;
        // Online uses the returned scroll object as gui.levelSprites, and Multiplayer names it
        // "Tables".
        gui.scrollMenu = Obj(scroll);
        gui.scrollMenu.AddComponent<ScrollRect>();
        gui.settingMenu = Obj("SettingMenu");
        gui.notesPanel = Obj("Notes", null, false);
        gui.blockImage = new Sprite { name = "block" };
        gui.backButton = Btn("Back", null);
        var clip = Obj("PuzzleClip");
        Add<PuzzelContainer>("PuzzelContainer");
        Add<PressedOrNo>("PressedOrNo");
        Add<LevelStartAnimation>("LevelStartAnimation").gameObject.AddComponent<Animator>();
        var hints = Add<Hints>("Hints");
        // Hints gets the GameController tag.
        hints.tag = "GameController";
        hints.notes = Label("Notes", gui.notesPanel);
        // One prefab per alphabet letter, each with a HintLetter holding that letter and a
        // matching label.
        hints.alphabet = Alphabet.Select(c => { var h = Prefab("Hint_" + c, typeof(HintLetter)); h.GetComponent<HintLetter>().letterName = c.ToString(); Label("Letter", h, c.ToString()); return h; }).ToList();
        var bar = Obj("HintBar", clip);
        Btn("HintLetter", bar, hints.FindLetter);
        Btn("HintWord", bar, hints.FindWord);
        Btn("HintClue", bar, hints.ShowSentence);
        var particles = Add<ParticleManager>("ParticleManager");
        particles.currentLevelParticle = Prefab("CurrentLevelEffect");
        particles.openLevelParticle = Prefab("OpenLevelEffect");
        particles.winParticle = Prefab("WinEffect", typeof(DelayDestroy));
        // The three effect prefabs are set, while the three fields with the _P suffix are left
        // unset.
        Unset(particles, "currentLevel_P", "openLevel_P", "win_P");
        var reward = Add<RewardAnimation>("RewardAnimation");
        reward.levelManager = levels;
        reward.totalCoin = Add<ShowTotalCoin>("Coins");
        reward.totalCoin.gameObject.AddComponent<Text>();
        reward.fa_Reward = Add<FA_Reward>("FA_Reward");
        reward.fa_Reward.levelReward = Obj("LevelReward", null, false);
        Sound(gui.settingMenu);
        // The assignment inside the argument gives the GUI manager and the shop the same
        // OverSetting object. The shop controller sits at the root.
        Btn("Shop", gui.settingMenu, Shop(null, gui.overSetting = Obj("OverSetting", null, false)).ShowShopWindow);
        return gui.scrollMenu;
    }

    // ---- 1, 2: the zones ----
    static void Zone(int zone)
    {
        // A zone's first level number is one more than the level count of all earlier zones. Zone
        // 0 gives first 1 and count 5, and zone 1 gives first 6 and count 2.
        int first = zones.Take(zone).Sum(z => z.Length) + 1, count = zones[zone].Length;
        var levels = Add<LevelManager>("LevelManager");
        levels.tag = "LevelController";
        // For zone 1, lastLevelInZone is 2 and totalLevelInZone is 6 + 2 = 8. For zone 0 they are
        // 5 and 6.
        levels.lastLevelInZone = count;
        levels.totalLevelInZone = first + count;
        // One camera position per level, 0.05 apart: 0, 0.05, 0.1 and so on.
        levels.cameraLevelPos = Enumerable.Range(0, count).Select(i => i * 0.05f).ToArray();
        levels.eligibleForRewardPack = true;
        // The four reward-pack arrays line up by index. At level 3 the pack gives 150 coins and a
        // brain value that goes from 20 to 26.
        levels.rewardPackAtLevel = new[] { 3 };
        levels.rewardPackCoin = new[] { 150 };
        levels.rewardPackBrainBefor = new[] { 20f };
        levels.rewardPackBrainAfter = new[] { 26f };
        var pack = levels.gameObject.AddComponent<PackReward>();
        pack.rewardChest = Prefab("Chest", typeof(DestroyOnclick));
        Obj("Box", pack.rewardChest);
        var amount = Obj("Reward", pack.rewardChest);
        Mesh("Amount", amount); Obj("Icon", amount); Mesh("Brain", Obj("BrainSize", amount));
        Mesh("Total", Obj("TotalCoins", pack.rewardChest));
        Btn("CloseChest", pack.rewardChest, pack.rewardChest.GetComponent<DestroyOnclick>().DestroyNow);
        pack.blackBox = Prefab("ChestBlackBox");
        Obj("Panel");
        levels.lastLevelSign = Obj("LastLevelSign");
        Btn("Menu", null, levels.LoadMainMenu);
        // Only a zone with a later zone gets a locked next-zone button. The last zone marks the
        // field unset. Only zones after the first get a previous-zone button.
        if (zone + 1 < zones.Length) levels.nextZoneButton = Zone(Btn("NextZone", null, levels.LoadNextZone));
        else Unset(levels, "nextZoneButton");
        if (zone > 0) levels.previousZoneButton = Btn("PreviousZone", null, levels.LoadPreviousZone).gameObject;

        var scroll = Play(levels);
        // The tutorials come after Play because they look up GUI_Manager, Hints and SettingMenu.
        var tutorial1 = Tutorial1();
        var tutorial2 = Tutorial2();
        var container = Obj("LevelContainer", scroll);
        container.tag = "LevelContainer";
        for (int i = 0; i < count; i++)
        {
            var (answers, clues, tiles) = zones[zone][i];
            var words = Puzzle("Puzzle" + (first + i), answers, clues);
            var tileRow = Obj("Tiles", words.gameObject);
            // A '#' makes a blocked tile named X, and every other letter makes T plus its
            // position. For example, "سردل#" gives T1 to T4 and X.
            for (int t = 0; t < tiles.Length; t++) Tile(tiles[t] == '#' ? "X" : "T" + (t + 1), tileRow, tiles[t]);
            // Row lengths come from the answer words. "سر دل" gives two rows of two slots.
            words.answerPlace = Rows(words.gameObject, answers.Split(' ').Select(a => a.Length));

            var level = Zone(Btn("Level" + (first + i), container));
            Obj("Pos", level);
            // Level buttons are spaced 100 units apart along x.
            level.transform.localPosition = new Vector3(100 * i, 0);
            var assigner = level.AddComponent<PuzzelAsigner>();
            assigner.puzzel = words.gameObject;
            assigner.puzzelNumber = first + i;
            var click = level.GetComponent<Button>().onClick;
            click.AddListener(assigner.AssignPuzzel);
            // The lambda reads PuzzelContainer.refrence when the click happens, not while the
            // scene is being built. It runs after AssignPuzzel has handed over this level's
            // puzzle.
            click.AddListener(() => PuzzelContainer.refrence.InstantiatePuzzel());
            // The tutorials are tied to global level numbers 1 and 5, which both fall in zone 0 (5
            // is first 1 + i 4). Zone 1 still builds both tutorials, but no click starts them.
            if (first + i == 1) click.AddListener(tutorial1.StartTutorial);
            if (first + i == 5) click.AddListener(tutorial2.StartTutorial);
        }
        Btn("Restart", null, () => PuzzelContainer.refrence.RestartPuzzel());
    }

    /// <summary>A level or zone button: locked until the map opens it.</summary>
    static GameObject Zone(Button button)
    {
        // The button is disabled and starts locked. An Image and a SpriteRenderer are added to its
        // object.
        button.enabled = false;
        button.gameObject.AddComponent<Image>();
        button.gameObject.AddComponent<SpriteRenderer>();
        return button.gameObject;
    }

    static Tutorial_01 Tutorial1()
    {
        var tutorial = Add<Tutorial_01>("Tutorial_01");
        var dialog = Dialog("TutorialDialog", tutorial.gameObject, tutorial.NextStep);
        (tutorial.dialogBox, tutorial.Dialog, tutorial.nextButton) = dialog;
        tutorial.blackBox = Obj("TutorialBlackBox", tutorial.gameObject, false);
        // Finished calls GUI_Manager.CloseLevel and starts hidden.
        tutorial.finished_Button = Btn("Finished", tutorial.gameObject, UnityEngine.Object.FindObjectOfType<GUI_Manager>().CloseLevel).gameObject;
        tutorial.finished_Button.SetActive(false);
        tutorial.tutorialAnimation_01 = Animated("Guide");
        tutorial.tutorialAnimation_02 = Animated("Finger");
        tutorial.tutorialAnimation_03 = Animated("WellDone");
        tutorial.settingWindow = Player.Find("SettingMenu");
        return tutorial;
    }

    static Tutorial_02 Tutorial2()
    {
        var tutorial = Add<Tutorial_02>("Tutorial_02");
        (tutorial.dialogBox, tutorial.Dialog, tutorial.nextButton) = Dialog("HintsDialog", tutorial.gameObject, tutorial.NextStep);
        tutorial.blackBox = Obj("HintsBlackBox", tutorial.gameObject, false);
        Add<Image>("Fill", tutorial.blackBox);
        tutorial.hakim_Animation = Animated("Guide");
        tutorial.finger_Animation = Animated("Finger");
        tutorial.settingWindow = Player.Find("SettingMenu");
        // the tutorial's own hint buttons: each tries its hint and goes on
        var hints = UnityEngine.Object.FindObjectOfType<Hints>();
        // Each hint button runs its Hints method first and then advances the tutorial. All four
        // start hidden.
        tutorial.hint_01 = Btn("TryLetter", tutorial.gameObject, hints.FindLetter, tutorial.NextStep).gameObject;
        tutorial.hint_02 = Btn("TryClue", tutorial.gameObject, hints.ShowSentence, tutorial.NextStep).gameObject;
        // CloseClue advances the tutorial and then hides the notes panel that Play created.
        tutorial.close_Hint_02_Button = Btn("CloseClue", tutorial.gameObject, tutorial.NextStep).Show(UnityEngine.Object.FindObjectOfType<GUI_Manager>().notesPanel, false).gameObject;
        tutorial.hint_03 = Btn("TryWord", tutorial.gameObject, hints.FindWord, tutorial.NextStep).gameObject;
        foreach (var b in new[] { tutorial.hint_01, tutorial.hint_02, tutorial.close_Hint_02_Button, tutorial.hint_03 }) b.SetActive(false);
        return tutorial;
    }

    // ---- 3: the online tables ----
    static void Online()
    {
        Services();
        var levels = Add<LevelManager>("LevelManager");
        levels.tag = "LevelController";
        // Marks this LevelManager as online. The zone fields such as lastLevelInZone are not set
        // here.
        levels.isOnlinelevel = true;
        var gui = Add<OnlineGUI>("OnlineGUI");
        gui.profile = Obj("Profile");
        Label("Name", gui.profile);
        gui.rank = Obj("Rank");
        // The same Score label serves as the rank text in OlineScoreAndGift.
        var rank = Label("Score", gui.rank, "0");
        var tables = Play(levels);
        gui.levelSprites = tables;
        var allSolved = Obj("AllSolved", null, false);
        Obj("Tutorial_Online", null, true, typeof(Tutorial_Online)).GetComponent<Tutorial_Online>().fullSolvedAnimation = allSolved;
        // Closing shows the profile and the rank, then hides the all-solved panel.
        Btn("CloseAllSolved", allSolved, gui.ShowProfile, gui.ShowRank).Show(allSolved, false);
        var score = Add<OlineScoreAndGift>("OlineScoreAndGift");
        score.cupAnimator = score.gameObject.AddComponent<Animator>();
        score.score = Label("Points", score.gameObject);
        score.rank = rank;
        score.animatedGiftBox = Prefab("GiftBox");
        Mesh("Coins", Obj("CoinIndicator", score.animatedGiftBox));

        var board = Add<LeaderBoard>("LeaderBoard");
        // One inactive panel is shared by the OnlineGUI and the LeaderBoard. Each board button and
        // the profile's LeaderBoard button act on it.
        gui.leaderBoard = board.leaderBoardPanel = Obj("LeaderBoardPanel", null, false);
        board.leaderBoardParent = Obj("Rows", board.leaderBoardPanel).transform;
        // A prefab row with rank, name and score labels and an inactive shadow, which fills the
        // Rows parent.
        board.placeTemplate = Prefab("Place", typeof(UserInLeaderBoard));
        var place = board.placeTemplate.GetComponent<UserInLeaderBoard>();
        place.userRank = Label("Rank", board.placeTemplate);
        place.userName = Label("Name", board.placeTemplate);
        place.userScore = Label("Score", board.placeTemplate);
        place.shadow = Obj("Shadow", board.placeTemplate, false);
        Btn("Total", board.leaderBoardPanel, board.ShowTotalBoard);
        Btn("Weekly", board.leaderBoardPanel, board.ShowWeeklyBoard);
        Btn("Monthly", board.leaderBoardPanel, board.ShowMonthlyBoard);
        Btn("CloseBoard", board.leaderBoardPanel, board.DoNotShowLeaderBoard);
        Btn("LeaderBoard", gui.profile, board.ShowLeaderBoard);

        var ad = Add<OnlineAvd>("OnlineAvd");
        ad.preLoadLevel = Obj("PreLoadLevel", null, false, typeof(Animator));
        ad.advButton = Btn("AdButton", null, ad.ViewAdvertisement).gameObject;
        ad.advButton.SetActive(false);
        ad.blackBox = Obj("AdBlackBox", null, false);
        (ad.dialogBox, ad.Dialog, ad.nextButton) = Dialog("AdDialog", null, ad.ShowPreLoadLevel);
        // Next keeps the ShowPreLoadLevel listener from Dialog and then hides the dialog box and
        // the black box, in that order.
        ad.nextButton.GetComponent<Button>().Show(ad.dialogBox, false).Show(ad.blackBox, false);

        var templates = Templates();
        var container = Obj("LevelContainer", tables);
        container.tag = "LevelContainer";
        // Six table buttons, sizes 2 to 7, each starting locked. Every button carries all six
        // templates, its own size, and the shared ad button.
        for (int size = 2; size <= 7; size++)
        {
            var table = Zone(Btn("Table" + size, container));
            var assigner = table.AddComponent<PuzzelAsigner>();
            assigner.puzzelNumber = size;
            var manager = table.AddComponent<OnlineLevelManager>();
            manager.onlineGUI = gui;
            manager.tableTemplates = templates;
            manager.tableSize = size;
            table.AddComponent<OnlineFreeCoinOffer>().advButton = ad.advButton;
            // On click: hide the ad button, check the free-coin offer, assign the puzzle, then
            // instantiate it through PuzzelContainer.refrence.
            var click = table.GetComponent<Button>().onClick;
            click.AddListener(ad.HideAdvButton);
            click.AddListener(table.GetComponent<OnlineFreeCoinOffer>().CheckForAdv);
            click.AddListener(assigner.AssignPuzzel);
            click.AddListener(() => PuzzelContainer.refrence.InstantiatePuzzel());
        }
    }

    // ---- 4: multiplayer ----
    static void Multiplayer()
    {
        // This scene builds no ServicesManager. Its own service object takes paths under /multi,
        // while the connection probe uses the same /api/day endpoint as Services.
        var handler = Add<OnlineErrorHandler>("OnlineErrorHandler");
        var services = Add<ServiceManagerMulti>("ServiceManagerMulti");
        // getProfileURL lives on a separate ServiceAddress instance created here, not on the
        // service object itself.
        services._path = ScriptableObject.CreateInstance<ServiceAddress>();
        services._path.getProfileURL = server + "/multi/profile";
        services.registerProfileURL = server + "/multi/registerProfile";
        services.getGameProfileURL = server + "/multi/gameProfile";
        services.friendRequestURL = server + "/multi/friendRequest";
        services.friendResponseURL = server + "/multi/friendResponse";
        services.createBackUPURL = server + "/multi/backup";
        services.recoverGameURL = server + "/multi/recover";
        services.setGameResultURL = server + "/multi/gameResult";
        services.signalRURL = server + "/signalr";
        services.connectionProbeURL = server + "/api/day";
        services.errorScreen = Obj("ErrorScreen", null, false);
        // The multiplayer error screen gets only a DontTry button.
        Btn("DontTry", services.errorScreen, handler.DontTry);
        var levels = Add<LevelManager>("LevelManager");
        Play(levels, "Tables");

        var ui = Add<Multiplyer_UI>("Multiplyer_UI");
        ui.friendsIcon = Enumerable.Range(0, 4).Select(i => new Sprite { name = "icon" + i }).ToArray();
        // Builds an inactive list under the UI, with an inactive row template holding Icon and
        // Name, plus a Show button on the UI object. The template is returned through the out
        // parameter.
        GameObject List(string name, string row, UnityAction show, out GameObject template)
        {
            var list = Obj(name, ui.gameObject, false);
            template = Obj(row, Obj("Rows", list), false);
            Add<Image>("Icon", template);
            Label("Name", template);
            Btn("Show" + name, ui.gameObject, show);
            return list;
        }
        ui.friendList = List("FriendsList", "FriendRow", ui.ShowFriendList, out ui.friendRowTmp);
        ui.frienRequestList = List("FriendRequestsList", "RequestRow", ui.ShowFriendRequestList, out ui.frienRequestRowTmp);
        // Passing true includes inactive objects, which is needed because the row template is
        // inactive. At this point the Name label is the row's only Text.
        var name = ui.frienRequestRowTmp.GetComponentInChildren<Text>(true);
        // Accept and Deny pass that Name label to their method by name.
        Btn("Accept", ui.frienRequestRowTmp).onClick.AddListener(ui, "AcceptFriendRequest", name);
        Btn("Deny", ui.frienRequestRowTmp).onClick.AddListener(ui, "DenyFriendRequest", name);
        ui.sentFrienRequestList = List("SentRequestsList", "SentRow", ui.ShowSentFriendRequestList, out ui.sentFriendRequestRowTmp);
        ui.openTablesList = List("OpenTables", "TableRow", ui.ShowOpenTables, out ui.openedTableRow);
        // Each open-table row sets up its level from a fresh set of templates and the PuzzleClip
        // that Play created.
        var setup = ui.openedTableRow.AddComponent<SetupMultiplyerLevel>();
        setup.puzzleClip = Player.Find("PuzzleClip");
        setup.levelTemplates = Templates();
        ui.openedTableRow.AddComponent<Button>().onClick.AddListener(setup.SetupLevel);
        ui.addFriendForm = Obj("AddFriendForm", ui.gameObject, false);
        ui.friendRequestField = Add<InputField>("FriendName", ui.addFriendForm);
        Btn("SendRequest", ui.addFriendForm, ui.SendFriendRequest);
        Btn("AddFriend", ui.gameObject, ui.ShowAddFriendForm);
        Btn("RankedMatch", ui.gameObject, services.RequestRankedMatch);
        ui.rankedMatchWaitingScreen = Obj("Waiting", ui.gameObject, false);
        ui.rankedMatchReadyScreen = Obj("MatchReady", ui.gameObject, false);
        foreach (var side in new[] { "Player", "Opponent" })
        {
            var field = Obj(side, ui.rankedMatchReadyScreen);
            Add<Image>("Icon", field);
            Label("Name", field);
        }
        // GetChild relies on creation order: Player is child 0 and Opponent is child 1.
        ui.playerDetailsField = ui.rankedMatchReadyScreen.transform.GetChild(0).gameObject;
        ui.opponentDetailsField = ui.rankedMatchReadyScreen.transform.GetChild(1).gameObject;
        // Closing only hides the ready screen.
        Btn("CloseReady", ui.rankedMatchReadyScreen).Show(ui.rankedMatchReadyScreen, false);
    }
}
