// Does the engine's part: lays out the two scenes, runs a frame per input line, prints the view.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// Holds what the step loop reads between frames: the player and end screen of the game scene, and
/// which contacts have already been reported since the last Load.
/// </summary>
public static class Program
{
    /// <summary>
    /// HashSet.Add returns false on a repeat, so each tile or letter gets at most one contact call
    /// per loaded scene.
    /// </summary>
    private static readonly HashSet<Component> _mTouched = new();
    private static GameObject _mPlayer;
    private static GameObject _mEndScreen;

    public static void Main(string[] args)
    {
        // Exactly two arguments are read as width and height, and a non-number throws. Any other
        // count keeps Screen's 1920 by 1080.
        if (args.Length == 2)
        {
            Screen.width = int.Parse(args[0]);
            Screen.height = int.Parse(args[1]);
        }
        Load("MainMenuScene");
        string line;
        // The quit flag is checked before each read, so input after the quitting frame is never
        // consumed. For the input "\nEscape\n\n", two lines are printed and the third stays
        // unread.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            // Empty entries are dropped, so a blank line is a frame with no keys held.
            Console.WriteLine(Step(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)));
        }
    }

    public static void Load(string scene)
    {
        Engine.Clear();
        _mTouched.Clear();
        _mPlayer = null;
        if (scene == "MainMenuScene")
        {
            Set(Add<MiniGameController>("Menu"), "_mClickSound", Add<AudioSource>("Click"));
            return;
        }
        _mPlayer = new GameObject("Player") { tag = "Player" };
        _mPlayer.AddComponent<Collider2D>();
        var properties = _mPlayer.AddComponent<PlayerProperties>();
        Set(properties, "_mEndGameScreen", _mEndScreen = Prefab("EndScreen"));
        Set(properties, "_mProgressText", Add<TextMeshProUGUI>("Progress"));
        Set(properties, "_mPickSound", Add<AudioSource>("Pick"));
        Set(properties, "_mErrorSound", Add<AudioSource>("Error"));
        var camera = Add<Camera>("Camera");
        camera.transform.position = new Vector3(5f, 0f, -10f);
        Set(camera.gameObject.AddComponent<CameraFollow>(), "_mPlayer", _mPlayer);
        Set(_mPlayer.AddComponent<PlayerController>(), "_mCamera", camera);
        Set(Add<TileSpawner>("Spawner"), "_mTileTypes", new List<GroundTile> { Prefab("A").AddComponent<GroundTile>(), Prefab("B").AddComponent<GroundTile>() });
        // Lays out 18 letters in pairs five units apart. Even i takes the next letter of SACRIFICE
        // at y 0, and odd i puts an X below it at y -3.5. For example, i = 17 gives an X at (50,
        // -3.5).
        for (int i = 0; i < 18; i++)
        {
            var text = i % 2 == 0 ? "SACRIFICE"[i / 2].ToString() : "X";
            var letter = Add<Letter>(text);
            letter.transform.position = new Vector3(10f + 5f * (i / 2), -3.5f * (i % 2));
            letter.gameObject.AddComponent<SpriteRenderer>();
            Set(letter, "_mLetter", text);
            Set(letter, "_mParticles", Prefab("Particles"));
        }
    }

    public static string Step(string[] words)
    {
        // The click reaches the menu before the frame runs. In the game scene no controller is
        // found and the send is skipped.
        if (words.Contains("Click"))
        {
            Object.FindObjectOfType<MiniGameController>()?.gameObject.SendMessage("OnMouseDown");
        }
        // Every other word must be a KeyCode name, matched case-sensitively. An unknown word
        // throws.
        Engine.Frame(words.Where(w => w != "Click").Select(Enum.Parse<KeyCode>));
        // Contacts are found by distance, since the engine simulates no physics. The menu has no
        // player, so nothing is checked there.
        foreach (var script in _mPlayer == null ? new MonoBehaviour[0] : Object.FindObjectsOfType<MonoBehaviour>())
        {
            var d = script.transform.position - _mPlayer.transform.position;
            // A tile counts as touched within 5 units on x at any height. A letter counts only
            // within 0.5 on both axes.
            if (script is GroundTile tile && Math.Abs(d.x) < 5f && _mTouched.Add(tile))
            {
                tile.OnCollisionEnter2D(new Collision2D { gameObject = _mPlayer });
            }
            else if (script is Letter letter && Math.Abs(d.x) < 0.5f && Math.Abs(d.y) < 0.5f && _mTouched.Add(letter))
            {
                letter.OnTriggerEnter2D(_mPlayer.GetComponent<Collider2D>());
            }
        }
        // A load requested during the frame is built before reporting, so the returned line
        // already describes the new scene.
        if (SceneManager.pendingScene != null)
        {
            Load(SceneManager.pendingScene);
        }
        if (_mPlayer == null)
        {
            return "MainMenuScene";
        }
        var camera = Object.FindObjectOfType<Camera>();
        var (p, c, v) = (_mPlayer.transform.position, camera.transform.position, camera.rect);
        var tiles = Object.FindObjectsOfType<GroundTile>().Select(t => F(t.transform.position.x));
        return $"MainScene player ({F(p.x, p.y)}) camera ({F(c.x, c.y)}) view ({F(v.x, v.y, v.width, v.height)}) " +
            $"tiles {string.Join(",", tiles)} text '{Object.FindObjectOfType<TextMeshProUGUI>().text}'" + (_mEndScreen.activeSelf ? " game over" : "");
    }

    /// <summary>
    /// Formats with up to three decimals in invariant culture and drops trailing zeros: 0.05f gives
    /// 0.05 and 1/3 gives 0.333.
    /// </summary>
    private static string F(params float[] values) =>
        string.Join(", ", values.Select(v => v.ToString("0.###", CultureInfo.InvariantCulture)));

    private static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    /// <summary>
    /// Inactive, so FindObjectsOfType skips it and its scripts get no frames.
    /// </summary>
    private static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        prefab.SetActive(false);
        return prefab;
    }

    /// <summary>
    /// Writes a non-public instance field by name. A misspelt name makes GetField return null, and
    /// the call then throws.
    /// </summary>
    private static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
