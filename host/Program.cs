// Does the engine's part for the game's scripts: builds the three levels in code, as Unity's
// scenes would hold them (art and sound are blank placeholders), and plays them from typed
// commands, one a line. Time stands still between commands.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Main loads Splash, then passes each input line to Run until input ends or a script sets
/// Player.quit; Player calls the three builders below whenever their level loads.
/// </summary>
public static class Host
{
    /// <summary>
    /// Each frame advances time by this step, so wait 1.1 runs Math.Round(1.1 × 60) = 66 frames.
    /// </summary>
    const float frame = 1f / 60;

    public static void Main()
    {
        // Register must come first: Restart loads level 0 of Player.levels, whose default array is
        // empty.
        Register();
        Player.Restart();
        string line;
        while (!Player.quit && (line = Console.ReadLine()) != null) Run(line);
    }

    public static void Register()
    {
        Player.levels = new (string, Action)[] { ("Splash", Splash), ("Menu", Menu), ("MainStage", Stage) };
    }

    public static void Run(string line)
    {
        // Quoted text becomes one token without its quotes, so press "Main Camera" Foo gives three
        // tokens; a blank line gives none and falls to case null.
        var a = Regex.Matches(line, "\"([^\"]*)\"|\\S+").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
        try
        {
            switch (a.FirstOrDefault())
            {
                // A tap takes two frames: first the press (OnMouseDown and GUI toggles), then
                // OnMouseUp to the pressed object. X and Y are pixels from the screen's top left.
                case "tap": Player.Tap(float.Parse(a[1]), float.Parse(a[2])); Frames(2); break;
                case "press": Press(a); break;
                case "key": Player.Press(Enum.Parse<KeyCode>(a[1])); Frames(1); break;
                case "wait": Frames((int)Math.Round(double.Parse(a[1]) * 60)); break;
                case "show": Show(); break;
                case null: break;
                default: throw new FormatException();
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            Console.WriteLine("Commands: tap X Y | press NAME METHOD [NUMBER] | key NAME | wait SECONDS | show");
        }
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count && !Player.quit; i++) Player.Frame(frame);
    }

    /// A UI button: calls the method on the named object, then runs a frame.
    static void Press(string[] a)
    {
        var target = GameObject.Find(a[1]);
        if (target == null) { Console.WriteLine("No object named " + a[1]); return; }
        if (a.Length > 3) target.SendMessage(a[2], double.Parse(a[3]));
        else target.SendMessage(a[2]);
        Frames(1);
    }

    /// The renderer's plain stand-in: what the camera sees, then the GUI toggles of the last frame.
    static void Show()
    {
        var camera = Camera.main;
        Console.WriteLine("Camera at " + camera.transform.position.x + ", " + camera.transform.position.y);
        foreach (var g in Player.scene.Where(g => g.activeInHierarchy && g != camera.gameObject))
        {
            var p = camera.WorldToScreenPoint(g.transform.position);
            // The camera spans 10 × aspect = 6 units over 600 pixels and 10 units over 1000, so
            // both axes give 100 pixels a unit: a 1.5 by 2.5 tile prints as 150x250.
            float w = g.transform.localScale.x * Screen.width / (10 * camera.aspect), h = g.transform.localScale.y * Screen.height / 10;
            var text = g.GetComponent<TextMesh>()?.text;
            // Partly visible objects count: with h 250, a centre at screen y 1100 passes, since
            // 600 < (1000 + 250) / 2 = 625.
            bool inView = Math.Abs(p.x - Screen.width / 2) < (Screen.width + w) / 2 && Math.Abs(p.y - Screen.height / 2) < (Screen.height + h) / 2;
            if (inView && (w * h != 0 || text != null))
                Console.WriteLine($"{g.name} at {p.x:0},{p.y:0} size {w:0}x{h:0}" + (text != null ? $" \"{text}\"" : ""));
        }
        foreach (var t in Player.toggles)
            Console.WriteLine($"[{(t.on ? "x" : " ")}] {t.label} at {t.rect.x:0},{t.rect.y:0} size {t.rect.width:0}x{t.rect.height:0}");
    }

    /// Places an object; a size of zero marks one that has no art.
    static GameObject Sized(GameObject g, float x, float y, float width = 0, float height = 0)
    {
        // Nothing is drawn, so scale stands for size in world units; at the default zero, Player's
        // hit test never matches the object.
        g.transform.position = new Vector3(x, y, 0);
        g.transform.localScale = new Vector3(width, height, 1);
        return g;
    }

    static void AddCamera()
    {
        Sized(new GameObject("Main Camera"), 0, 0).AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
    }

    static void Splash()
    {
        AddCamera();
        var splash = Sized(new GameObject("Splash"), 0, 0).AddComponent<SplashScreenScript>();
        splash.duration = 1;
        splash.sponsorURL = "https://example.com/sponsor";

        // Only Splash builds Global; Menu's FindObjectOfType<SongHandler> and the tiles'
        // GlobalScript.Instance calls need it to outlast the level change.
        var global = Sized(new GameObject("Global"), 0, 0);
        var globalScript = global.AddComponent<GlobalScript>();
        globalScript.textUI = Sized(Player.Prefab("Text"), 0, 0).AddComponent<TextMesh>();
        globalScript.gameOverInterfacePrefab = Panel();
        globalScript.ShowAdTurnDelay = 3;

        var songs = global.AddComponent<SongHandler>();
        // Each file in the Songs folder beside the program becomes a song named by its file name,
        // sorted so each index keeps its song; without the folder, GetFiles throws while Splash is
        // built.
        songs.songList = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Songs")).OrderBy(f => f)
            .Select(f => new TextAsset { name = Path.GetFileNameWithoutExtension(f), text = File.ReadAllText(f) }).ToArray();
        songs.songFiles = songs.songList.Select(s => new AudioClip { name = s.name }).ToArray();

        var sounds = global.AddComponent<SoundEffectsHelper>();
        foreach (var f in typeof(SoundEffectsHelper).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            f.SetValue(sounds, new AudioClip { name = f.Name });
    }

    /// The end panel prefab; its buttons sit below the score and best texts.
    static Transform Panel()
    {
        var panel = Sized(Player.Prefab("GameOver"), 0, 0);
        panel.AddComponent<GameEndScript>();
        Sized(Player.Prefab("bgRed"), 0, 0, 6, 10).transform.parent = panel.transform;
        // Retry lands at screen 150,800, since 300 + 100 × -1.5 = 150 and 500 + 100 × 3 = 800;
        // Menu lands at 450,800.
        PanelButton(panel, "Retry", -1.5f).isRetry = true;
        PanelButton(panel, "Menu", 1.5f).isBackToMenu = true;
        return panel.transform;
    }

    static buttonsScript PanelButton(GameObject panel, string name, float x)
    {
        var button = Sized(Player.Prefab(name), x, -3, 2.5f, 1);
        button.transform.parent = panel.transform;
        button.AddComponent<BoxCollider2D>();
        return button.AddComponent<buttonsScript>();
    }

    static void Menu()
    {
        AddCamera();
        Sized(new GameObject("MenuScript"), 0, 0).AddComponent<MenuScript>();
        string[] buttons = { "Classic", "Arcade", "Free", "Zen", "Relay", "More" };
        for (int i = 0; i < buttons.Length; i++)
        {
            // Screen y is 500 - 100 × y here, so Classic at y 3.6 shows at 140 and each following
            // button 120 pixels lower.
            var b = Sized(new GameObject(buttons[i]), 0, 3.6f - 1.2f * i, 4, 1).AddComponent<MenuButtonScript>();
            b.classicMode = i == 0;
            b.arcadeMode = i == 1;
            b.freeMode = i == 2;
            b.zenMode = i == 3;
            b.relayMode = i == 4;
            b.moreButton = i == 5;
        }
        // With the camera at y -10, Back at -14 shows at screen y 500 + 100 × 4 = 900; it carries
        // More's moreButton flag.
        Sized(new GameObject("Back"), 0, -14, 4, 1).AddComponent<MenuButtonScript>().moreButton = true;
        var more = Sized(new GameObject("MoreMenu"), 0, 0).AddComponent<MoreMenuScript>();
        more.testGUIskin = new GUISkin { customStyles = new[] { new GUIStyle() } };

        // The song buttons are UI buttons, out of the camera's view.
        var songs = UnityEngine.Object.FindObjectOfType<SongHandler>();
        // At x 100 the song buttons are far out of view and are reached by name with press; songid
        // is the song's index in songList.
        for (int i = 0; i < songs.songList.Length; i++)
        {
            var b = Sized(new GameObject(songs.songList[i].name), 100, i, 1, 1);
            b.AddComponent<MenuButtonScript>();
            b.AddComponent<SongButton>().songid = i;
        }
    }

    static void Stage()
    {
        AddCamera();
        var stage = Sized(new GameObject("Stage"), 0, 0).AddComponent<StageScript>();
        // At 1.5 by 2.5, four columns fill the 6-unit width and four rows the 10-unit height; one
        // row is the 2.5 that advance shifts the board.
        stage.buttonWhite = Tile("ButtonWhite", 1.5f, t => t.isWhite = true);
        stage.buttonBlack = Tile("ButtonBlack", 1.5f, t => t.isBlack = true);
        stage.buttonStart = Tile("ButtonStart", 6, t => t.isStart = true);
        stage.buttonEnd = Tile("ButtonEnd", 6, t => t.isEnd = true);
        stage.buttonWrong = Sized(Player.Prefab("ButtonWrong"), 0, 0, 1.5f, 2.5f).transform;
        stage.tombolContainer = Sized(new GameObject("Tiles"), 0, 0).transform;

        // A round's end calls switchMenu on the Main_Menu it finds, so the stage needs this
        // object.
        var menus = Sized(new GameObject("Main_Menu"), 0, 0).AddComponent<Main_Menu>();
        menus.menu1 = Sized(new GameObject("Page1"), 0, 0);
        menus.menu2 = Sized(new GameObject("Page2"), 0, 0);
        menus.menu2.SetActive(false);
        menus.rateLink = "https://example.com/rate";
        menus.moreLink = "https://example.com/more";
    }

    static Transform Tile(string name, float width, Action<TilePressedScript> flag)
    {
        // The prefab is out of the scene, so it never gets Start; only its copies add the collider
        // there.
        var tile = Sized(Player.Prefab(name), 0, 0, width, 2.5f);
        flag(tile.AddComponent<TilePressedScript>());
        return tile.transform;
    }
}
