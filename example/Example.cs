// The start: does the engine's part that Unity would. It builds what the game's scene and prefabs
// hold (no art: only the components that the scripts look up), then runs one frame per line of
// standard input and prints the game's state after each frame that changed it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class Example
{
    public readonly AudioManager Audio;
    public readonly GameOver GameOver;
    public readonly GameObject ExplosiveItem;
    public readonly List<Rigidbody2D> Pieces = new List<Rigidbody2D>();
    public float GameTime;

    public static void Main()
    {
        var example = new Example();
        string line, last = null;
        while ((line = Console.ReadLine()) != null)
        {
            example.Frame(line);
            var state = example.State();
            // Only a changed state is printed, so a run of idle lines gives one line of output.
            if (state != last)
                Console.WriteLine($"{example.GameTime:F2}s {state}");
            last = state;
        }
    }

    public Example()
    {
        // Engine state is static, so clearing it first lets each new Example, one per test, start
        // from an empty scene.
        Engine.Clear();
        var audio = new GameObject("AudioManager");
        Audio = audio.AddComponent<AudioManager>();
        // Each public AudioSource field gets its own child, named after the field, and a clip,
        // since AudioManager skips a source whose clip is null.
        foreach (var field in typeof(AudioManager).GetFields().Where(field => field.FieldType == typeof(AudioSource)))
        {
            var source = Child(audio, field.Name, 0, 0).AddComponent<AudioSource>();
            source.clip = new AudioClip();
            field.SetValue(Audio, source);
        }

        var zoom = new GameObject("ZoomTrigger");
        Set(new GameObject("DeathEffect").AddComponent<DeathEffect>(), "_proCamera2DTriggerZoomPrefab", zoom.AddComponent<ProCamera2DTriggerZoom>());
        Engine.MakePrefab(zoom);

        var gameOver = new GameObject("GameOver");
        GameOver = gameOver.AddComponent<GameOver>();
        GameOver.im = gameOver.AddComponent<Image>();
        // Hidden until a death; State reports "GAME OVER" from this flag alone.
        GameOver.im.enabled = false;

        var chuandan = new GameObject("Chuandan");
        Engine.MakePrefab(chuandan);
        var manager = new GameObject("ChuandanManager");
        manager.transform.position = new Vector3(0, 4);
        Set(manager.AddComponent<ChuandanManager>(), "_chuandanPrefab", chuandan);

        var wave = new GameObject("Wave") { tag = "Wave" };
        wave.AddComponent<CircleCollider2D>().radius = 0.25f;
        // Set returns the component, so the calls chain. A damage of 10 takes a player from 100 to
        // 90 hp per hit.
        Set(Set(wave.AddComponent<Wave>(), "_speed", 5f), "_damage", 10f);
        Engine.MakePrefab(wave);

        AddPlayer<P1>("P1", -4, 0, wave);
        AddPlayer<P2>("P2", 4, 0, wave);
        AddPlayer<P3ForJoyStick>("P3", 0, -4, wave);

        var wall = new GameObject("Wall");
        wall.transform.position = new Vector3(-4, 4);
        wall.AddComponent<Wall>();
        wall.AddComponent<CircleCollider2D>();

        ExplosiveItem = new GameObject("ExplosiveItem");
        ExplosiveItem.transform.position = new Vector3(-4, -4);
        ExplosiveItem.AddComponent<ExplosiveItem>();
        ExplosiveItem.AddComponent<CircleCollider2D>();
        // The pieces sit at the corners ±0.25 on each axis, a squared distance of 0.125 from the
        // item's centre.
        foreach (var (x, y) in new[] { (-0.25f, -0.25f), (0.25f, -0.25f), (-0.25f, 0.25f), (0.25f, 0.25f) })
            Pieces.Add(Child(ExplosiveItem, "Piece", x, y).AddComponent<Rigidbody2D>());
    }

    /// <summary>A player prefab and its live copy at the spawn point.</summary>
    private static void AddPlayer<T>(string name, float x, float y, GameObject wave) where T : Player, new()
    {
        var prefab = new GameObject(name);
        prefab.AddComponent<Animator>();
        prefab.AddComponent<CircleCollider2D>();
        var player = prefab.AddComponent<T>();
        player._wave = wave;
        // A prefab's reference to itself points at each copy, so a player made by Reset can reset
        // again.
        player.player = prefab;
        player._shootOffset = 1;
        Set(player, "_baseShootColdTime", 0.5f);
        player._forceStar = Enumerable.Range(0, 5).Select(i => Child(prefab, "Star" + i, 0, 0)).ToList();
        player._forceStar.ForEach(star => star.SetActive(false));
        // Front's local position is read as the facing; (0, 1) is facing up.
        Child(prefab, "Front", 0, 1);
        Child(prefab, "Back", 0, 0);
        var head = Child(prefab, "Head", 0, 0);
        head.AddComponent<Animator>();
        head.AddComponent<SpriteRenderer>();
        Child(prefab, "Body", 0, 0).AddComponent<SpriteRenderer>();
        Engine.MakePrefab(prefab);
        var live = Object.Instantiate(prefab, new Vector3(x, y), Quaternion.identity);
        live.name = name;
        // Instantiate points the copy's reference at the copy; this sets it back to the prefab.
        live.GetComponent<T>().player = prefab;
    }

    private static GameObject Child(GameObject parent, string name, float x, float y)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = new Vector3(x, y);
        return child;
    }

    /// <summary>Sets a serialized field, private ones too, as Unity's inspector does.</summary>
    private static T Set<T>(T component, string name, object value)
    {
        var type = component.GetType();
        // GetField does not return private fields declared on a base class, so the search climbs
        // the hierarchy. A name no class declares ends in a NullReferenceException once BaseType
        // gives null.
        while (type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) == null)
            type = type.BaseType;
        type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
        return component;
    }

    /// <summary>
    /// One frame, holding the KeyCode names on the line and setting the axes written as
    /// name=value; the others are 0.
    /// </summary>
    public void Frame(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Words with '=' are axes and the rest are key names. An unknown key name makes Enum.Parse
        // throw, a repeated axis makes ToDictionary throw, and an empty line releases everything.
        // Invariant parsing reads "0.5" the same in every locale.
        Input.Hold(words.Where(word => !word.Contains('=')).Select(Enum.Parse<KeyCode>),
            words.Where(word => word.Contains('=')).Select(word => word.Split('='))
                .ToDictionary(pair => pair[0], pair => float.Parse(pair[1], CultureInfo.InvariantCulture)));
        // Input is set before the step, so this frame's scripts see the line.
        Engine.Step();
        // deltaTime is already scaled, so GameTime slows with Time.timeScale.
        GameTime += Time.deltaTime;
    }

    public int Waves => Engine.Objects.Count(go => go.GetComponent<Wave>() != null);
    /// <summary>
    /// Instantiate names copies with "(Clone)", so pickups are counted by that name.
    /// </summary>
    public int Pickups => Engine.Objects.Count(go => go.name == "Chuandan(Clone)");

    public string State()
    {
        // Looked up on each call, since a restart replaces the players.
        var players = new Player[] { Object.FindObjectOfType<P1>(), Object.FindObjectOfType<P2>(), Object.FindObjectOfType<P3ForJoyStick>() };
        var charge = typeof(Player).GetField("_currShootForce", BindingFlags.Instance | BindingFlags.NonPublic);
        var zoom = Object.FindObjectOfType<ProCamera2DTriggerZoom>();
        return string.Join(" | ", players.Select(p => $"{p.gameObject.name} {Format(p.transform.position)} hp {p._currHp:0.#} charge {charge.GetValue(p):0.#} stars {p._forceStar.Count(star => star.activeSelf)} facing {Format(p.transform.FindChild("Front").localPosition)}")
            .Append($"waves {Waves} pickups {Pickups}")
            .Append(ExplosiveItem ? "item stands" : "item burst, pieces " + string.Join(" ", Pieces.Select(piece => Format(piece.transform.position))))
            .Append("zoom " + (zoom ? Format(zoom.transform.position) : "none"))
            .Append($"time scale {Time.timeScale:F2}")
            .Append(GameOver.im.enabled ? "GAME OVER" : "playing"));
    }

    /// <summary>
    /// Invariant culture keeps the decimal point a dot.
    /// </summary>
    private static string Format(Vector3 v) => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", v.x, v.y);
}
