/*
 * Plays command lines through Host and checks the printed output against game rules. The
 * constructor captures console output, clears saved prefs, resets the frame step and starts at the
 * menu. Play clears the captured text first, so it returns only what its own lines printed. Level
 * and Launched prepend the clicks that open level 1, and then a press, drag and release, so each
 * test starts from a known point.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class GameTests
{
    StringWriter output = new();

    public GameTests()
    {
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        // Time is static and some tests shorten the step, so it is restored for every test.
        Time.deltaTime = 0.02f;
        Host.Start();
    }

    string Play(params string[] lines)
    {
        output.GetStringBuilder().Clear();
        foreach (string line in lines)
        {
            Host.Step(line);
        }
        return output.ToString();
    }

    string Level(params string[] lines) => Play(["click play", "click 1", .. lines]);

    /// <summary>
    /// The drag has no horizontal move, so the launch doesn't turn the ball.
    /// </summary>
    string Launched(params string[] lines) => Level(["press 0 0", "drag 0 100", "release", .. lines]);

    [Fact]
    public void LevelStart()
    {
        Assert.Contains("LEVEL:  1, hearts 3, turn", Level());
        Assert.NotEqual(default, Host.objects[0].GetComponent<BallLauncher>().baseMat.color);
        for (int heart = 0; heart < 3; heart++)
        {
            // With the heart pref preset, reloading level 1 shows that many hearts, from 0 to 2.
            PlayerPrefs.SetInt("heart", heart);
            Assert.Contains("hearts " + heart, Play("click home", "click 1"));
        }
    }

    [Fact]
    public void Aim()
    {
        Time.deltaTime = 0.01f;
        Assert.Contains("aim 0.5, turn -40,", Level("press 0 0", "drag 100 0"));
        Assert.Contains("aim 1.5,", Play("drag 100 1000", "release"));
    }

    [Fact]
    public void Launch()
    {
        Time.deltaTime = 0.01f;
        Assert.Contains("3, turn 0, velocity (0, 0, 80)", Launched());
    }

    [Fact]
    public void Score()
    {
        PlayerPrefs.SetInt("heart", 2);
        // Scoring must print the hoop sound, then the vibration, then a summary with the win
        // particle.
        Assert.Matches("hoop\nvibrate\n.*win particle", Launched("fall"));
        // The next level loads between 0.9 and 1.0 seconds after scoring.
        Assert.StartsWith("LEVEL:  1", Play("wait 0.9"));
        Assert.Contains("LEVEL:  2, hearts 3", Play("wait 0.1"));
        // Winning level 1 stores 1 under key "1".
        Assert.Equal(1, PlayerPrefs.GetInt("1"));
        // Falling without a launch doesn't win.
        Assert.DoesNotContain("win", Play("fall", "wait 1"));
    }

    [Fact]
    public void Miss()
    {
        // A launch that stops without scoring costs a heart.
        Assert.Contains("hearts 2", Launched("stop"));
        PlayerPrefs.SetInt("heart", 1);
        // With one heart left, a miss refills the hearts to 3.
        Assert.Contains("hearts 3", Play("press 0 0", "drag 0 100", "release", "stop"));
    }

    [Fact]
    public void FinishHit()
    {
        PlayerPrefs.SetInt("heart", 1);
        // Hitting Finish takes a heart, from 1 to 0, and the next hit at 0 refills to 3.
        Assert.Contains("hearts 0", Level("hit Finish"));
        Assert.Contains("hearts 3", Play("hit Finish"));
    }

    [Fact]
    public void WallHit()
    {
        Assert.EndsWith("wall hit\n", Level("hit wall"));
    }

    [Fact]
    public void Reset()
    {
        // The d key clears every pref, including heart.
        Level("key d");
        Assert.False(PlayerPrefs.HasKey("heart"));
    }

    [Fact]
    public void Menu()
    {
        Assert.Contains("sound off", Play("click mute"));
        // While muted, scoring doesn't vibrate.
        Assert.DoesNotContain("vibrate", Launched("fall", "wait 1"));
        Assert.Contains("sound on", Play("click home", "click back", "click mute"));
        Assert.StartsWith("open https://privacy.example/", Play("click privacy"));
        Assert.StartsWith("quit\n", Play("click quit"));
        // Level 1 was won above, so level 2 is open too.
        Assert.Equal("levels: open 1 2\n", Play("click home"));
    }

    [Fact]
    public void Credits()
    {
        Assert.Matches("^animation: creditanim\n.*shown\n$", Play("click credit"));
        Assert.StartsWith("animation: creditanim1\n", Play("click credit"));
        // The credits hide between 0.46 and 0.56 seconds after the second click.
        Assert.EndsWith("shown\n", Play("wait 0.46"));
        Assert.EndsWith("hidden\n", Play("wait 0.1"));
    }

    [Fact]
    public void LevelPicker()
    {
        // A won level 3 opens level 4.
        PlayerPrefs.SetInt("3", 1);
        // Level 2 is locked, so clicking it leaves the picker open.
        Assert.EndsWith("\nlevels: open 1 4\n", Play("click play", "click 2"));
        // The last object is the label of the 100th button.
        Assert.Equal("100", Host.objects[^1].GetComponent<UnityEngine.UI.Text>().text);
        Assert.Contains("LEVEL:  4", Play("click 4"));
        Assert.EndsWith("hidden\n", Play("click home", "click back"));
    }

    [Fact]
    public void StartVibration()
    {
        PlayerPrefs.SetInt("mute", 1);
        Assert.Contains("\nvibrate\n", Play("click play", "click back"));
    }

    [Fact]
    public void Ads()
    {
        // An ad with an empty placement shows just before level 2 loads.
        Assert.Contains("ad: placement ''\nLEVEL:  2", Launched("fall", "wait 1"));
    }
}
