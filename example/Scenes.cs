// The host's part of the scenes and prefabs that Unity would load from its files: each scene's
// objects are built in code as the scene file would hold them (names, children, fields). Art is
// blank placeholders from Resources.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Hands the build list and the Resources prefabs to the engine.
    /// </summary>
    public static void Register()
    {
        // Registration order is the build list order, so Start, added first, is scene 0, the one
        // Program loads at launch.
        Engine.AddScene("Start", BuildStart);
        Engine.AddScene("HomePage", BuildHomePage);
        // Lv1 and Lv2 share one layout and differ only in the Row3Game type put on the BaseGame
        // object. The lambdas let the generic method fit the same builder shape as BuildStart.
        Engine.AddScene("Lv1", () => BuildSlot<Level1>());
        Engine.AddScene("Lv2", () => BuildSlot<Level2>());
        // These two prefabs are built once, here, while the popup prefabs of a slot scene are
        // built inside BuildSlot on each build of that scene.
        Engine.AddResource("Loading", Engine.BuildPrefab(BuildLoading));
        Engine.AddResource("AlertPopUp", Engine.BuildPrefab(BuildAlertPopUp));
    }

    public static void BuildStart()
    {
        Transform canvas = Canvas();
        Beninners beninners = Add<Beninners>("Beninners", canvas);
        beninners.timeDistance = 5;
        beninners.playBG = Add<Image>("PlayBG", canvas).gameObject;
        // Both panels start hidden (see Panel), and their PlayNext buttons call
        // beninners.PlayNext, so beninners must be set before these lines.
        beninners.inet = Panel("NoInternetPanel", canvas, "No internet connection.", beninners.PlayNext);
        beninners.sserver = Panel("ServerPanel", canvas, "The server is not available.", beninners.PlayNext);
        // The service objects sit at the scene root, not under the canvas. FoobarCounter's Start
        // looks up FileAdsController with FindObjectOfType, so that object has to be in this
        // scene.
        Add<NetPoint>("NetPoint", null);
        Add<FoobarCounter>("FoobarCounter", null);
        Add<FileAdsController>("FileAdsController", null);
        Add<AdColonyAds>("AdColonyAds", null);
        Add<FacebookInit>("FacebookInit", null);
        Add<FirebaseInit>("FirebaseInit", null);
        Add<GameManager>("GameManager", null);
    }

    public static void BuildHomePage()
    {
        Transform canvas = Canvas();
        Image background = Add<Image>("Background", canvas);
        // The carousel lives on the Background object itself and is handed that object's Image.
        ImageCarouselle carouselle = background.gameObject.AddComponent<ImageCarouselle>();
        carouselle.image = background;
        carouselle.landscape = Resources.Load<Sprite>("HomeLandscape");
        carouselle.portrait = Resources.Load<Sprite>("HomePortrait");
        HomePageUIController home = Add<HomePageUIController>("HomePage", canvas);
        home.topBar = TopBar(home.transform);
        home.btnBuyCoin = MakeButton("BuyCoin", home.transform);
        home.centerView = Add<CenterView>("CenterView", home.transform);
        // Item positions are relative to Slots. CenterView picks the item with the smallest
        // absolute Slots.x + item.x. At Slots.x 0 that is Item1 (0 against 400), and after drag
        // Slots -400 it is Item2 (400 against 0). At exactly -200 both give 200, and the strict
        // comparison keeps Item1, the earlier child.
        home.centerView.content = Rect("Slots", home.centerView.transform);
        Rect("Item1", home.centerView.content).anchoredPosition = new Vector2(0, 0);
        Rect("Item2", home.centerView.content).anchoredPosition = new Vector2(400, 0);
        // The Play button is kept in no field; its only link is the listener that calls
        // OnSelectedCenterViewItem.
        MakeButton("Play", home.transform, home.OnSelectedCenterViewItem);
    }

    public static void BuildSlot<T>() where T : Row3Game
    {
        Transform canvas = Canvas();
        GameUIController ui = Add<GameUIController>("GameUI", canvas);
        ui.btnHome = MakeButton("Home", ui.transform);
        ui.btnMusic = Add<Toggle>("Music", ui.transform);
        ui.btnMusic.isOn = true;
        ui.btnBuyCoin = MakeButton("BuyCoin", ui.transform);
        ui.topBar = TopBar(ui.transform);
        ui.slotScrollPanel = Rect("SlotScrollPanel", ui.transform);

        T game = Add<T>("BaseGame", ui.slotScrollPanel);
        Transform reels = Rect("Reels", game.transform);
        // Five reels, the count GameUtil.col says a round waits for.
        game.cols = new Column[5];
        for (int i = 0; i < game.cols.Length; i++)
        {
            game.cols[i] = Add<Column>("Reel" + (i + 1), reels);
            // Sprite index j is icon number j, from 0 to 11, the range GetRow3RandomIcon draws
            // from.
            game.cols[i].icons = new Sprite[12];
            for (int j = 0; j < 12; j++)
            {
                game.cols[i].icons[j] = Resources.Load<Sprite>("Icons/" + j);
            }
            game.cols[i].mat = Resources.Load<Material>("IconMaterial");
        }
        game.linesContainer = Rect("Lines", game.transform);
        // Twenty line renderers, Line1 to Line20, one per entry of GameUtil.row3linesPoints and
        // the pay table's lineNum of 20.
        for (int i = 1; i <= 20; i++)
        {
            Add<UILineRenderer>("Line" + i, game.linesContainer);
        }
        game.rectContainer = Rect("Rects", game.transform);
        for (int i = 0; i < 15; i++)
        {
            // One renderer per cell of the 5×3 grid, named a-b with a = i / 3 (0–4) and b = i % 3
            // (0–2). For example, i = 7 gives the name 2-1.
            Add<UILineRenderer>(i / 3 + "-" + i % 3, game.rectContainer);
        }
        ui.baseGame = game;

        ui.bottomBar1 = Rect("BottomBar1", ui.transform);
        // These buttons get no listener here; their names are what Program's tap command matches.
        foreach (string name in new[] { "ButtonLine-", "ButtonLine+", "ButtonBet-", "ButtonBet+", "ButtonPayTable", "ButtonMaxLines", "ButtonSpin" })
        {
            MakeButton(name, ui.bottomBar1);
        }
        ui.bottomBar2 = Rect("BottomBar2", ui.transform);
        foreach (RectTransform bar in new[] { ui.bottomBar1, ui.bottomBar2 })
        {
            // Both bars get the same four label names, so only the parent bar tells them apart.
            foreach (string name in new[] { "TextLines (1)", "TextBet (1)", "TextTotalBet (1)", "TextWin (1)" })
            {
                Label(name, bar, "0");
            }
        }
        ui.autoSpinTopBar = Rect("AutoSpinTopBar", ui.transform);
        Label("Text", ui.autoSpinTopBar, "0");
        // PopCanvas is a second Canvas beside GameUI under the scene canvas.
        ui.popCanvas = Add<Canvas>("PopCanvas", canvas);
        // Each popup prefab is built here as its own root object, and the field holds its popup
        // component, not the GameObject.
        ui.payTablePopPrefab = Engine.BuildPrefab(BuildPayTablePopUp).GetComponent<PayTablePopUp>();
        ui.freeSpinPopPrefab = Engine.BuildPrefab(BuildFreeSpinPopUp).GetComponent<FreeSpinPopUp>();
        ui.freeSpinPopOverPrefab = Engine.BuildPrefab(BuildFreeSpinOverPopUp).GetComponent<FreeSpinOverPopUp>();
        ui.levelUpPopPrefab = Engine.BuildPrefab(BuildLevelUpPopUp).GetComponent<LevelUpPopUp>();
    }

    static GameObject BuildPayTablePopUp()
    {
        PayTablePopUp popup = Add<PayTablePopUp>("PayTablePopUp", null);
        popup.mask = Mask(popup.transform);
        popup.container = Rect("Container", popup.transform);
        popup.pageView = Add<PageView>("PageView", popup.container);
        // These two labels are PageView's only children, so it has two pages and shows Page1
        // first.
        Label("Page1", popup.pageView.transform, "Page 1");
        Label("Page2", popup.pageView.transform, "Page 2");
        // Close, Prev and Next sit in Container beside PageView, not inside it, so they are not
        // counted as pages.
        popup.btnBackGame = MakeButton("Close", popup.container);
        popup.btnPrevPage = MakeButton("Prev", popup.container);
        popup.btnNextPage = MakeButton("Next", popup.container);
        return popup.gameObject;
    }

    static GameObject BuildFreeSpinPopUp()
    {
        FreeSpinPopUp popup = Add<FreeSpinPopUp>("FreeSpinPopUp", null);
        popup.mask = Mask(popup.transform);
        popup.container = Rect("Container", popup.transform);
        popup.txtFreeSpin = Label("TxtFreeSpin", popup.container, "0");
        popup.btnStart = MakeButton("StartFreeSpins", popup.container);
        popup.lights = new Transform[] { Rect("Light1", popup.container), Rect("Light2", popup.container) };
        return popup.gameObject;
    }

    static GameObject BuildFreeSpinOverPopUp()
    {
        FreeSpinOverPopUp popup = Add<FreeSpinOverPopUp>("FreeSpinOverPopUp", null);
        popup.mask = Mask(popup.transform);
        popup.container = Rect("Container", popup.transform);
        popup.txtFreeSpin = Label("TxtFreeSpin", popup.container, "0");
        popup.txtInfo = Label("TxtInfo", popup.container, "Won in {0} free spins");
        popup.btnBack = MakeButton("Collect", popup.container);
        popup.lights = new Transform[] { Rect("Light1", popup.container), Rect("Light2", popup.container) };
        return popup.gameObject;
    }

    static GameObject BuildLevelUpPopUp()
    {
        LevelUpPopUp popup = Add<LevelUpPopUp>("LevelUpPopUp", null);
        popup.mask = Mask(popup.transform);
        popup.container = Rect("Container", popup.transform);
        popup.lighting = Rect("Lighting", popup.container);
        popup.center = Rect("Center", popup.container);
        // TextBet, TextCoin and TextVal get no fields; only their names and their parents Center
        // and Top locate them.
        Label("TextBet", popup.center, "Max bet: {0}");
        Label("TextCoin", popup.center, "Time bonus: {0}");
        popup.top = Rect("Top", popup.container);
        Label("TextVal", popup.top, "1");
        popup.btnBack = MakeButton("Continue", popup.container);
        return popup.gameObject;
    }

    static GameObject BuildLoading()
    {
        Loading loading = Add<Loading>("Loading", null);
        loading.block = Add<Image>("Block", loading.transform);
        return loading.gameObject;
    }

    static GameObject BuildAlertPopUp()
    {
        AlertPopUp popup = Add<AlertPopUp>("AlertPopUp", null);
        popup.mask = Mask(popup.transform);
        popup.container = Rect("Container", popup.transform);
        popup.txtInfo = Label("TxtInfo", popup.container, "");
        popup.btnNo = MakeButton("No", popup.container);
        // Each answer button carries a child label named Text, so the two labels share a name and
        // differ only by parent.
        Label("Text", popup.btnNo.transform, "No");
        popup.btnYes = MakeButton("Yes", popup.container);
        Label("Text", popup.btnYes.transform, "Yes");
        return popup.gameObject;
    }

    static Transform Canvas()
    {
        // Every scene builder starts with its own root Canvas; with parent null it sits at the
        // scene root.
        return Add<Canvas>("Canvas", null).transform;
    }

    /// <summary>
    /// The top bar of the home page and the slots: coins, and the level on its progress bar.
    /// </summary>
    static RectTransform TopBar(Transform parent)
    {
        // The home page and the slot scenes build the same names here: TxtCoin, and TextLv inside
        // the LvProbar image.
        RectTransform bar = Rect("TopBar", parent);
        Label("TxtCoin", bar, "0");
        Label("TextLv", Add<Image>("LvProbar", bar).transform, "1");
        return bar;
    }

    static GameObject Panel(string name, Transform parent, string info, UnityAction onPlay)
    {
        RectTransform panel = Rect(name, parent);
        Label("Info", panel, info);
        MakeButton("PlayNext", panel, onPlay);
        // The panel is built inactive, so Program's Print, which lists only active objects, shows
        // neither its text nor its button until something activates it.
        panel.gameObject.SetActive(false);
        return panel.gameObject;
    }

    static Image Mask(Transform parent)
    {
        Image mask = Add<Image>("Mask", parent);
        // Black at alpha 0.6, a dim layer behind each popup's Container, which is added after it.
        mask.color = new Color(0, 0, 0, 0.6f);
        return mask;
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Button MakeButton(string name, Transform parent, UnityAction onClick = null)
    {
        Button button = Add<Button>(name, parent);
        // Without onClick the button has no listener at all.
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    static RectTransform Rect(string name, Transform parent)
    {
        // Every object in these scenes comes through here. The cast throws if the new transform is
        // not a RectTransform, and a null parent leaves the object at the scene root.
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        return (RectTransform)go.transform;
    }

    static T Add<T>(string name, Transform parent) where T : Component
    {
        // Each call makes a new object for its one component, so two components share an object
        // only where AddComponent is called directly, as with the carousel.
        return Rect(name, parent).gameObject.AddComponent<T>();
    }
}
