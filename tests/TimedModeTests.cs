/*
 * Exercises timed mode after entering it through the menus. PlayTimed closes the first-round
 * instructions and throws a ball, and each test then drives barrels directly. State is read and
 * written through VariableManager.instance, which holds the clock, score, multiplier and game-over
 * flag. Spawning is checked through SpawnController.instance, which holds the prefabs, the spawn
 * points and the last clone. HitTwice sends two collisions in one frame to check that each barrel
 * type counts only once. SetClock jumps the clock so end-of-round cases run without long waits.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TimedModeTests : PlayerTest
{
    static VariableManager Shared => VariableManager.instance;
    static string Timer => Shared.TimerText.text;

    /// <summary>
    /// Sets the clock fields directly so a test can jump to any remaining time, for example (0, 2)
    /// for two seconds left.
    /// </summary>
    static void SetClock(int minutes, int seconds)
    {
        Shared.minutes = minutes;
        Shared.Seconds = seconds;
    }

    /// <summary>The ball touches a new barrel from the scene's own prefab twice in one frame.</summary>
    static GameObject HitTwice(GameObject prefab)
    {
        // Each call makes a fresh instance, so hits on earlier barrels do not affect this one.
        var barrel = Object.Instantiate(prefab);
        var ball = Game.Find("ball");
        Engine.Frame(() =>
        {
            Engine.Send(barrel, "OnCollisionEnter", new Collision(ball));
            Engine.Send(barrel, "OnCollisionEnter", new Collision(ball));
        });
        return barrel;
    }

    /// <summary>
    /// Picks a bonus prefab by name from the timed-mode list. First throws if the name is not in
    /// the list.
    /// </summary>
    static GameObject Bonus(string name) => SpawnController.instance.BonusBarrelPrefab_TimeBased.First(b => b.name == name);

    [Fact]
    public void ClockStartsAtOneMinuteLosesASecondPerSecondAndEndsTheRoundOnce()
    {
        // Timed play runs at timeScale 2. The first round shows the instructions and saves
        // Instruction as 1.
        Enter("TimeBase_PlayMode");
        Assert.Equal("01:00", Timer);
        Assert.Equal(2f, Time.timeScale);
        Assert.True(Find("InstructionPanel").activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Instruction"));
        Run("click OK", "wait 1");
        // Time left is minutes * 60 + Seconds, and three waited seconds lower it by exactly 3.
        int before = Shared.minutes * 60 + Shared.Seconds;
        Run("wait 3");
        Assert.Equal(before - 3, Shared.minutes * 60 + Shared.Seconds);

        // With two seconds left, a 2.1-second wait reaches zero. The game-over panel shows, sound
        // 6 plays and an interstitial is asked for.
        SetClock(0, 2);
        string output = Run("wait 2.1");
        Assert.Equal("00:00", Timer);
        Assert.True(Find("GameOverPanel").activeSelf);
        Assert.Contains("sound Sounds[6]", output);
        Assert.Contains("interstitial asked for (next level)", output);
        // Three more seconds keep the clock at 00:00 with no second game-over sound, so the round
        // ends only once.
        output = Run("wait 3");
        Assert.Equal("00:00", Timer);
        Assert.DoesNotContain("Sounds[6]", output);

        // After Restart the instructions stay hidden, because Instruction was already saved as 1.
        Run("click Restart", "wait 1");
        Assert.False(Engine.Objects.First(g => g.name == "InstructionPanel").activeSelf);
    }

    [Fact]
    public void BarrelsAppearWithSmokeAtAnotherPointEveryThreeToFiveSeconds()
    {
        PlayTimed();
        // BarrelSpawnPoint is non-public, so reflection reads the array of spawn points.
        var points = SpawnController.instance.GetType().GetField("BarrelSpawnPoint", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .GetValue(SpawnController.instance) as GameObject[];
        // Any object with a HitController counts as a barrel, so bonus barrels are counted too.
        int barrels() => Engine.Objects.Count(g => g.GetComponent<HitController>() != null);
        int start = barrels();
        Run("wait 10");
        Assert.InRange(barrels() - start, 4, 7);

        int regular = 0;
        var last = SpawnController.instance.BarrelClone.transform.position;
        // 200 direct CreateBarrel calls check every spawn. Each barrel sits on a spawn point,
        // never on the same point twice in a row, has a scale x between 1.1 and 2.1, and has smoke
        // at its position.
        for (int i = 0; i < 200; i++)
        {
            SpawnController.instance.CreateBarrel();
            var barrel = SpawnController.instance.BarrelClone;
            Assert.Contains(points, p => p.transform.position == barrel.transform.position);
            Assert.NotEqual(last, barrel.transform.position);
            Assert.InRange(barrel.transform.localScale.x, 1.1f, 2.1f);
            Assert.Contains(Engine.Objects, g => g.name == "Smoke(Clone)" && g.transform.position == barrel.transform.position);
            last = barrel.transform.position;
            if (barrel.name == "TimelyBarrel_Regular(Clone)") regular++;
        }
        // 120 to 160 regular barrels out of 200 means regular barrels make up 60 to 80 percent of
        // spawns.
        Assert.InRange(regular, 120, 160);
    }

    [Fact]
    public void RegularBarrelScoresOnceRaisesTheMultiplierAndAMissResetsIt()
    {
        // A saved high score of 5 lets the test see the record being beaten.
        PlayerPrefs.SetInt("High Score Time Based", 5);
        PlayTimed();
        var regular = SpawnController.instance.NormalBarrelPrefab;
        // Two hits in one frame score only once: the score becomes 1 and the multiplier rises to
        // 2.
        HitTwice(regular);
        Assert.Equal(1, Shared.GameplayScore);
        Assert.Equal(2, Shared.ScoreMultiplier);
        Assert.Equal("2", Find("MultiplierText").GetComponent<TextMesh>().text);
        Assert.False(Shared.NewRecord.activeSelf);

        Run("wait 0.02");
        HitTwice(SpawnController.instance.Barrels_3x);
        // The score goes from 1 to 11, a gain of 10, which matches five points at multiplier 2
        // together with the PlusFive popup. 11 beats the saved 5, so the high score is saved and
        // NewRecord is shown.
        Assert.Equal(11, Shared.GameplayScore);
        Assert.Equal(1, Count("PlusFive(Clone)"));
        Assert.Equal(11, PlayerPrefs.GetInt("High Score Time Based"));
        Assert.True(Shared.NewRecord.activeSelf);

        // With the multiplier at 9, a regular hit leaves it at 9, so it does not rise past 9.
        Shared.ScoreMultiplier = 9;
        HitTwice(regular);
        Assert.Equal(9, Shared.ScoreMultiplier);

        var missed = Object.Instantiate(regular);
        // The enter command moves the regular clone onto ScoreFloor. The barrel is destroyed, the
        // multiplier falls back to 1 and its display is hidden.
        Run("enter TimelyBarrel_Regular(Clone) ScoreFloor");
        Assert.True(missed == null);
        Assert.Equal(1, Shared.ScoreMultiplier);
        Assert.False(Shared.ScoreMultiplierObject.activeSelf);

        var other = HitTwice(Bonus("ExtraTimeBarrel"));
        Run("wait 0.02");
        // The bonus barrel is gone 0.02 seconds after it was hit.
        Assert.True(other == null);
        Assert.Equal(20, Shared.GameplayScore);
    }

    [Fact]
    public void ExtraTimeAddsFiveSecondsOnceAndMinusTimeTakesFiveOnce()
    {
        PlayTimed();
        // 57 seconds plus five is 62, which is shown as 01:02.
        SetClock(0, 57);
        HitTwice(Bonus("ExtraTimeBarrel"));
        Assert.Equal("01:02", Timer);

        // 63 seconds minus five is 58, which is shown as 00:58, and the round goes on.
        SetClock(1, 3);
        HitTwice(Bonus("MinusTimeBarrel"));
        Assert.Equal("00:58", Timer);
        Assert.False(Shared.IsGameOver);
    }

    [Fact]
    public void PenaltyBelowTheLastSecondsEndsTheRoundOnceAtZero()
    {
        PlayTimed();
        // With 3 seconds left, the five-second penalty would go below zero. The clock stops at
        // 00:00, the round ends at once and no later game-over sound follows.
        SetClock(0, 3);
        HitTwice(Bonus("MinusTimeBarrel"));
        Assert.True(Shared.IsGameOver);
        Assert.Equal("00:00", Timer);
        string output = Run("wait 3");
        Assert.Equal("00:00", Timer);
        Assert.DoesNotContain("Sounds[6]", output);
    }

    [Fact]
    public void TimeUpEndsTheRoundAtOnceAndOnlyOnce()
    {
        PlayTimed();
        // TimeUpBarrel sets the clock to zero at once and ends the round without a later game-over
        // sound.
        HitTwice(Bonus("TimeUpBarrel"));
        Assert.Equal("00:00", Timer);
        Assert.True(Shared.IsGameOver);
        Assert.DoesNotContain("Sounds[6]", Run("wait 3"));
    }

    [Fact]
    public void ThreeBarrelPickupBringsThreeBarrelsAndHoldsTheRegularOnesBack()
    {
        PlayTimed();
        // The pickup spawns three 3x barrels and sets Barrel3XGenerated. The regular count holds
        // for 1.4 seconds, and the flag has cleared by 1.6 seconds.
        HitTwice(Bonus("Barrel3x"));
        Assert.Equal(3, Count("TimelyBarrel_Regular_3x(Clone)"));
        Assert.True(Shared.Barrel3XGenerated);
        int regular = Count("TimelyBarrel_Regular(Clone)");
        Run("wait 1.4");
        Assert.Equal(regular, Count("TimelyBarrel_Regular(Clone)"));
        Run("wait 0.2");
        Assert.False(Shared.Barrel3XGenerated);
    }
}
