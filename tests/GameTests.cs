/*
 * Drives the game through Program.Load and Program.Step, asserting on the status line each step
 * returns and on console text such as played sounds. The constructor runs before every test,
 * redirecting output and building a fresh game scene. Screen, Input and Time.frameCount are not
 * reset between tests. Frame counts assume 60 frames per second.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in keeps static state, so the tests stay in one class.
public class GameTests
{
    /// <summary>
    /// Collects console writes, such as the play lines from AudioSource.Play.
    /// </summary>
    private readonly StringWriter _mOutput = new();

    public GameTests()
    {
        Console.SetOut(_mOutput);
        Program.Load("MainScene");
    }

    /// <summary>
    /// Returns the line of the last step, or null when frames is 0.
    /// </summary>
    private static string Run(int frames, params string[] keys)
    {
        string line = null;
        for (int i = 0; i < frames; i++)
        {
            line = Program.Step(keys);
        }
        return line;
    }

    private static PlayerProperties Player => Object.FindObjectOfType<PlayerProperties>();

    /// <summary>
    /// Gives the distance moved on x in the last frame of a run that holds DownArrow throughout.
    /// </summary>
    private static float Stride(int frames)
    {
        Run(frames - 1, "DownArrow");
        var x = Player.transform.position.x;
        Run(1, "DownArrow");
        return Player.transform.position.x - x;
    }

    [Fact]
    public void ClickPlaysTheSoundAndLoadsTheGameOneSecondLater()
    {
        Program.Load("MainMenuScene");
        Assert.Equal("MainMenuScene", Run(1, "Click"));
        Assert.Equal("play Click", _mOutput.ToString().Trim());
        // The click step and 59 more stay in the menu, and the 61st step reports the game scene.
        Assert.Equal("MainMenuScene", Run(59));
        Assert.StartsWith("MainScene player (0, 0)", Run(1));
    }

    [Fact]
    public void EscapeInTheMenuEndsTheProgram()
    {
        Console.SetIn(new StringReader("\nEscape\n\n"));
        Program.Main(new string[0]);
        // Escape quits during the second line, so only two lines print.
        Assert.Equal("MainMenuScene\nMainMenuScene\n", _mOutput.ToString());
    }

    [Fact]
    public void RunnerMovesRightAndDropsOneLaneWhileDownIsHeld()
    {
        Assert.Contains("player (0.05, 0)", Run(1));
        // Each frame moves 0.05 on x, so three more frames go from 0.05 to 0.2.
        Assert.Contains("player (0.2, -3.5)", Run(3, "DownArrow"));
        Assert.Contains("player (0.3, 0)", Run(2, "UpArrow"));
    }

    [Fact]
    public void SpeedGrowsFromFiveSecondsEveryTwoUpToHalfButNotWhileStaying()
    {
        Assert.Equal(0.05f, Stride(301), 3);
        Assert.Equal(0.051f, Stride(1), 3);
        Assert.Equal(0.051f, Stride(119), 3);
        Player.IsStaying = true;
        Assert.Equal(0.052f, Stride(240), 3);
        Player.IsStaying = false;
        Assert.Equal(0.5f, Stride(60000), 0.01f);
    }

    [Fact]
    public void EscapeInTheGameGoesBackToTheMenu()
    {
        Run(1);
        Assert.Equal("MainMenuScene", Run(1, "Escape"));
    }

    [Fact]
    public void ViewKeepsItsAspectWithBarsAboveOrAtTheSides()
    {
        Assert.Contains("view (0, 0.089, 1, 0.821)", Run(1));
        Screen.width = 2560;
        Program.Load("MainScene");
        var wide = Run(1);
        // Screen is static, so the width is restored for the other tests.
        Screen.width = 1920;
        Assert.Contains("view (0.043, 0, 0.914, 1)", wide);
    }

    [Fact]
    public void CameraKeepsItsOffsetAndStaysLevel()
    {
        Assert.Contains("player (0.5, -3.5) camera (5.5, 0)", Run(10, "DownArrow"));
    }

    [Fact]
    public void EachTileSpawnsOneMoreOnceAndSevenAreKept()
    {
        Assert.Contains("tiles 0,10,20,30,40 ", Run(1));
        // The first step already handed the tile at x 0 its collision. Another call leaves the
        // tile list unchanged.
        Object.FindObjectOfType<GroundTile>().OnCollisionEnter2D(new Collision2D { gameObject = Player.gameObject });
        Assert.Contains("tiles 0,10,20,30,40 ", Run(1));
        Assert.Contains("tiles 10,20,30,40,50,60,70 ", Run(600));
    }

    [Fact]
    public void LetterSpinsAndOnPickupHandsItOnShowsParticlesAndHides()
    {
        var letter = Object.FindObjectOfType<Letter>();
        Run(1);
        // One frame turns the letter -20/60 degrees on z.
        Assert.Equal(-20f / 60f, letter.transform.eulerAngles.z, 3);
        Assert.Contains("text 'S'", Run(220));
        letter.OnTriggerEnter2D(Object.FindObjectOfType<Collider2D>());
        Assert.False(letter.gameObject.GetComponent<SpriteRenderer>().enabled);
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.parent == letter.transform);
    }

    [Fact]
    public void SpellingSacrificeStopsTheRunAndAWrongLetterClearsIt()
    {
        Run(220);
        // The lower lane meets an X, which empties the text and plays the error sound after the
        // earlier pick.
        Assert.Contains("text ''", Run(100, "DownArrow"));
        Assert.Matches("(?s)play Pick.*play Error", _mOutput.ToString());
        Program.Load("MainScene");
        var end = Run(1100);
        Assert.EndsWith("text 'SACRIFICE' game over", end);
        // Once the game is over, a further frame returns the same line.
        Assert.Equal(end, Run(1));
    }

    [Fact]
    public void WeightedIndexNeverPicksAZeroWeightBeforeTheLast()
    {
        var spawner = Object.FindObjectOfType<TileSpawner>();
        Assert.Equal(2, spawner.GetRandomWeightedIndex(new[] { 0, 0, 5 }));
        Assert.Equal(1, spawner.GetRandomWeightedIndex(new[] { 0, 5, 0 }));
    }
}
