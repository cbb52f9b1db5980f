/*
 * Builds the whole game scene by hand, setting on each component the values and links that the
 * game's scripts read, then drives it through the stub engine. Run turns one text command into a
 * click, key or mouse press, typed text or script call, and most commands end with one engine
 * frame. Print reports what is shown. The constructor ends with Engine.Begin, so Awake and
 * OnEnable have reached the active objects before Run or Print touch them. Walk gives both of them
 * a depth-first listing of the hierarchy, and that order decides which button a click finds first.
 * Objects live in the engine's static lists, which Engine.Clear empties when each Scene starts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// The one scene that the editor would load, with the values its inspector would hold, and the
// start's commands on it.
public class Scene
{
    public readonly GameManagerData gameData = ScriptableObject.CreateInstance<GameManagerData>();
    public readonly UiControl ui;
    public readonly LevelControl level;
    public readonly SpawmPoint spawm;
    public readonly Pont pont;
    public readonly SoundManager sound;
    public readonly ApptuttiSDKDemo demo;
    public readonly RectTransform pages;

    public Scene()
    {
        // Engine's lists are static, so without this a second Scene would keep the first scene's
        // objects, routines, queued SDK answers and trigger pairs, and Camera.main would still
        // point at the old camera.
        Engine.Clear();
        gameData.pointClip = new AudioClip { name = "pointClip" };
        gameData.clockClip = new AudioClip { name = "clockClip" };
        // Camera's constructor takes Camera.main only while it is null, which the Clear above
        // ensures, so this becomes the main camera.
        Add<Camera>("Main Camera", null);
        var backGround = Add<SpriteRenderer>("BackGround", null);

        // The clock prefab: an asset, kept inactive outside the scene's hierarchy
        var prefab = Make("Clock", null, false);
        // As an inactive root, the prefab gets no Awake or OnEnable from Engine.Begin, and
        // Engine.Frame gives it no Start, Update or triggers, because Collect skips objects that
        // are not active in the hierarchy.
        var clock = prefab.AddComponent<ClockControl>();
        prefab.AddComponent<Animator>();
        prefab.AddComponent<Collider2D>();
        clock.clockData = new ColorClockData
        {
            colorData = gameData,
            spriteTarget = new[] { new Sprite { name = "Hand" }, new Sprite { name = "ActiveHand" } },
            clock = prefab.AddComponent<SpriteRenderer>(),
            kim = Add<SpriteRenderer>("Kim", prefab),
            intClock = Add<SpriteRenderer>("IntClock", prefab),
            center = Add<SpriteRenderer>("Center", prefab)
        };
        clock.randomSpeed = new Vector2(15, 25);
        clock.randomScale = new Vector2(0.6f, 0.8f);
        clock.scaleBegin = new Vector3(1, 1, 1);

        // The play area; the level object holds only clocks
        var game = Make("Game", null);
        // Created inactive, so LevelControl and SpawmPoint get Awake and OnEnable only when
        // UiControl sets this object active after Begin, and Print lists clocks only while it is
        // active.
        var levelObject = Make("Level", game, false);
        level = levelObject.AddComponent<LevelControl>();
        spawm = levelObject.AddComponent<SpawmPoint>();
        spawm.SetPoint();
        sound = Add<SoundManager>("SoundManager", game);
        sound.gameData = gameData;
        sound.audioSound = sound.gameObject.AddComponent<AudioSource>();
        pont = Add<Pont>("Pont", game);
        // Kept inactive, so its collider takes no part in triggers, since Engine.Frame collects
        // colliders only from objects that are active in the hierarchy.
        pont.gameObject.SetActive(false);
        // Trigger reach is the sum of each radius times its x scale, so a clock collider of the
        // default 0.5 at scale 0.7 meets this pointer when their centres are less than 0.5 × 0.7 +
        // 0.1 = 0.45 apart.
        pont.gameObject.AddComponent<Collider2D>().radius = 0.1f;
        pont.control = level;
        pont.soungMana = sound;
        level.clock = prefab;
        level.point = pont;
        level.gameData = gameData;
        level.soundManager = sound;

        var canvas = Make("Canvas", null);
        ui = canvas.AddComponent<UiControl>();
        ui.backGround = backGround;
        ui.gameData = gameData;
        ui.levelControl = level;
        level.uiControl = ui;
        // The Tap button stays active directly under the canvas whichever panel is up, so the tap
        // command can reach it whenever the canvas is shown.
        AddButton("Tap", canvas, level.InputControl);
        var hud = Make("HUD", canvas);
        var home = Make("TitGameHome", canvas);
        Add<ClockHome>("ClockHome", home);
        AddButton("ButtonLevelMenu", home, ui.ButtonLevelMenu);
        AddButton("ButtonSuvival", home, ui.ButtonSuvival);
        var soundButton = AddButton("ButtonSound", home, ui.ButtonSound);
        var result = Make("Gameover", canvas, false);
        ui.uiData = new UiDataBase
        {
            TitGameHome = home,
            Gameover = result,
            TimeGame = Add<Text>("TimeGame", hud),
            Score = Add<Text>("Score", hud),
            Star = Add<Text>("Star", hud),
            SoundButton = soundButton.gameObject.AddComponent<Image>(),
            Sound = new Sprite { name = "Sound" },
            UnSound = new Sprite { name = "UnSound" },
            ScoreOver = Add<Text>("ScoreOver", result),
            StarOver = Add<Text>("StarOver", result),
            BestOver = Add<Text>("BestOver", result),
            imaRestart1 = AddButton("imaRestart1", result, ui.ButtonRestart),
            imaRestart2 = AddButton("imaRestart2", result, ui.ButtonRestart),
            imaNext = AddButton("imaNext", result, ui.ButtonNext),
            LevelMenu = AddButton("LevelMenu", result, ui.ButtonLevelMenu)
        };
        // Starts on the Sound sprite because gameData.sound starts true, and ButtonSound flips the
        // flag and the sprite together.
        ui.uiData.SoundButton.sprite = ui.uiData.Sound;

        // The level menu: pages of 800, chapter 1 with a button per level file, chapter 2 locked
        ui.levelMenu = Make("LevelSelect", canvas, false);
        var scroll = Add<ScrollViewControl>("Pages", ui.levelMenu, true);
        scroll.gameData = gameData;
        scroll.speedScroll = 8f;
        // The transform is the first component, and the true passed to Add made it a
        // RectTransform, so this returns it. Without that, pages would be null, and drag and Print
        // would throw.
        pages = scroll.GetComponent<RectTransform>();
        var chapter1 = Make("Chapter1", scroll.gameObject);
        // Counts level files 1.json, 2.json and so on under Resources and stops at the first
        // number that has no file. With 1 to 3 present, it makes Level1 to Level3 and stops at 4.
        // With no 1.json, chapter 1 stays empty.
        for (int n = 1; Resources.Load<TextAsset>(n.ToString()) != null; n++)
        {
            var levelUi = Add<LevelUi>("Level" + n, chapter1);
            var badge = Add<Image>("StarBackGround", levelUi.gameObject);
            levelUi.chapter = 1;
            levelUi.uiControl = ui;
            // The button is added to the level object itself, beside levelIma, so click Level2
            // finds it by that object's name.
            levelUi.uiData = new LevelUiData
            {
                data = gameData,
                levelIma = levelUi.gameObject.AddComponent<Image>(),
                StarBackGround = badge,
                starIma = Add<Image>("StarIma", badge.gameObject),
                textLevel = Add<Text>("Level" + n + "Text", levelUi.gameObject),
                button = AddButton(null, levelUi.gameObject, levelUi.ButtonLevel)
            };
        }
        var chapter2 = Add<ChapterControl>("Chapter2", scroll.gameObject);
        chapter2.transform.localPosition = new Vector3(800, 0, 0);
        chapter2.chapter = 2;
        chapter2.gameData = gameData;
        chapter2.Lock = Make("Lock", chapter2.gameObject);

        // The SDK demo panel
        demo = Add<ApptuttiSDKDemo>("ApptuttiSDKDemo", canvas);
        demo.productIdField = Add<InputField>("ProductIdField", demo.gameObject);
        demo.goldText = Add<Text>("GoldText", demo.gameObject);
        AddButton("BuyOneGold", demo.gameObject, demo.BuyOneGold);
        AddButton("Buy", demo.gameObject, demo.Buy);
        AddButton("InitializeButton", demo.gameObject, demo.InitializeButton);
        AddButton("ExitButton", demo.gameObject, demo.ExitButton);
        demo.bannerAdButton = AddButton("BannerAd", demo.gameObject, demo.BannerAd);
        demo.interstitialAdButton = AddButton("InterstitialAd", demo.gameObject, demo.InterstitialAd);
        demo.videoAdButton = AddButton("VideoAd", demo.gameObject, demo.VideoAd);
        demo.moreGameButton = AddButton("ShowMoreGame", demo.gameObject, demo.ShowMoreGame);

        // Begin sends Awake and OnEnable to the active objects. The single Frame then sends Start
        // and the first Update, so the first Print already shows started scripts.
        Engine.Begin();
        Engine.Frame();
    }

    /// <summary>
    /// Parenting comes before SetActive, and until Begin runs SetActive only records the flag, so
    /// building the scene sends no lifecycle messages.
    /// </summary>
    static GameObject Make(string name, GameObject parent, bool active = true, bool rectTransform = false)
    {
        var made = new GameObject(name, rectTransform);
        made.transform.SetParent(parent?.transform);
        made.SetActive(active);
        return made;
    }

    static T Add<T>(string name, GameObject parent, bool rectTransform = false) where T : Component, new() =>
        Make(name, parent, true, rectTransform).AddComponent<T>();

    // A button on a new object, or on the parent itself when no name is given
    static Button AddButton(string name, GameObject parent, UnityAction onClick)
    {
        var button = name == null ? parent.AddComponent<Button>() : Add<Button>(name, parent);
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Lists objects depth first, each parent before its children and roots in creation order. With
    /// shownOnly, an object whose own flag is off hides its whole subtree.
    /// </summary>
    public IEnumerable<GameObject> Walk(bool shownOnly) => Engine.Roots.ToList().SelectMany(root => Walk(root, shownOnly));

    static IEnumerable<GameObject> Walk(GameObject from, bool shownOnly)
    {
        if (shownOnly && !from.activeSelf) return Enumerable.Empty<GameObject>();
        var children = Enumerable.Range(0, from.transform.childCount).Select(i => from.transform.GetChild(i).gameObject);
        return children.SelectMany(child => Walk(child, shownOnly)).Prepend(from);
    }

    /// <summary>
    /// Also searches inactive objects and takes the first with that name. First throws when no
    /// object has the name, and a named object without a Text gives a null reference.
    /// </summary>
    public string Text(string name) => Walk(false).First(o => o.name == name).GetComponent<Text>().text;

    public void Run(string line)
    {
        // The verb is the text up to the first space, and the trimmed rest is the argument. For
        // example, "click Level2" gives click and Level2, and "tap" gives an empty argument.
        string verb = line.Split(' ')[0], arg = line.Substring(verb.Length).Trim();
        switch (verb)
        {
            case "wait":
                // Converts seconds to frames at 60 a second, rounded: wait 1.5 runs 90 frames and
                // wait 0.01 runs 1, since 0.6 rounds to 1. It returns without the extra frame at
                // the end of Run.
                for (int i = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) * 60); i > 0; i--) Engine.Frame();
                return;
            case "click":
            case "tap":
                // Takes the first enabled button, in walk order among shown objects, whose name
                // matches; tap ignores its argument and looks for Tap. With no match nothing is
                // clicked, but a frame still runs.
                var button = Walk(true).Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null && b.enabled && b.gameObject.name == (verb == "tap" ? "Tap" : arg));
                button?.onClick.Invoke();
                break;
            case "key":
                // Enum.Parse throws for a name that KeyCode lacks. The press lasts for the next
                // frame only, because Input.Clear runs at the end of each frame.
                Input.PressKey(Enum.Parse<KeyCode>(arg));
                break;
            case "type":
                demo.productIdField.text = arg;
                // Setting the text and then firing onEndEdit matches a finished edit, so listeners
                // also find the new text in the field.
                demo.productIdField.onEndEdit.Invoke(arg);
                break;
            case "drag":
                // As a ScrollRect: the pages follow the mouse while it is held
                float from = Screen.width / 2, by = float.Parse(arg, CultureInfo.InvariantCulture);
                // The press is seen in its own frame. Then the pages move by the argument, and the
                // frame at the end of Run sees the release at the moved point. For example, drag
                // -800 moves x from 0 to -800 before the release.
                Input.PressMouse(false, from);
                Engine.Frame();
                pages.localPosition = pages.localPosition + new Vector3(by, 0, 0);
                Input.PressMouse(true, from + by);
                break;
            case "menu":
                // Only public methods of LevelControl and SpawmPoint are searched, and the first
                // whose ContextMenu name equals the argument runs. When none matches, item is the
                // default pair, its method is null and nothing runs.
                var item = new MonoBehaviour[] { level, spawm }.SelectMany(script => script.GetType().GetMethods().Select(method => (script, method)))
                    .FirstOrDefault(m => m.method.GetCustomAttribute<ContextMenu>()?.menuItem == arg);
                item.method?.Invoke(item.script, null);
                break;
            case "extra1":
                ApptuttiExtra.Extra_Method_One();
                break;
            case "extra2":
                ApptuttiExtra.Extra_Method_Two(arg, new ExtraListener(() => Debug.Log("ExtraListener: onSuccess"), message => Debug.Log("ExtraListener: onFailure " + message)));
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                return;
        }
        // Ends each handled command with one frame, so Start, Update and any SDK answer the
        // command queued run before Print.
        Engine.Frame();
    }

    public void Print()
    {
        // Names only these four panels, in this order, each by its own flag and regardless of
        // whether its parent is shown.
        var panels = new[] { ui.uiData.TitGameHome, ui.levelMenu, level.gameObject, ui.uiData.Gameover }.Where(panel => panel.activeSelf);
        Console.WriteLine("screen: " + string.Join(", ", panels.Select(panel => panel.name)));
        var shown = Walk(true).ToList();
        foreach (var text in shown.Select(o => o.GetComponent<Text>()).Where(t => t != null)) Console.WriteLine("  " + text.gameObject.name + "=" + text.text);
        var buttons = shown.Select(o => o.GetComponent<Button>()).Where(b => b != null).Select(b => b.gameObject.name + (b.enabled ? "" : "(locked)"));
        Console.WriteLine("  buttons: " + string.Join(" ", buttons));
        var spinning = shown.Select(o => o.GetComponent<ClockHome>()).FirstOrDefault(c => c != null);
        if (spinning != null) Console.WriteLine($"  ClockHome angle {spinning.transform.eulerAngles.z:0}");
        if (ui.levelMenu.activeSelf) Console.WriteLine($"  pages x={pages.localPosition.x:0.#}");
        if (!level.gameObject.activeSelf) return;
        for (int i = 0; i < level.transform.childCount; i++)
        {
            // Indexes also count inactive children, so each clock keeps its number while others
            // are hidden. A child without ClockControl would make child null and throw on the next
            // line.
            var child = level.transform.GetChild(i).GetComponent<ClockControl>();
            if (!child.gameObject.activeSelf) continue;
            Vector3 at = child.transform.position;
            float hand = child.clockData.kim.transform.eulerAngles.z;
            // Positions are world positions to two decimals, and current marks the clock the level
            // holds as currenClock.
            Console.WriteLine($"  clock {i}: {at.x:0.##}, {at.y:0.##} hand {hand:0}" + (child == level.currenClock ? " current" : ""));
        }
        if (pont.gameObject.activeSelf) Console.WriteLine($"  pointer {pont.transform.position.x:0.##}, {pont.transform.position.y:0.##}");
    }
}
