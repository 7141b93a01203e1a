// The host: it plays the part of the Unity editor and player. It builds the scenes and assets that
// the scripts look up (names, tags, layers, public fields), presses buttons typed as
// "Type.Method [arg]", runs "wait S" seconds of frames, and tells the state in one status line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// All state lives in the Engine and SceneManager statics; Main calls Start once, then Input for
/// each typed line.
/// </summary>
public static class Game
{
    /// <summary>
    /// Each name gives a plain scene and a Stamina one, both built by Match from the base name;
    /// this order also sets the map choices, with Map1 shown first.
    /// </summary>
    static readonly string[] maps = { "Map1", "Map2", "Map3", "Map4", "Map5", "Map5Bot" };

    /// <summary>Registers the scenes and assets, loads the startup scene and runs it until MapSelect is up.</summary>
    public static void Start()
    {
        SceneManager.AddScene("PreLoader", () => Make("PreLoader").AddComponent<PreLoader>());
        SceneManager.AddScene("MapSelect", MapSelectScene);
        SceneManager.AddScene("CharacterSelect", CharacterSelectScene);
        foreach (string map in maps)
        {
            // The foreach variable is fresh on each pass, so each lambda keeps its own map;
            // Map3Stamina builds just what Map3 does.
            SceneManager.AddScene(map, () => Match(map));
            SceneManager.AddScene(map + "Stamina", () => Match(map));
        }
        // Must come before the first frame: Resources.Add takes each prefab and its scripts out of
        // the scene, so Find misses them and they never run there.
        Assets();
        // LoadLevel only marks the level pending; Run(0.06f) is 3 frames, the first ending with
        // the PreLoader load and the other two running its script.
        Application.LoadLevel("PreLoader");
        Engine.Run(0.06f);
    }

    /// <summary>Takes one typed line, steps once (twice when a level loads, so that it has started) and returns the status line.</summary>
    public static string Input(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Invariant parsing makes "wait 1.5" mean 75 frames in any locale, plus the Step below; a
        // wait without a number falls to Press, which rejects it for lack of a dot.
        if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
            Engine.Run(seconds);
        else if (!Press(words))
            Console.WriteLine("There is no such button or command: " + line);
        // A button that calls LoadLevel only sets the pending level, which loads at the end of
        // this Step; the extra Step lets the new scene's scripts Awake and Start before the status
        // is read.
        string scene = Application.loadedLevelName;
        Engine.Step();
        if (Application.loadedLevelName != scene)
            Engine.Step();
        return Status();
    }

    /// <summary>Calls the public method of the first active object's component of that type, as a button does.</summary>
    static bool Press(string[] words)
    {
        string[] name = words.Length > 0 ? words[0].Split('.') : new string[0];
        // Assembly.GetType needs the full name, so only types outside any namespace in the game's
        // assembly can be pressed.
        Type type = name.Length == 2 ? typeof(PreLoader).Assembly.GetType(name[0]) : null;
        // name[1] is only read when type is set, which needs exactly two parts; only public
        // instance methods count as buttons.
        MethodInfo method = type?.GetMethod(name[1], BindingFlags.Public | BindingFlags.Instance);
        object target = type == null ? null : UnityEngine.Object.FindObjectOfType(type);
        // Typed arguments must match the parameter count: "Type.Method" needs a parameterless
        // method, "Type.Method 2" a one-parameter one.
        if (method == null || target == null || method.GetParameters().Length != words.Length - 1)
            return false;
        object[] args;
        try
        {
            // Words convert with invariant culture, "2" to int or "0.5" to float; a word that
            // fails throws a SystemException such as FormatException, and the line is reported as
            // unknown.
            args = method.GetParameters().Select((p, i) => Convert.ChangeType(words[i + 1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        }
        catch (SystemException)
        {
            return false;
        }
        try
        {
            // The method's own exceptions arrive wrapped; the inner one is logged to standard
            // error and the press still counts.
            method.Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            Debug.Log(e.InnerException);
        }
        return true;
    }

    /// <summary>
    /// Tries map select, then both character pickers, then both fighters by name; when none is
    /// found, only the scene name is given.
    /// </summary>
    public static string Status()
    {
        string scene = Application.loadedLevelName;
        if (UnityEngine.Object.FindObjectOfType(typeof(MapSelect)) is MapSelect select)
            return $"{scene}: map {Shown(select.MapName)}, {select.staminaText.text}, BuyNow {(GameObject.Find("BuyNow") != null ? "shown" : "hidden")}";
        if (UnityEngine.Object.FindObjectOfType(typeof(CharacterSelectPlayer1)) is CharacterSelectPlayer1 one
            && UnityEngine.Object.FindObjectOfType(typeof(CharacterSelectPlayer2)) is CharacterSelectPlayer2 two)
            return $"{scene}: Player1 {Shown(one.Characters)}, Player2 {Shown(two.Characters)}";
        // Find skips inactive objects, so a deactivated fighter reduces the status to the scene
        // name.
        GameObject p1 = GameObject.Find("Player1"), p2 = GameObject.Find("Player2");
        if (p1 == null || p2 == null)
            return scene;
        return $"{scene}: {Fighter(p1, p1.GetComponent<Player1>().Health, p1.GetComponent<Player1>().Stamina)}; {Fighter(p2, p2.GetComponent<Player2>().Health, p2.GetComponent<Player2>().Stamina)}";
    }

    /// <summary>
    /// The name of the first choice whose own active flag is set; when all are hidden it is null,
    /// which prints as nothing.
    /// </summary>
    static string Shown(GameObject[] choices) => choices.FirstOrDefault(c => c.active)?.name;

    /// <summary>
    /// The controller name is one of the Animation assets, for example Player1Archer, and is blank
    /// when unset; 0.# prints 72.5 as 72.5 and 100 as 100.
    /// </summary>
    static string Fighter(GameObject f, float health, float stamina) =>
        FormattableString.Invariant($"{f.GetComponent<Animator>().runtimeAnimatorController?.name} health {health:0.#} stamina {stamina:0.#} at {f.transform.position}");

    /// <summary>
    /// Position is set before parent, and the parent setter keeps the world position, so x and y
    /// are world coordinates even for children.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, string tag = "Untagged", GameObject parent = null)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = new Vector3(x, y, 0);
        if (parent != null)
            go.transform.parent = parent.transform;
        return go;
    }

    static BoxCollider2D Box(GameObject go, float width, float height, bool trigger)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>One object per name, only the first one shown, as the select screens start.</summary>
    static GameObject[] Choices(string suffix, params string[] names)
    {
        GameObject[] objects = names.Select(n => Make(n + suffix)).ToArray();
        foreach (GameObject o in objects.Skip(1))
            o.SetActive(false);
        return objects;
    }

    static void Assets()
    {
        foreach (string blank in new[] { "DamageParticle", "DamageParticleArrow", "HealParticle", "Arrow", "ArrowForMapSelect" })
            Resources.Add("Prefab/" + blank, new GameObject(blank));
        // arrowSpeed set on the prefab's script is copied field by field into each Instantiate
        // clone.
        Projectile<ArrowPlayer1>("ProjectilePlayer1").arrowSpeed = 10;
        Projectile<ArrowPlayer2>("ProjectilePlayer2").arrowSpeed = 10;
        Projectile<ArrowTeleportingPlayer1>("ProjectileTeleportingPlayer1").arrowSpeed = 10;
        Projectile<ArrowTeleportingPlayer2>("ProjectileTeleportingPlayer2").arrowSpeed = 10;
        foreach (string player in new[] { "Player1", "Player2" })
            foreach (string character in new[] { "Tank", "Archer", "Devil" })
                Resources.Add("Animation/" + player + character, new RuntimeAnimatorController { name = player + character });
    }

    /// <summary>
    /// Built in the scene, then moved out by Resources.Add together with its script, so the prefab
    /// itself never runs; gravity 0 leaves a fired arrow's velocity as it was set.
    /// </summary>
    static T Projectile<T>(string name) where T : MonoBehaviour, new()
    {
        GameObject arrow = Make(name);
        arrow.AddComponent<Rigidbody2D>().gravityScale = 0;
        Box(arrow, 0.5f, 0.2f, true);
        T script = arrow.AddComponent<T>();
        Resources.Add("Prefab/" + name, arrow);
        return script;
    }

    static void MapSelectScene()
    {
        MapSelect select = Make("MapSelect").AddComponent<MapSelect>();
        select.Maps = Choices("Preview", maps);
        select.MapName = Choices("", maps);
        select.staminaText = Make("StaminaText").AddComponent<Text>();
        Make("BuyNow");
        Map4Rain().AddComponent<FallingArrowForMapSelect>();
        Make("IAPManager").AddComponent<IAPManager>();
        Make("Ad").AddComponent<Ad>();
    }

    static GameObject Map4Rain()
    {
        Make("FallPoint", 0, 8);
        Make("Main Camera").AddComponent<Animator>();
        return Make("FallingArrow");
    }

    static void CharacterSelectScene()
    {
        CharacterSelectPlayer1 one = Make("CharacterSelectPlayer1").AddComponent<CharacterSelectPlayer1>();
        one.Characters = Choices("Player1", "Tank", "Archer", "Devil");
        one.CharactersSpecs = Choices("SpecsPlayer1", "Tank", "Archer", "Devil");
        CharacterSelectPlayer2 two = Make("CharacterSelectPlayer2").AddComponent<CharacterSelectPlayer2>();
        two.Characters = Choices("Player2", "Tank", "Archer", "Devil");
        two.CharactersSpecs = Choices("SpecsPlayer2", "Tank", "Archer", "Devil");
        Make("IAPManager").AddComponent<IAPManager>();
    }

    /// <summary>
    /// A match: Ground from x -13 to 13 with its top at y 0, OutOfMap below it, the fighters at
    /// x -4 and 4, a potion for each, the buttons, bars and helpers the scripts look up.
    /// </summary>
    static void Match(string map)
    {
        bool bot = map == "Map5Bot";
        // A centre at -1 and height 2 put Ground's top at 0, and width 26 spans x -13 to 13;
        // OutOfMap is a trigger over y -12 to -8.
        Box(Make("Ground", 0, -1, "Ground"), 26, 2, false);
        Box(Make("OutOfMap", 0, -10, "OutOfMap"), 60, 4, true);
        // Scales 5 and -5 put the spawn points at x -3.2 and 3.2, on the sides that face each
        // other.
        GameObject p1 = Fighter("Player1", -4, 5);
        GameObject p2 = Fighter("Player2", 4, -5);
        p1.AddComponent<Player1>().StaminaIncrease = 0.02f;
        Player2 player2 = p2.AddComponent<Player2>();
        player2.StaminaIncrease = 0.02f;
        player2.isBot = bot;
        if (bot)
        {
            // Player1's layer 8 gives the mask 1 << 8 = 256, which Raycast tests against each
            // box's layer bit.
            p2.AddComponent<Bot>().playerLayer = 1 << p1.layer;
            GameObject.Find("GroundCheckPlayer1").AddComponent<GroundCheckNotBot>();
            Make("HealthBarsPlayer1").AddComponent<HealthUpdateNotBot>();
            Box(Make("JumpRight", -9, 1), 1, 2, true);
            Box(Make("JumpLeft", 9, 1), 1, 2, true);
            Box(Make("JumpRightorLeft", 0, 1), 1, 2, true);
        }
        else
        {
            GameObject.Find("GroundCheckPlayer1").AddComponent<GroundCheckPlayer1>();
            Make("HealthBarsPlayer1").AddComponent<HealthAndStaminaUpdaterPlayer1>();
        }
        GameObject.Find("GroundCheckPlayer2").AddComponent<GroundCheckPlayer2>();
        Make("UIAnimator").AddComponent<Animator>();
        foreach (string player in new[] { "Player1", "Player2" })
        {
            foreach (string button in new[] { "Attack", "Jump", "Left", "Right", "Shoot", "Block" })
                Make(button + player);
            Make("FillerHeart" + player).AddComponent<Image>();
            Make("FillerBlob" + player).AddComponent<Image>();
        }
        // Red sits at x 7 for Player1, who starts at -4, and green at -7 for Player2, so each
        // potion lies across the map; both boxes span y 0.25 to 0.75.
        Box(Make("PotionRed", 7, 0.5f, "PotionPlayer1"), 0.5f, 0.5f, true);
        Box(Make("PotionGreen", -7, 0.5f, "PotionPlayer2"), 0.5f, 0.5f, true);
        Make("HealthBarsPlayer2").AddComponent<HealthAndStaminaUpdaterPlayer2>();
        Make("PushPlayer").AddComponent<PushPlayer>();
        Make("TeleportToPoint");
        if (map.StartsWith("Map5"))
        {
            Box(Make("TpToGreenSide", -11, 1), 0.5f, 4, true);
            Box(Make("TpToRedSide", 11, 1), 0.5f, 4, true);
        }
        // map is the base name, so Map4Stamina gets the falling arrows too.
        if (map == "Map4")
            Map4Rain().AddComponent<FallingArrow>();
    }

    /// <summary>
    /// A fighter standing on Ground, on its own layer, scaled 5 as the scripts flip it, with its
    /// ground check at its feet and its projectile spawn point in front.
    /// </summary>
    static GameObject Fighter(string name, float x, float scale)
    {
        // Centred at y 1 with a box 2 high, the feet rest at 0, Ground's top, which is where
        // Simulate lands a falling body.
        GameObject f = Make(name, x, 1, name);
        f.layer = name == "Player1" ? 8 : 9;
        // Children scale with this, so the ground check made at world (x, 0) is stored as local
        // (0, -0.2); flipping x to -5 moves the spawn point to the other side.
        f.transform.localScale = new Vector3(scale, 5, 1);
        f.AddComponent<Rigidbody2D>();
        f.AddComponent<Animator>();
        Box(f, 1.2f, 2, true);
        // The check spans y -0.1 to 0.1 and overlaps Ground's top, so it gets trigger messages;
        // the fighter's own box ends at 0, and because Overlap is strict it does not.
        Box(Make("GroundCheck" + name, x, 0, parent: f), 0.8f, 0.2f, true);
        Make("ProjectileSpawnPoint" + name, x + Math.Sign(scale) * 0.8f, 1.3f, parent: f);
        return f;
    }
}
