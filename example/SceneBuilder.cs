/*
 * Builds the whole scene in code before the first frame. It first sets global state: the
 * player-prefs file, the app's identity, reachability, screen size and the settings address. It
 * then makes one root object per manager and puts every screen under a Canvas root, with the child
 * objects, sprites and button listeners the screen scripts expect. Every root is created inactive
 * and collected in roots, and the final loop activates them only after all fields and children are
 * set. The screens go to ScreenManager as one array, the same array Host's Find and Show walk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene as the engine loads it: one object per manager, the screens with the
/// children and fields their scripts look up, and the buttons wired to their handlers. Objects are
/// activated once their fields are set, so Awake sees them.
/// </summary>
public static class SceneBuilder
{
    /// <summary>
    /// Every object made by Root, in creation order; the last loop of Build activates exactly
    /// these, so an object not made through Root or Child would stay out of the scene.
    /// </summary>
    private static readonly List<GameObject> roots = new List<GameObject>();

    public static void Build(string playerPrefsFile)
    {
        EnginePlayer.EndScene();
        // Cleared after the previous scene is ended, so a second Build activates only its own
        // roots.
        roots.Clear();
        // PlayerPrefs is pointed at the given file before any script can read it; Program passes
        // playerprefs.json from the working directory.
        PlayerPrefs.UseFile(playerPrefsFile);
        Application.dataPath = AppContext.BaseDirectory;
        Application.identifier = "com.example.photogame";
        Application.version = "1.0";
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Screen.width = 1440;
        Screen.height = 2560;
        // Points RestAPI at a file path under the base directory, server/settings.json, instead of
        // a web address.
        RestAPI.SharedInstance().serverUrl = Path.Combine(AppContext.BaseDirectory, "server", "settings.json");

        Root("Main Camera").AddComponent<Camera>();
        Root("EventSystem").AddComponent<EventSystem>();
        Root("PlayStore").AddComponent<PlayStore>();
        // The configuration is set while GameUtility's object is still inactive, so it is in place
        // before the object is activated.
        Root("GameUtility").AddComponent<GameUtility>().gameConfiguration = Defaults();
        Root("LevelManager").AddComponent<LevelManager>();
        AudioManager audioManager = Root("AudioManager").AddComponent<AudioManager>();
        // Both audio sources sit on the AudioManager's own object and are assigned to its fields
        // before it is activated.
        audioManager.bgmAudioSource = audioManager.gameObject.AddComponent<AudioSource>();
        audioManager.clipAudioSource = audioManager.gameObject.AddComponent<AudioSource>();
        Root("Main").AddComponent<Main>();
        Root("UnityMainThreadDispatcher").AddComponent<UnityMainThreadDispatcher>();
        Root("PlatformDialog").AddComponent<PlatformDialog>();
        Root("FacebookManager").AddComponent<FacebookManager>();
        Root("SetupResolution").AddComponent<SetupResolution>();
        Root("AssetBundleLoader").AddComponent<AssetBundleLoader>();

        VungleController vungle = Root("VungleController").AddComponent<VungleController>();
        vungle.androidAppId = "vungle-app-id";
        ChartboostController chartboost = Root("ChartboostController").AddComponent<ChartboostController>();
        Root("Chartboost").AddComponent<Chartboost>();
        AdmobController admob = Root("AdmobController").AddComponent<AdmobController>();
        admob.bannerAdsOnBootup = true;
        // Only the Android ids are filled in, for AdMob as for Vungle and Audience Network.
        admob.androidBannerId = "admob-banner-id";
        admob.androidInterstitialId = "admob-interstitial-id";
        admob.androidRewardVideoId = "admob-reward-video-id";
        FBAudienceNetworkController fan = Root("FBAudienceNetworkController").AddComponent<FBAudienceNetworkController>();
        fan.androidInterstitialId = "fan-placement-id";
        AdsService ads = Root("AdsService").AddComponent<AdsService>();
        ads.vungleController = vungle;
        ads.chartboostController = chartboost;
        ads.admobController = admob;
        ads.fbAudienceNetworkController = fan;
        // The arrays keep their order: videos list Vungle first and Audience Network last, and the
        // static list has no Vungle entry.
        ads.adNetworkPriorityVideo = new[] { AdNetwork.VUNGLE, AdNetwork.CHARTBOOST, AdNetwork.ADMOB, AdNetwork.FBAUDIENCE_NETWORK };
        ads.adNetworkPriorityStatic = new[] { AdNetwork.ADMOB, AdNetwork.CHARTBOOST, AdNetwork.FBAUDIENCE_NETWORK };

        Purchaser purchaser = Root("Purchaser").AddComponent<Purchaser>();
        // The same array builds the IAP screen's buttons below, each named by its product id, so
        // adding a product here also adds its button.
        purchaser.products = new[]
        {
            new IAPProduct { id = "coins_500", name = "500 Coins", amount = 500 },
            new IAPProduct { id = "coins_1200", name = "1200 Coins", amount = 1200 }
        };

        // Canvas has no component of its own; every screen object is made as its child, so the
        // screens stay out of the scene until Canvas is activated.
        GameObject canvas = Root("Canvas");
        // ScreenByName returns the first screen whose object has the given name, so these names
        // must differ; Host's paths start with them, as in Game Play/pause_button.
        Root("ScreenManager").AddComponent<ScreenManager>().screens = new BaseScreen[]
        {
            Home(canvas), Level(canvas), GamePlay(canvas), GameOver(canvas), Store(canvas),
            Dialog<PauseScreen>(canvas, "Pause", "paused", ("resume_button", pause => pause.OnResume), ("menu_button", pause => pause.OnMenu)),
            Dialog<CompletedScreen>(canvas, "Completed", "every level is done", ("close_button", completed => completed.CloseDialog)),
            Dialog<LoadingScreen>(canvas, "Loading", "loading"),
            Dialog<WatchVideoScreen>(canvas, "WatchVideo", "watch a video to go on",
                ("video_button", watchVideo => watchVideo.PlayVideo), ("close_button", watchVideo => watchVideo.CloseDialog)),
            Dialog<AppRaterScreen>(canvas, "AppRater", "enjoying the game? write a review",
                ("review_button", appRater => appRater.WriteAReview), ("close_button", appRater => appRater.Close)),
            IAP(canvas, purchaser.products),
            Dialog<PowerScreen>(canvas, "Power", "watch a video to earn more time",
                ("video_button", power => power.PlayVideo), ("close_button", power => power.CloseDialog))
        };

        // Roots are activated in the order Root made them, and only now, after every field and
        // child below them is in place.
        foreach (GameObject root in roots)
        {
            root.SetActive(true);
        }
    }

    /// <summary>
    /// Pack prices rise by 100, from 100 to 500, and each pack holds one more of every power than
    /// the cheaper pack, plus the next power: the Sombero pack sets neither clearHalf nor
    /// skipLevel, and the Cowboy pack sets no skipLevel.
    /// </summary>
    private static GameConfiguration Defaults()
    {
        return new GameConfiguration
        {
            currentLevel = 1,
            coins = 500,
            audioOn = true,
            somberoPack = new StorePack { price = 100, moreTime = 1, freezeTime = 1, name = "Sombero Pack" },
            cowBoyPack = new StorePack { price = 200, moreTime = 2, freezeTime = 2, clearHalf = 1, name = "Cowboy Pack" },
            rangerPack = new StorePack { price = 300, moreTime = 3, freezeTime = 3, clearHalf = 2, skipLevel = 1, name = "Ranger Pack" },
            sherifPack = new StorePack { price = 400, moreTime = 4, freezeTime = 4, clearHalf = 3, skipLevel = 2, name = "Sherif Pack" },
            marshalPack = new StorePack { price = 500, moreTime = 5, freezeTime = 5, clearHalf = 4, skipLevel = 3, name = "Marshal Pack" },
            maxWatchVideoCount = 1,
            appRater = new AppRater { bootupcount = 3, gameovercount = 3, active = true },
            addSettings = new AddSettings()
        };
    }

    private static HomeScreen Home(GameObject canvas)
    {
        HomeScreen home = AddScreen<HomeScreen>(canvas, "Home");
        GameObject screen = home.gameObject;
        Label(screen, "Title", "photo game");
        AddButton(screen, "play_button", home.OnPlayClicked);
        // The audio button's Anim child carries an Animator, whose bool parameters Host's Show
        // prints as on or off.
        Child(AddButton(screen, "audio_button", home.OnAudioClick).gameObject, "Anim").AddComponent<Animator>();
        AddButton(screen, "store_button", home.OnStoreClicked);
        AddButton(screen, "rate_button", home.OnRateClick);
        AddButton(screen, "leaderboard_button", home.OnLeaderboardClick);
        AddButton(screen, "achievements_button", home.OnAchievementsClick);
        return home;
    }

    private static LevelScreen Level(GameObject canvas)
    {
        LevelScreen level = AddScreen<LevelScreen>(canvas, "Level");
        GameObject screen = level.gameObject;
        level.startText = Label(screen, "Start", "");
        level.startText.transform.localPosition = new Vector3(-250, 0, 0);
        level.endText = Label(screen, "End", "");
        level.endText.transform.localPosition = new Vector3(250, 0, 0);
        GameObject train = Child(screen, "Train");
        train.transform.localPosition = new Vector3(-350, 40, 0);
        Label(train, "Text", "");
        GameObject coach = Child(train, "TrainCoach");
        Child(coach, "wheel1");
        Child(coach, "wheel2");
        level.train = train.transform;
        Counter(screen, "Coins");
        // This label is made inactive, so Show leaves it and its text out until a script activates
        // it.
        Label(screen, "Text", "tap to play").gameObject.SetActive(false);
        AddButton(screen, "store_button", level.OnStoreClicked);
        return level;
    }

    private static GamePlayScreen GamePlay(GameObject canvas)
    {
        // The screen's name holds a space; Host's command parsing keeps it whole because only the
        // first space splits a line.
        GamePlayScreen play = AddScreen<GamePlayScreen>(canvas, "Game Play");
        GameObject screen = play.gameObject;
        Label(screen, "Level_txt", "");
        Label(screen, "Timer", "");
        Counter(screen, "Coins");
        foreach (string power in new[] { "Freeze", "MoreTime", "ClearHalf", "SkipLevel" })
        {
            // No listener is wired to the four power buttons here; each only gets a Count label,
            // as in Freeze/Count.
            Label(AddButton(screen, power, null).gameObject, "Count", "");
        }
        GameObject holder = Child(screen, "Photo Holder");
        Grid(holder, "Type1", 3, 2);
        // Type1 holds 6 photos in 3 columns and 2 rows, and Type2 holds 12 in 4 columns and 3
        // rows.
        Grid(holder, "Type2", 4, 3);
        // With no sprite, CountDown is printed by Show only once a sprite is set on it.
        Picture(screen, "CountDown", null);
        Picture(screen, "Shoot", "shoot");
        Picture(screen, "star", "star");
        Picture(screen, "Freeze Image", "freeze");
        GameObject result = Picture(screen, "result", null).gameObject;
        result.AddComponent<Animator>();
        result.SetActive(false);
        Label(screen, "TimedOut", "time out");
        Child(screen, "Blocker");
        AddButton(screen, "pause_button", play.OnPauseClicked);
        AddButton(screen, "store_button", play.OnStoreClicked);
        play.countDownImgs = new[] { Art("count_1"), Art("count_2"), Art("count_3") };
        play.wrongTick = Art("wrong_tick");
        play.starEmission = Child(screen, "Star Emission");
        play.starEmission.AddComponent<ParticleSystem>();
        play.storeWheel = Child(screen, "store_wheel");
        play.leftBullets = Bullets(screen, "Left Bullets");
        play.rightBullets = Bullets(screen, "Right Bullets");
        return play;
    }

    private static GameOverScreen GameOver(GameObject canvas)
    {
        GameOverScreen over = AddScreen<GameOverScreen>(canvas, "Game Over");
        GameObject screen = over.gameObject;
        Picture(screen, "Result Image", "right").rectTransform.sizeDelta = new Vector2(200, 200);
        Label(screen, "title", "");
        Label(screen, "Text", "");
        over.rightImage = Art("right");
        over.wrongImage = Art("wrong");
        over.freezeTime = Art("freeze_time");
        over.moreTime = Art("more_time");
        over.skipLevel = Art("skip_level");
        over.clearHalf = Art("clear_half");
        return over;
    }

    private static StoreScreen Store(GameObject canvas)
    {
        StoreScreen store = AddScreen<StoreScreen>(canvas, "Store");
        GameObject screen = store.gameObject;
        foreach (string counter in new[] { "Coins", "Freeze", "MoreTime", "ClearHalf", "SkipLevel" })
        {
            Counter(screen, counter);
        }
        AddButton(screen, "sombero_button", store.OnSomberoClicked);
        AddButton(screen, "cowboy_button", store.OnCowBoyClicked);
        AddButton(screen, "ranger_button", store.OnRangerClicked);
        AddButton(screen, "sherif_button", store.OnSherifClicked);
        AddButton(screen, "marshal_button", store.OnMarshalClicked);
        AddButton(screen, "power_button", store.OnPowerClicked);
        AddButton(screen, "iap_button", store.OnIAPClicked);
        AddButton(screen, "close_button", store.OnCloseClicked);
        return store;
    }

    private static IAPScreen IAP(GameObject canvas, IAPProduct[] products)
    {
        IAPScreen iap = AddScreen<IAPScreen>(canvas, "IAP");
        foreach (IAPProduct product in products)
        {
            string id = product.id;
            // id is copied per product, so each listener passes its own: the coins_500 button
            // calls OnClickPurchase with coins_500 and carries the label 500 Coins.
            Label(AddButton(iap.gameObject, id, () => iap.OnClickPurchase(id)).gameObject, "Text", product.name);
        }
        AddButton(iap.gameObject, "close_button", iap.OnCloseClicked);
        return iap;
    }

    /// <summary>
    /// A screen with one text and its buttons, each wired to a handler of the screen's script.
    /// </summary>
    private static T Dialog<T>(GameObject canvas, string name, string text, params (string button, Func<T, Action> handler)[] buttons) where T : BaseScreen
    {
        T dialog = AddScreen<T>(canvas, name);
        Label(dialog.gameObject, "Text", text);
        foreach (var button in buttons)
        {
            // Each handler is given the dialog just made, so ("close_button", power =>
            // power.CloseDialog) wires the close button to this Power dialog's own CloseDialog.
            AddButton(dialog.gameObject, button.button, button.handler(dialog));
        }
        return dialog;
    }

    /// <summary>
    /// Photo buttons named Photo1 on, row by row, each with its column and row.
    /// </summary>
    private static void Grid(GameObject holder, string name, int columns, int rows)
    {
        GameObject grid = Child(holder, name);
        for (int row = 1; row <= rows; row++)
        {
            for (int column = 1; column <= columns; column++)
            {
                // Numbering runs along rows: in a 3-column grid, row 2 column 1 is Photo4.
                Button photo = AddButton(grid, "Photo" + ((row - 1) * columns + column), null);
                Image image = photo.gameObject.AddComponent<Image>();
                image.sprite = Art("placeholder");
                image.rectTransform.sizeDelta = new Vector2(200, 200);
                // Positions are centred on the grid with a 220 step: 3 columns give x of -220, 0
                // and 220; 2 rows give y of 110 and -110; 4 columns give -330, -110, 110 and 330.
                photo.transform.localPosition = new Vector3((column - (columns + 1) / 2f) * 220, ((rows + 1) / 2f - row) * 220, 0);
                PhotoContainer container = photo.gameObject.AddComponent<PhotoContainer>();
                container.column = column;
                container.row = row;
            }
        }
    }

    private static SpriteRenderer[] Bullets(GameObject screen, string name)
    {
        GameObject bullets = Child(screen, name);
        // Ten renderers per side, named Bullet1 to Bullet10 under the given object.
        SpriteRenderer[] renderers = new SpriteRenderer[10];
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i] = Child(bullets, "Bullet" + (i + 1)).AddComponent<SpriteRenderer>();
        }
        return renderers;
    }

    private static GameObject Root(string name)
    {
        GameObject root = new GameObject(name);
        // Roots start inactive so nothing under them wakes while the scene is still being filled
        // in.
        root.SetActive(false);
        roots.Add(root);
        return root;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        // Only roots are kept in roots; a child keeps its own active flag and is shown once its
        // root is activated.
        child.transform.parent = parent.transform;
        return child;
    }

    private static T AddScreen<T>(GameObject canvas, string name) where T : BaseScreen
    {
        return Child(canvas, name).AddComponent<T>();
    }

    private static Text Label(GameObject parent, string name, string text)
    {
        Text label = Child(parent, name).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static void Counter(GameObject parent, string name)
    {
        Label(Child(parent, name), "Count", "");
    }

    private static Image Picture(GameObject parent, string name, string sprite)
    {
        Image image = Child(parent, name).AddComponent<Image>();
        // A null sprite leaves the image blank, and Describe prints no line for a blank image that
        // is not a button.
        image.sprite = sprite == null ? null : Art(sprite);
        return image;
    }

    private static Button AddButton(GameObject parent, string name, Action onClick)
    {
        Button button = Child(parent, name).AddComponent<Button>();
        // A null handler adds no listener, so Click on such a button succeeds but runs nothing.
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// The scene's art: blank sprites known by their names.
    /// </summary>
    private static Sprite Art(string name)
    {
        // Each call makes a fresh 1 by 1 texture named after the art, so two calls with one name
        // give two separate sprites.
        return Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
    }
}
