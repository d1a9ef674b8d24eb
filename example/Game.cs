// Does the part of Unity's player and the scene files on the stand-in engine: lays out each scene in code,
// as its scene file would, runs the frames and reads the player's input as typed lines, one frame a line.
using System.Linq;
using PlayerSettings;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Game keeps the host's state in statics shared by every call: Engine.objects holds the scene that
/// laidOut names. Start must run before Step, because it sets SceneManager.buildList, which
/// GetActiveScene reads by index.
/// </summary>
public static class Game
{
    /// <summary>
    /// The position in this array is the build index. Start loads index 1, so a run opens on
    /// "Settings", and LoadScene by name looks the index up here.
    /// </summary>
    public static readonly string[] buildList = { "MainMenu", "Settings", "Tutorial", "LevelOne", "GameOver" };
    public const string help = "Type a frame's input (esc, space, fire, w, a, s, d, turn N), click LABEL, touch [TAG] TAG, or frames N.";

    /// <summary>
    /// Each console line is one Step, and its screen is printed. The loop ends when ReadLine
    /// returns null at the end of input.
    /// </summary>
    public static void Main()
    {
        System.Console.WriteLine(help);
        System.Console.WriteLine(Start());
        string line;
        while ((line = System.Console.ReadLine()) != null)
            System.Console.WriteLine(Step(line));
    }

    // the game starts at the settings screen
    public static string Start()
    {
        SceneManager.buildList = buildList;
        // LoadScene only sets the active index and the loading flag. The LayOut call that follows
        // builds the scene's objects and clears the flag.
        SceneManager.LoadScene(1);
        LayOut();
        return Screen();
    }

    public static string Step(string line)
    {
        // With empty entries removed, an empty line gives an empty array. FirstOrDefault is then
        // null, no branch matches, and ReadInput accepts zero words, so the line runs one frame
        // with no input.
        var words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        UnityAction action = null;
        if (words.FirstOrDefault() == "click")
        {
            string label = string.Join(" ", words.Skip(1));
            // Only an active object with a Button and exactly this name matches, so hidden
            // pause-menu buttons can't be clicked. Joining the rest of the words keeps labels with
            // spaces, such as "Main Menu".
            var button = Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == label && o.GetComponent<Button>() != null);
            if (button == null)
                return "No button \"" + label + "\" on screen.";
            // The click is only stored here. It runs once, before this step's first frame.
            action = button.GetComponent<Button>().onClick.Invoke;
        }
        else if (words.FirstOrDefault() == "touch" && words.Length is 2 or 3)
        {
            string tagA = words.Length == 3 ? words[1] : "Player";
            // FindGameObjectWithTag returns the first active match in Engine.objects order, so
            // with several enemies the one added earliest is touched.
            var a = GameObject.FindGameObjectWithTag(tagA);
            var b = GameObject.FindGameObjectWithTag(words[^1]);
            if (a == null || b == null)
                return "Nothing tagged " + (a == null ? tagA : words[^1]) + " in the scene.";
            action = () => Contact(a, b);
        }
        else if (words.FirstOrDefault() == "frames")
        {
            // For "frames 0" or a negative count the loop below runs no frame, and only the screen
            // is returned.
            if (words.Length != 2 || !int.TryParse(words[1], out frames))
                return help;
        }
        else if (!ReadInput(words))
            return help;
        action?.Invoke();
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
            // A load asked for by the action or by a frame is handled only after that frame, so
            // the old scene still runs it. For example, "click Continue" runs one Settings frame,
            // then LayOut builds the level and runs its first frame. Any remaining frames run in
            // the new scene.
            if (SceneManager.loading)
                LayOut();
        }
        return Screen();
    }

    // keys pressed, the left mouse button held (pressed when not held the frame before), movement and a mouse turn, for the next frame
    static bool ReadInput(string[] words)
    {
        // All words of a line set input for the same frame, and later words win. "w turn 10" sets
        // Vertical 1 and Mouse X 10, while "w s" leaves Vertical at -1.
        for (int i = 0; i < words.Length; i++)
        {
            switch (words[i])
            {
                case "esc": Input.keysDown.Add(KeyCode.Escape); break;
                case "space": Input.keysDown.Add(KeyCode.Space); break;
                case "fire": Input.mouseButtons.Add(0); break;
                case "w": Input.axes["Vertical"] = 1; break;
                case "s": Input.axes["Vertical"] = -1; break;
                case "d": Input.axes["Horizontal"] = 1; break;
                case "a": Input.axes["Horizontal"] = -1; break;
                // A "turn" with no number after it, or with one that won't parse, falls to default
                // and rejects the whole line. The i++ skips the number that was read.
                case "turn" when i + 1 < words.Length && float.TryParse(words[i + 1], out float turn):
                    Input.axes["Mouse X"] = turn;
                    i++;
                    break;
                default:
                    // Clearing drops the input set by earlier words, so a line such as "w
                    // nonsense" leaves nothing behind for the next frame and runs no frame itself.
                    Input.Clear();
                    return false;
            }
        }
        return true;
    }

    // no physics runs: a contact is told to both objects, as a trigger when either collider is one
    static void Contact(GameObject a, GameObject b)
    {
        // A missing Collider counts as not a trigger. Touching a Coin (a trigger) sends
        // OnTriggerEnter, and each side gets the other's collider, which may be null. Player and
        // Ground have no colliders, so "touch Ground" sends OnCollisionEnter with a Collision
        // naming the other object.
        var colliderA = a.GetComponent<Collider>();
        var colliderB = b.GetComponent<Collider>();
        if ((colliderA?.isTrigger ?? false) || (colliderB?.isTrigger ?? false))
        {
            a.SendMessage("OnTriggerEnter", colliderB);
            b.SendMessage("OnTriggerEnter", colliderA);
        }
        else
        {
            a.SendMessage("OnCollisionEnter", new Collision(b));
            b.SendMessage("OnCollisionEnter", new Collision(a));
        }
    }

    public static string Screen()
    {
        // Only active objects show: first every text label in Engine.objects order, then every
        // button name in brackets.
        var shown = Engine.objects.Where(o => o.activeSelf).ToList();
        string screen = "[" + laidOut + "]"
            + string.Concat(shown.Select(o => o.GetComponent<TextMeshProUGUI>()).Where(t => t != null).Select(t => " | " + t.text))
            + string.Concat(shown.Where(o => o.GetComponent<Button>() != null).Select(o => " [" + o.name + "]"));
        // Only the Tutorial and LevelOne layouts create a Player, so other scenes return just the
        // first line.
        var player = GameObject.FindGameObjectWithTag("Player")?.GetComponent<Player>();
        if (player == null)
            return screen;
        return screen
            + "\n  health " + player.healthBar.value + ", position " + player.transform.position + ", facing " + player.transform.forward
            + ", velocity " + player.GetComponent<Rigidbody>().velocity + ", cursor " + Cursor.lockState + ", time " + (Time.timeScale == 1 ? "runs" : "stopped")
            + "\n  enemies " + GameObject.FindGameObjectsWithTag("Enemy").Length + ", bullets " + GameObject.FindGameObjectsWithTag("Bullet").Length
            + ", coins " + GameObject.FindGameObjectsWithTag("Coin").Length + ", ScaleMe scale " + GameObject.FindGameObjectWithTag("ScaleMe").transform.localScale
            + ", coins collected " + player.coinsCollected;
    }

    static string laidOut;

    // clears the old scene's objects, lays out the active scene and runs its first frame
    static void LayOut()
    {
        // Clearing empties objects and routines, so nothing from the old scene survives. Resetting
        // loading before the build keeps Step from laying out again. MainMenu and GameOver get no
        // objects at all, so their screen is only the scene name in brackets.
        Engine.Clear();
        SceneManager.loading = false;
        laidOut = SceneManager.GetActiveScene().name;
        if (laidOut == "Settings")
            SettingsScreen();
        else if (laidOut == "Tutorial" || laidOut == "LevelOne")
            Level();
        // This first frame runs Awake and Start on the new behaviours before any typed input
        // reaches them.
        Engine.Frame();
    }

    static void SettingsScreen()
    {
        // The wiring plays the part of the scene file's references: text fields go on the Settings
        // component, and each button calls a Settings method.
        var settings = new GameObject("Settings").AddComponent<Settings>();
        settings.tutorialText = Text("Tutorial Text", "Tutorial Enabled");
        settings.difficultyText = Text("Difficulty Text", "");
        settings.musicText = Text("Music Text", "Music: ON");
        settings.SFXText = Text("SFX Text", "SFX: ON");
        Button("Tutorial", settings.TutorialEnabler, true);
        Button("Difficulty", settings.Difficulty, true);
        Button("Music", settings.Music, true);
        Button("SFX", settings.SFX, true);
        Button("Continue", settings.Continue, true);
    }

    // the Tutorial and LevelOne scenes
    static void Level()
    {
        // Coin, Bullet and Enemy are prefabs, outside Engine.objects. The only scene enemy is the
        // clone placed at (0, 0, 30). The spawner at (30, 0, 30) and the player both hold the
        // Enemy prefab, and the bullet holds the Coin prefab.
        var player = Tagged("Player").AddComponent<Player>();
        player.gameObject.AddComponent<Rigidbody>();
        player.healthBar = new GameObject("Health Bar").AddComponent<Slider>();
        var coin = Prefab("Coin");
        coin.AddComponent<Collider>().isTrigger = true;
        player.bullet = Prefab("Bullet");
        player.bullet.AddComponent<Bullet>().coin = coin;
        player.enemy = Prefab("Enemy");
        player.enemy.AddComponent<Enemy>();
        player.enemy.AddComponent<Collider>();
        Tagged("Ground");
        Tagged("Ender").AddComponent<Collider>().isTrigger = true;
        player.scaleMe1 = Tagged("ScaleMe");
        Object.Instantiate(player.enemy, new Vector3(0, 0, 30), Quaternion.identity);
        var spawner = new GameObject("Spawner").AddComponent<Spawner>();
        spawner.transform.position = new Vector3(30, 0, 30);
        spawner.nonStaticEnemy = player.enemy;

        var hud = new GameObject("HUD").AddComponent<HUD>();
        hud.nonStaticDifficultyText = Text("Difficulty Text", "");
        hud.nonStaticMusicText = Text("Music Text", "");
        hud.nonStaticSfxText = Text("SFX Text", "");

        var saveNLoad = new GameObject("SaveNLoad").AddComponent<SaveNLoad>();
        saveNLoad.myPlayerScript = player;
        var menu = new GameObject("Pause Menu").AddComponent<PauseMenu>();
        menu.pauseText = Text("Pause Text", "Paused");
        menu.controlsText = Text("Controls Text", "W A S D move, the mouse turns, Space jumps, the left button shoots, Escape pauses");
        // Both pause texts and all six menu buttons start hidden. PauseMenu gets references to
        // them so it can show them.
        menu.pauseText.gameObject.SetActive(false);
        menu.controlsText.gameObject.SetActive(false);
        menu.resume = Button("Resume", menu.Resume, false);
        menu.saveButton = Button("Save", () => saveNLoad.SaveGame("Save"), false);
        menu.loadButton = Button("Load", saveNLoad.LoadGame, false);
        menu.controlsButton = Button("Controls", menu.ViewControls, false);
        menu.mainMenuButton = Button("Main Menu", null, false);
        menu.back = Button("Back", menu.ExitControls, false);
    }

    static GameObject Tagged(string tag) => new GameObject(tag) { tag = tag };

    // a prefab is a template outside the scene
    static GameObject Prefab(string tag)
    {
        // The GameObject constructor always adds the object to Engine.objects. Removing it keeps
        // the template out of frames, screens and tag searches, while Instantiate can still copy
        // it.
        var prefab = Tagged(tag);
        Engine.objects.Remove(prefab);
        return prefab;
    }

    static TextMeshProUGUI Text(string name, string text)
    {
        var label = new GameObject(name).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// With shown false, SetActive hides the button from Screen and from the click search in Step
    /// until it is activated.
    /// </summary>
    static Button Button(string label, UnityAction onClick, bool shown)
    {
        var button = new GameObject(label).AddComponent<Button>();
        if (onClick != null)
            button.onClick.AddListener(onClick);
        button.gameObject.SetActive(shown);
        return button;
    }
}
