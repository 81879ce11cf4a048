/*
 * Covers the menus, where a thrown ball hitting a named target picks an action: a scene load, a
 * settings toggle, a mode choice, the exit confirmation or a store tile. Tests chain the Throw
 * drag with hit ball commands. They then read Engine.scene, PlayerPrefs, singletons such as
 * TheGameController.instance and SoundManager.instance, and the printed output. Several checks
 * rely on wait commands because scene loads and link openings happen after a delay.
 */
using UnityEngine;
using Xunit;

public class MenuTests : PlayerTest
{
    /// <summary>
    /// Only Play asks for an interstitial, so the last assertion expects that line exactly when the
    /// target is Play. Exit leads to the MoreGame scene instead of quitting.
    /// </summary>
    [Theory]
    [InlineData("Play", "PlayMode")]
    [InlineData("Settings", "Settings")]
    [InlineData("Exit", "MoreGame")]
    public void MainMenuTargetLoadsItsScene(string target, string scene)
    {
        string output = Run(Throw, "hit ball " + target);
        Assert.Equal(scene, Engine.scene);
        Assert.Equal(target == "Play", output.Contains("interstitial asked for (play)"));
    }

    [Fact]
    public void OnlyTheFirstTargetABallTouchesCountsAndTheOthersTurnHeavy()
    {
        Run(Throw);
        var ball = Find("ball");
        var play = Find("Play");
        var settings = Find("Settings").GetComponent<Rigidbody>();
        var exit = Find("Exit").GetComponent<Rigidbody>();
        // Both collisions are sent within a single frame, so the first contact wins even before
        // any scene change has run.
        Engine.Frame(() =>
        {
            Engine.Send(ball, "OnCollisionEnter", new Collision(play));
            Engine.Send(ball, "OnCollisionEnter", new Collision(settings.gameObject));
        });
        Assert.Equal("PlayMode", Engine.scene);
        // Settings, which was hit second, and Exit, which was never hit, both end with mass 2000.
        // The losing targets are weighted down whether they were touched or not.
        Assert.Equal(2000, settings.mass);
        Assert.Equal(2000, exit.mass);
    }

    [Fact]
    public void SettingsTargetsFlipTheSavedSettingOncePerBall()
    {
        // The same ball hits Sound twice, yet the setting flips only once, from 1 to 0. Sound
        // effects are muted while the background music stays unmuted.
        Run(Throw, "hit ball Settings", Throw, "hit ball Sound", "hit ball Sound", "wait 0.1");
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Assert.Equal("SoundOff", Find("Sound").GetComponent<Renderer>().sharedMaterial.name);
        Assert.All(SoundManager.instance.Sounds, s => Assert.True(s.mute));
        Assert.False(SoundManager.instance.BGMusic.mute);

        // Each toggle needs a new Throw, because one ball flips a setting only once.
        Run(Throw, "hit ball Music", "wait 0.1");
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
        Assert.True(SoundManager.instance.BGMusic.mute);
        // A second ball hitting Sound flips it back to 1 and swaps the material back to SoundOn.
        Run(Throw, "hit ball Sound", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.Equal("SoundOn", Find("Sound").GetComponent<Renderer>().sharedMaterial.name);
        Assert.False(SoundManager.instance.Sounds[0].mute);

        // Music stays at 0 after the restart, because this start is not a first start.
        Game.Start(prefs);
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
    }

    /// <summary>
    /// Ball mode sets the balls back to 5 and the barrels to 0. Timed mode keeps the 2 balls and 3
    /// barrels set by the test.
    /// </summary>
    [Theory]
    [InlineData("BallBase_PlayMode", "GamePlay_BallBased", 5)]
    [InlineData("TimeBase_PlayMode", "GamePlay_TimeBased", 2)]
    public void BallModeResetsTheCountersAndTimedModeKeepsThem(string target, string scene, int balls)
    {
        // Play opens the mode select, and the test then changes TheGameController.instance before
        // choosing a mode.
        Run(Throw, "hit ball Play");
        TheGameController.instance.NumberOfBalls = 2;
        TheGameController.instance.NumberOfBarrels = 3;
        Run(Throw, "hit ball " + target);
        // Both modes load LoadingScene first and store the target scene in LoadedScene.
        // LoadingScene is still shown after 0.15 seconds, and the target scene has loaded by 0.65
        // seconds.
        Assert.Equal("LoadingScene", Engine.scene);
        Assert.Equal(scene, TheGameController.instance.LoadedScene);
        Assert.Equal(balls, TheGameController.instance.NumberOfBalls);
        Assert.Equal(balls == 5 ? 0 : 3, TheGameController.instance.NumberOfBarrels);
        Run("wait 0.15");
        Assert.Equal("LoadingScene", Engine.scene);
        Run("wait 0.5");
        Assert.Equal(scene, Engine.scene);
    }

    [Fact]
    public void ExitConfirmationQuitsOnYesAndGoesBackOnNo()
    {
        // Escape on the main menu opens the exit confirmation instead of quitting.
        Run("key Escape");
        Assert.Equal("Confirmation", Engine.scene);
        // No returns to the main menu and prints a request to open a store page.
        string output = Run(Throw, "hit ball No");
        Assert.Equal("MainMenu", Engine.scene);
        Assert.Contains("open market://details?id=com.solridex.canshootunlimited", output);

        // The LoadConfirmation button reaches the same confirmation scene as Escape does.
        Run("press LoadConfirmation");
        Assert.Equal("Confirmation", Engine.scene);
        // Yes prints quit and sets Engine.quit.
        Assert.Contains("quit", Run(Throw, "hit ball Yes"));
        Assert.True(Engine.quit);
    }

    [Fact]
    public void MoreGamesTileOpensItsStorePageAndIgnoresASecondTile()
    {
        // The first Throw sends the ball to Exit, which loads MoreGame. The second Throw readies a
        // ball in that scene.
        Run(Throw, "hit ball Exit", Throw);
        var ball = Find("ball");
        // One ball hits two tiles, but only the first tile is named in the output. Nothing has
        // been opened after 0.9 seconds.
        string output = Run("hit ball BSR", "hit ball BS3D", "wait 0.9");
        Assert.Contains("Bike Stunt Racing", output);
        Assert.DoesNotContain("Bottle Shoot 3D", output);
        Assert.DoesNotContain("open", output);
        // By 1.1 seconds exactly one open line has been printed and the ball is destroyed.
        // Carriage returns are stripped so the comparison holds with either line ending.
        output = Run("wait 0.2");
        Assert.Equal("open market://details?id=com.solridex.dancetomdancingtom\n", output.Replace("\r", ""));
        Assert.True(ball == null);
    }

    [Fact]
    public void EscapeOrBackReturnsToTheMainMenuFromOtherMenusOnly()
    {
        // Escape from MoreGame and the Back button from Settings both return to the main menu.
        Run(Throw, "hit ball Exit", "key Escape");
        Assert.Equal("MainMenu", Engine.scene);
        Run(Throw, "hit ball Settings", "press Back");
        Assert.Equal("MainMenu", Engine.scene);
        // After 0.1 seconds on the main menu, Escape goes to Confirmation instead.
        Run("wait 0.1", "key Escape");
        Assert.Equal("Confirmation", Engine.scene);
    }

    [Fact]
    public void FloorRemovesTheBallAndTheObstacleSounds()
    {
        Run(Throw);
        var ball = Find("ball");
        // The obstacle plays the sound at index 2 of the sound list.
        Assert.Contains("sound Sounds[2]", Run("hit ball BallObstacle"));
        // The floor destroys the thrown ball, which leaves only the fresh menu ball.
        Run("hit ball BallFloor");
        Assert.True(ball == null);
        Assert.Equal(1, Count("MenuBall(Clone)"));
    }
}
