/*
 * Drives the main menu as a player would, through the PlayerTest base, which starts the game on
 * its own prefs file before each test. Each test issues commands with Run and checks the scene,
 * saved settings, spawned objects or printed output. The tests cover first-start defaults, the
 * timing of the attract loop, throwing the menu ball by dragging, the idle hand hint and the
 * privacy button.
 */
using System.Linq;
using System.IO;
using UnityEngine;
using Xunit;

public class MainMenuTests : PlayerTest
{
    [Fact]
    public void FirstStartResetsSettingsAndLaterStartsKeepThem()
    {
        // The base constructor already called Game.Start on a new prefs file, so these values are
        // the first-start defaults.
        Assert.Equal("MainMenu", Engine.scene);
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.True(PlayerPrefs.HasKey("High Score Ball Based"));
        PlayerPrefs.SetInt("Music", 0);
        PlayerPrefs.SetInt("High Score Ball Based", 7);

        // A second start on the same file keeps the values set above: Music stays 0 and the
        // ball-based high score stays 7.
        Game.Start(prefs);
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
        Assert.Equal(7, PlayerPrefs.GetInt("High Score Ball Based"));

        // Saved settings without the first-start marker are wiped back to the defaults.
        File.WriteAllText(prefs, "Music=0\nHigh Score Ball Based=7\n");
        Game.Start(prefs);
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        // The high score drops from 7 to 0, so the wipe covers scores as well as sound settings.
        Assert.Equal(0, PlayerPrefs.GetInt("High Score Ball Based"));
    }

    [Fact]
    public void AttractLoopSendsABallAndAStackEverySixSeconds()
    {
        // One second in, the first cycle has placed one ball at (0, 1, 20) and one stack.
        Run("wait 1");
        var first = Find("AttractBall(Clone)");
        Assert.Equal(new Vector3(0, 1, 20), first.transform.position);
        Assert.Equal(1, Count("AttractStack(Clone)"));

        // At 6.5 seconds in total the next cycle has run. The first ball is destroyed, so Unity's
        // overloaded == reports it as null, and exactly one replacement ball and one stack exist.
        Run("wait 5.5");
        Assert.True(first == null);
        Assert.Equal(1, Count("AttractBall(Clone)"));
        Assert.Equal(1, Count("AttractStack(Clone)"));
        Assert.NotEqual(new Vector3(0, -2, 0), Find("AttractBall(Clone)").transform.position);
    }

    [Fact]
    public void DragPastFiftyPixelsThrowsTheMenuBallAndAFreshOneAppears()
    {
        // The second drag moves 40 pixels, from y 200 to 240, which is under the fifty-pixel
        // threshold. The ball stays at rest and no second ball appears.
        Run("wait 0.5", "drag 360 200 360 240");
        Assert.Equal(1, Count("MenuBall(Clone)"));
        Assert.Equal(Vector3.zero, Find("MenuBall(Clone)").GetComponent<Rigidbody>().velocity);

        // A 200-pixel drag throws the ball. It is renamed ball, loses its MenuBallController and
        // gains velocity, and a fresh MenuBall(Clone) appears, giving two.
        Assert.Contains("thrown MenuBall(Clone)", Run("drag 360 200 360 400"));
        var thrown = Find("ball");
        Assert.NotEqual(Vector3.zero, thrown.GetComponent<Rigidbody>().velocity);
        Assert.Null(thrown.GetComponent<MenuBallController>());
        Assert.Equal(2, Count("MenuBall(Clone)"));
    }

    [Fact]
    public void HandHintShowsWithNoThrowInTheFirstEightSeconds()
    {
        // At 7.8 seconds, still inside the eight-second window, the Hand object exists but is
        // inactive. At 8.2 seconds it has been shown.
        Run("wait 7.8");
        Assert.False(Engine.Objects.First(g => g.name == "Hand").activeSelf);
        Run("wait 0.4");
        Assert.True(Find("Hand").activeSelf);
    }

    [Fact]
    public void PrivacyPolicyButtonOpensThePolicyPage()
    {
        // Run returns what was printed, so the open request is checked as text.
        Assert.Contains("open https://privacy.example/policy", Run("press OpenPrivacyPolicy"));
    }
}
