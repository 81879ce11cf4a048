/*
 * Plays the ball-throwing mode through scripted player commands (enter, drag, hit, wait, press,
 * click and a ready-made throw). Each test then checks ball counts, score and multiplier, stacks,
 * materials, texts, saved PlayerPrefs values, and the sound and interstitial lines in the output.
 * Waits give timed effects such as slow motion, stage loading and game over time to happen before
 * each assertion.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BallModeTests : PlayerTest
{
    static VariableManager Shared => VariableManager.instance;
    static TheGameController Counters => TheGameController.instance;

    /// <summary>Every can of the current stack falls onto the score floor; then the next stage is asked for.</summary>
    string ClearStage()
    {
        // Names of the stack's children that contain "Can", such as Can1, Can2 and CanExtraBall,
        // taken before any command runs.
        var cans = Enumerable.Range(0, SpawnController.instance.BarrelClone.transform.childCount)
            .Select(i => SpawnController.instance.BarrelClone.transform.GetChild(i).name).Where(n => n.Contains("Can")).ToList();
        // Every can enters the score floor, 2.6 s lets the clear take effect and 2.2 s lets the
        // next stack load; both outputs are joined so callers can search them for sounds and
        // interstitial lines.
        string output = Run(cans.Select(c => "enter " + c + " ScoreFloor").Append("wait 2.6").ToArray());
        return output + Run("press LoadNextStage", "wait 2.2");
    }

    [Fact]
    public void PlayStartsWithTheHighScoreFiveBallsTheFirstStackAndAReadyBall()
    {
        PlayerPrefs.SetInt("High Score Ball Based", 12);
        string output = Enter("BallBase_PlayMode");
        Assert.Equal("GamePlay_BallBased", Engine.scene);
        Assert.Equal("12", Find("HighScore").GetComponent<TextMesh>().text);
        Assert.Equal("LeftBalls5", Find("LeftBalls").GetComponent<Renderer>().sharedMaterial.name);
        Assert.Equal(1, Count("Stack1(Clone)"));
        Assert.Equal("Level1", Find("LevelIndicator(Clone)").GetComponent<Renderer>().sharedMaterial.name);
        Assert.False(Shared.FrontPanel.activeSelf);
        Assert.NotNull(Find("Ball(Clone)").GetComponent<BallController>());
        Assert.Contains("sound Sounds[8]", output);
        Run("wait 7");
        Assert.True(Find("Hand").activeSelf);
    }

    [Fact]
    public void ThrowCountsABallDownAndTheLastBallIsTheFinalOne()
    {
        Enter("BallBase_PlayMode");
        // A drag alone leaves the count at 5; only a throw spends a ball.
        Run("drag 360 200 360 240");
        Assert.Equal(5, Counters.NumberOfBalls);

        Run(Throw);
        Assert.NotEqual(Vector3.zero, Find("ball").GetComponent<Rigidbody>().velocity);
        Assert.Equal(4, Counters.NumberOfBalls);
        Assert.Equal("LeftBalls4", Find("LeftBalls").GetComponent<Renderer>().sharedMaterial.name);
        Assert.Equal(2, Count("Ball(Clone)"));

        // Four throws leave one of the five balls, and it is the final one: tagged FinalPlayer and
        // given the FinalBall material.
        Run(Throw, Throw, Throw);
        var last = Shared.CurrentPlayer;
        Assert.Equal("FinalPlayer", last.tag);
        Assert.Equal("FinalBall", last.GetComponent<Renderer>().sharedMaterial.name);
    }

    [Theory]
    [InlineData(100, 1.5f)]
    [InlineData(650, -1.5f)]
    [InlineData(360, 0f)]
    public void CanHitChangesTheBallSpeedByTheTouchBand(int x, float factor)
    {
        // The drag's x picks the band: 100 gives 1.5, 650 gives -1.5 and 360 gives 0; the hit
        // turns the velocity (2, 3, 4) into (2 × factor, 0, 0), e.g. (3, 0, 0) for x 100.
        Enter("BallBase_PlayMode");
        Run($"drag {x} 200 {x} 400");
        var body = Find("ball").GetComponent<Rigidbody>();
        body.velocity = new Vector3(2, 3, 4);
        Run("hit ball Can1");
        Assert.Equal(new Vector3(2 * factor, 0, 0), body.velocity);
    }

    [Fact]
    public void FallenCanScoresTheMultiplierOnceAndANewHighScoreIsSaved()
    {
        PlayerPrefs.SetInt("High Score Ball Based", 1);
        Enter("BallBase_PlayMode");
        // The same can entering twice scores only once: 1 at multiplier 1.
        Run("enter Can1 ScoreFloor", "enter Can1 ScoreFloor");
        Assert.Equal(1, Shared.GameplayScore);
        Assert.False(Shared.NewRecord.activeSelf);

        // At multiplier 3, Can2 adds 3, so the score goes from 1 to 4, beats the saved 1 and is
        // saved at once.
        Shared.ScoreMultiplier = 3;
        string output = Run("enter Can2 ScoreFloor");
        Assert.Equal("4", Find("Score").GetComponent<TextMesh>().text);
        Assert.Equal(4, PlayerPrefs.GetInt("High Score Ball Based"));
        Assert.True(Shared.NewRecord.activeSelf);
        Assert.Contains("sound Sounds[9]", output);
        Assert.Equal(1, Counters.NumberOfBarrels);
    }

    [Fact]
    public void ExtraBallCanGivesOneBallOnce()
    {
        Enter("BallBase_PlayMode");
        // The throw takes five balls to four and the extra-ball can gives one back; a second hit
        // gives none.
        Run(Throw, "hit ball CanExtraBall", "hit ball CanExtraBall");
        Assert.Equal(5, Counters.NumberOfBalls);
        Assert.Equal("ExtraBallCanUsed", Find("CanExtraBall").GetComponent<Renderer>().sharedMaterial.name);

        // Five more throws spend every ball, and the used can gives none, so the wall hit ends the
        // game.
        Run(Throw, Throw, Throw, Throw, Throw, "hit ball CanExtraBall");
        Assert.Equal("FinalPlayer", Find("ball").tag);
        Run("wait 2", "hit ball BackWall", "wait 0.1");
        Assert.True(Shared.IsGameOver);
    }

    [Fact]
    public void BlastBarrelBlowsUpScoresOneAndKeepsTheStackCounts()
    {
        Enter("BallBase_PlayMode");
        Run(Throw);
        ClearStage();
        Assert.Equal(1, Count("Stack2(Clone)"));
        Run(Throw, "hit ball CanBlast");
        // The blast can is gone and a BlastObject is in the scene, while both counters and the
        // body list keep only Can1 and Can2.
        Assert.Equal(4, Shared.GameplayScore);
        Assert.Equal(0, Count("CanBlast"));
        Assert.Equal(1, Count("BlastObject(Clone)"));
        Assert.Equal(2, Counters.NumberOfBarrels);
        Assert.Equal(2, Counters.TotalBarrels);
        Assert.Equal(new[] { "Can1", "Can2" }, Shared.BarrelRB.Select(b => b.name));

        // Sounds[7] plays only when the second remaining can falls, not after the first one alone.
        Run("enter Can1 ScoreFloor");
        Assert.DoesNotContain("Sounds[7]", Run("wait 2"));
        Assert.Contains("sound Sounds[7]", Run("enter Can2 ScoreFloor"));
    }

    [Fact]
    public void BlastingTheLastStandingCanClearsTheStage()
    {
        Enter("BallBase_PlayMode");
        Run(Throw);
        ClearStage();
        string output = Run("enter Can1 ScoreFloor", "enter Can2 ScoreFloor", Throw, "hit ball CanBlast", "wait 2");
        Assert.Contains("sound Sounds[7]", output);
        Assert.True(Find("StageClearPanel").activeSelf);
    }

    [Fact]
    public void ClearedStackShowsStageClearAndTheNextStackRaisesOrResetsTheMultiplier()
    {
        Enter("BallBase_PlayMode");
        Run(Throw);
        string output = ClearStage();
        Assert.Contains("sound Sounds[7]", output);
        Assert.Contains("interstitial asked for (next level)", output);
        Assert.Equal(1, Count("Stack2(Clone)"));
        Assert.Equal(0, Count("Stack1(Clone)"));
        // A stack cleared with one throw refills the balls to 5 and raises the multiplier to 2;
        // one cleared with two throws leaves 4 balls and resets it to 1; a preset 9 is kept after
        // a one-throw clear.
        Assert.Equal(5, Counters.NumberOfBalls);
        Assert.Equal(2, Shared.ScoreMultiplier);
        Assert.Equal("2", Find("MultiplierText").GetComponent<TextMesh>().text);

        Run(Throw, Throw);
        ClearStage();
        Assert.Equal(4, Counters.NumberOfBalls);
        Assert.Equal(1, Shared.ScoreMultiplier);

        Shared.ScoreMultiplier = 9;
        Run(Throw);
        ClearStage();
        Assert.Equal(9, Shared.ScoreMultiplier);
        Assert.Equal(1, Count("Stack1(Clone)"));
    }

    [Fact]
    public void FinalBallSlowsTimeAndTheWallEndsTheGameOnceTheCansRest()
    {
        Enter("BallBase_PlayMode");
        // 0.7 s after the fifth throw, time runs at half speed; one more second restores it.
        Run(Throw, Throw, Throw, Throw, Throw, "wait 0.7");
        Assert.Equal(0.5f, Time.timeScale);
        Run("wait 1");
        Assert.Equal(1f, Time.timeScale);

        var can = Shared.BarrelRB[0];
        // A can that is still moving holds off game over after the ball hits the back wall; once
        // it stops, the game ends within 0.1 s.
        can.velocity = Vector3.up;
        Run("hit ball BackWall", "wait 1");
        Assert.False(Shared.IsGameOver);
        can.velocity = Vector3.zero;
        Run("wait 0.1");
        Assert.True(Shared.IsGameOver);
        Assert.True(Find("GameOverPanel").activeSelf);
        Assert.False(Engine.Objects.First(g => g.name == "UseExtraBall").activeSelf);
        Assert.Contains("interstitial asked for (next level)", Run("wait 1"));
    }

    [Fact]
    public void SavedExtraBallContinuesTheGame()
    {
        PlayerPrefs.SetInt("Extra Ball", 2);
        Enter("BallBase_PlayMode");
        // Two saved extra balls show the continue button at game over; pressing it spends one of
        // them and gives one fresh ball with its controller and normal material.
        Run(Throw, Throw, Throw, Throw, Throw, "wait 2", "hit ball BackWall", "wait 0.1");
        Assert.True(Find("UseExtraBall").activeSelf);
        Run("press UseExtraBall", "wait 1.1");
        Assert.False(Shared.IsGameOver);
        Assert.Equal(1, PlayerPrefs.GetInt("Extra Ball"));
        Assert.Equal(1, Counters.NumberOfBalls);
        Assert.NotNull(Shared.CurrentPlayer.GetComponent<BallController>());
        Assert.Equal("Ball", Shared.CurrentPlayer.GetComponent<Renderer>().sharedMaterial.name);
    }

    [Fact]
    public void RestartBeginsAgainWithFiveBallsAndBackLeavesAtNormalSpeed()
    {
        Enter("BallBase_PlayMode");
        Run(Throw, Throw, "click Restart");
        Assert.Equal("GamePlay_BallBased", Engine.scene);
        Assert.Equal(5, Counters.NumberOfBalls);
        Run("wait 1.1", Throw, Throw, Throw, Throw, Throw, "wait 0.7");
        Assert.Equal(0.5f, Time.timeScale);
        // Leaving at slowed time must reset the scale to 1, because Time.timeScale is a static
        // value that outlives the scene.
        Run("press Back");
        Assert.Equal("MainMenu", Engine.scene);
        Assert.Equal(1f, Time.timeScale);
    }
}
