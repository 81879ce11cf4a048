/*
 * Checks the pause, background, sound and music, exit-confirmation, escape-key and instruction
 * behaviour, and restart, in both the ball and the timed modes. Tests drive the game with scripted
 * commands. They then read the shared VariableManager flags, button names and materials, whether
 * bodies are kinematic, and which panels are active.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BoardTests : PlayerTest
{
    static VariableManager Shared => VariableManager.instance;
    static Rigidbody Can => Shared.BarrelRB[0];

    /// <summary>Ball mode, with the bodies found as when the ball reaches its stop.</summary>
    void PlayBallMode()
    {
        Enter("BallBase_PlayMode");
        Run("enter Ball(Clone) BallStop");
    }

    [Fact]
    public void PauseFreezesTheGameAndResumeUndoesIt()
    {
        PlayBallMode();
        // Pausing turns the same button into Resume, makes the can and the ball kinematic and puts
        // the scoreboard animator into playback; 1.1 s later an interstitial is asked for and
        // FrontPanel3D is active.
        Run("click Pause");
        var button = Find("Resume");
        Assert.Equal("Resume", button.GetComponent<Renderer>().sharedMaterial.name);
        Assert.True(Shared.isPaused);
        Assert.True(Can.isKinematic);
        Assert.True(Shared.CurrentPlayer.GetComponent<Rigidbody>().isKinematic);
        Assert.True(Find("ScoreBoard").GetComponent<Animator>().playback);
        Assert.Contains("interstitial asked for (next level)", Run("wait 1.1"));
        Assert.True(Find("FrontPanel3D").activeSelf);

        Run("click Resume");
        // The button kept from before is renamed Pause on resume, so it is the same object
        // toggling.
        Assert.Equal("Pause", button.name);
        Assert.Equal("Pause", button.GetComponent<Renderer>().sharedMaterial.name);
        Assert.False(Shared.isPaused);
        Assert.False(Can.isKinematic);
        Assert.False(Find("ScoreBoard").GetComponent<Animator>().playback);
    }

    [Fact]
    public void PauseStopsTheSpinningBarrelsInTimedMode()
    {
        PlayTimed();
        Run("click Pause");
        var barrel = SpawnController.instance.BarrelClone;
        // The stack's rotation must not change over half a second of pause; the stub quaternion
        // defines no ==, so Assert.Equal compares its fields exactly.
        var turned = barrel.transform.rotation;
        Run("wait 0.5");
        Assert.Equal(turned, barrel.transform.rotation);
        Assert.True(barrel.GetComponent<Rigidbody>().isKinematic);
        Run("click Resume", "wait 0.1");
        Assert.NotEqual(turned, barrel.transform.rotation);
        Assert.False(barrel.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void BackgroundPausesUnlessAnOverlayHoldsTheGame()
    {
        PlayBallMode();
        // Stands for coming back to the app: every object gets OnApplicationPause(false) in one
        // frame, walked over a copied list so that handlers adding or removing objects leave the
        // walk intact.
        void Return() => Engine.Frame(() => { foreach (var go in Engine.Objects.ToList()) Engine.Send(go, "OnApplicationPause", false); });
        // Coming back without having gone to the background opens no pause panel; after going to
        // the background it does, with one Resume button.
        Return();
        Assert.False(Shared.IsPausePanelOpened);
        Run("background");
        Return();
        Assert.True(Shared.IsPausePanelOpened);
        Assert.Equal(1, Count("Resume"));

        // Going to the background while Escape's exit confirmation is open opens no pause panel,
        // nor does it after game over below.
        Run("click Resume", "wait 1.1", "key Escape", "background");
        Assert.False(Shared.IsPausePanelOpened);
        Run("key Escape", "wait 0.6");

        Run(Throw, Throw, Throw, Throw, Throw, "wait 2", "hit ball BackWall", "wait 0.1", "background");
        Assert.True(Shared.IsGameOver);
        Assert.False(Shared.IsPausePanelOpened);
    }

    [Fact]
    public void SoundAndMusicButtonsFlipTheSavedSettings()
    {
        PlayBallMode();
        // Each click flips its saved setting between 1 and 0 and swaps the button's On or Off
        // material.
        Run("click Sound", "click Music");
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
        Assert.Equal("SoundOff", Find("Sound").GetComponent<Renderer>().sharedMaterial.name);
        Assert.Equal("MusicOff", Find("Music").GetComponent<Renderer>().sharedMaterial.name);
        Run("click Sound");
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.Equal("SoundOn", Find("Sound").GetComponent<Renderer>().sharedMaterial.name);
    }

    [Fact]
    public void BackOpensTheExitConfirmationAndEscapeOrCancelClosesIt()
    {
        PlayBallMode();
        // Back from the pause panel closes it, leaves one object named Pause and opens the
        // confirmation, while the game stays paused and the can kinematic.
        Run("click Pause", "click Back");
        Assert.False(Shared.IsPausePanelOpened);
        Assert.Equal(1, Count("Pause"));
        Assert.True(Find("Confirmation").activeSelf);
        Assert.True(Shared.isPaused);
        Assert.True(Can.isKinematic);

        // Escape closes the confirmation after more than 0.4 s and no more than 0.6 s, unpausing
        // the game.
        Run("key Escape", "wait 0.4");
        Assert.True(Find("Confirmation").activeSelf);
        Run("wait 0.2");
        Assert.False(Engine.Objects.First(g => g.name == "Confirmation").activeSelf);
        Assert.False(Shared.isPaused);
        Assert.False(Can.isKinematic);

        Run("key Escape", "press CancelLoadingMenu", "wait 0.6");
        Assert.False(Shared.IsConfirmationOpened);
        Assert.False(Can.isKinematic);
    }

    [Fact]
    public void BackToMainMenuLeavesAtNormalSpeed()
    {
        PlayTimed();
        Run("key Escape", "press BackToMainMenu");
        Assert.Equal("MainMenu", Engine.scene);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void EscapeIsIgnoredOnGameOverAndStageClear()
    {
        PlayBallMode();
        // Dropping all three cans of the first stack clears the stage, and Escape then opens no
        // confirmation; the same holds after the timed mode's TimeUpBarrel, made here by hand,
        // ends the game.
        Run("enter Can1 ScoreFloor", "enter Can2 ScoreFloor", "enter CanExtraBall ScoreFloor", "wait 2", "key Escape");
        Assert.True(Find("StageClearPanel").activeSelf);
        Assert.False(Shared.IsConfirmationOpened);

        Run("press BackToMainMenu", "wait 0.1");
        PlayTimed();
        Object.Instantiate(SpawnController.instance.BonusBarrelPrefab_TimeBased.First(b => b.name == "TimeUpBarrel"));
        Run("hit ball TimeUpBarrel(Clone)", "key Escape");
        Assert.True(Shared.IsGameOver);
        Assert.False(Shared.IsConfirmationOpened);
    }

    [Fact]
    public void InstructionsOpenOnTheFirstPageWrapBothWaysAndOkGoesOn()
    {
        PlayBallMode();
        // Information replaces the pause panel with page 1; Previous wraps from 1 to 5 and Next
        // from 5 back to 1, hiding the page it leaves.
        Run("click Pause", "click Information");
        Assert.False(Shared.IsPausePanelOpened);
        Assert.True(Find("Instruction1").activeSelf);
        Run("click Previous");
        Assert.True(Find("Instruction5").activeSelf);
        Assert.True(Find("InstructionText5").activeSelf);
        Assert.False(Engine.Objects.First(g => g.name == "Instruction1").activeSelf);
        Run("click Next");
        Assert.True(Find("Instruction1").activeSelf);
        Run("click Next", "click Next");
        Assert.True(Find("Instruction3").activeSelf);

        // OK keeps the game paused for more than 0.9 s and unpauses it by 1.1 s, with the panel
        // gone.
        Run("click OK", "wait 0.9");
        Assert.True(Shared.isPaused);
        Run("wait 0.2");
        Assert.False(Shared.isPaused);
        Assert.False(Engine.Objects.First(g => g.name == "InstructionPanel").activeSelf);

        Run("click Pause", "click Information");
        Assert.True(Find("InstructionText1").activeSelf);
        Assert.False(Engine.Objects.First(g => g.name == "InstructionText3").activeSelf);
    }

    [Fact]
    public void RestartStartsTheSameModeAgain()
    {
        Enter("TimeBase_PlayMode");
        // After three seconds of play, Restart reloads the timed scene with the timer back at
        // 01:00 and the score at 0.
        Run("click OK", "wait 3", "click Restart", "wait 0.1");
        Assert.Equal("GamePlay_TimeBased", Engine.scene);
        Assert.Equal("01:00", Shared.TimerText.text);
        Assert.Equal("0", Find("Score").GetComponent<TextMesh>().text);
    }
}
