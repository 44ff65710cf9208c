/*
 * Plays the road scene "Game": each test boots with chosen preferences, waits for the level to
 * appear, then builds roads with Road(offset) and checks where the car ends, the labels, saved
 * values and ads. Some tests call private GameManager rolls by reflection or reboot until a random
 * pillar turns up.
 */
using System;
using System.Linq;
using System.Reflection;
using GameAnalyticsSDK;
using UnityEngine;
using Xunit;

public class RoadTests : Play
{
    /// <summary>
    /// The only gaps allowed between the current and the target pillar; the level-start test checks
    /// that the first gap is one of these.
    /// </summary>
    static readonly float[] distances = { 2.5f, 3, 3.5f, 4, 4.5f, 5, 5.5f, 6, 6.5f, 7 };

    [Fact]
    public void LevelStartsFromItsSavedNumber()
    {
        Boot("Game", "level=12");
        // The first tweened item starts below a tenth of its scale and must reach 1 by the end of
        // the 1.1 s wait.
        Assert.True(Find<GameTweener>().ForTweens[0].transform.localScale.x < 0.1f);
        Run("wait 1.1");
        Assert.True(Shows("text Level: 12") && Shows("text PillarsLeft: 6"));
        Vector3 gap = Gm.targetPillar.transform.position - Gm.currentPillar.transform.position;
        Assert.Contains(gap.magnitude, distances);
        Assert.Contains(Gm.nextPillar.transform.localScale.x, new[] { 0.65f, 1, 1.2f });
        // Level 12 expects BackgroundColors[11 % 3], that is index 2.
        Assert.Equal(Find<ColorManager>().BackgroundColors[11 % 3], Find<Camera>().backgroundColor);
        Assert.Equal(1, Find<GameTweener>().ForTweens[0].transform.localScale.x);
        Assert.False(Gm.tutorial.activeSelf);
        Assert.Contains("Start game 0", GameAnalytics.events);
    }

    [Fact]
    public void FirstLevelShowsTheTutorial()
    {
        Boot("Game");
        Run("wait 1.1");
        Assert.True(Gm.tutorial.activeSelf);
    }

    [Fact]
    public void RoadToThePillarTakesTheCarThere()
    {
        Boot("Game", "level=2");
        Run("wait 1");
        GameObject target = Gm.targetPillar;
        Road(0);
        // After the drive, the car stands on a pillar whose parent is the old target, and a new
        // target is chosen.
        Assert.Equal(target, Gm.currentPillar.transform.parent.gameObject);
        Assert.Equal(0, Gm.nextpos.parent.eulerAngles.z);
        Assert.True(Shows("text Score: 8") && Shows("text OverLayPerfect: Perfect!") && Shows("text PillarsLeft: 4"));
        Assert.NotEqual(target, Gm.targetPillar);
        Assert.Equal(8, PlayerPrefs.GetInt("HighScore"));
    }

    [Theory]
    [InlineData(0.15f, "Great!", 3)]
    [InlineData(0.25f, "Good!", 2)]
    [InlineData(0.4f, "Ok!", 1)]
    public void ScoreFollowsTheTipsDistanceToTheCentre(float offset, string overlay, int perLevel)
    {
        Boot("Game", "level=2");
        Run("wait 1");
        // A full-width pillar, so that the tip lands on it.
        Gm.targetPillar.transform.localScale = Vector3.one;
        Road(offset);
        // The stored score is twice the rating's points in this level-2 run: "Good!" gives 2 * 2 =
        // 4.
        Assert.Equal(2 * perLevel, BetweenLevelsScript.store.GameScore);
        // The rating may appear under any of the three overlay labels, so any one of them passes.
        Assert.True(Shows("text OverLayOk: " + overlay) || Shows("text OverLayGood: " + overlay) || Shows("text OverLayGreat: " + overlay));
    }

    [Theory]
    [InlineData(-1.2f)]
    [InlineData(1.4f)]
    public void MissedRoadEndsTheGame(float offset)
    {
        int raised = 0;
        GameEvent.OnGameOver = (sender, e) => raised++;
        Boot("Game");
        Run("wait 1");
        Road(offset);
        GameEvent.OnGameOver = null;
        Assert.Equal(1, raised);
        Assert.True(Gm.player.transform.position.y < 0);
        Assert.True(Shows("buttons: retry | Restart | Home"));
    }

    [Fact]
    public void RetryPutsTheCarBackOnTheLastPillarOncePerScene()
    {
        Boot("Game");
        Run("wait 1");
        Road(0);
        GameObject last = Gm.currentPillar;
        Road(-1.2f);
        Run("retry");
        Assert.Equal(last, Gm.currentPillar);
        Assert.Equal(last.transform.parent.position.x, Gm.player.transform.position.x, 3);
        // Retry restores the score and pillars left from before the missed road, and the next good
        // road counts down from there.
        Assert.True(Shows("text Score: 4") && Shows("text PillarsLeft: 4"));
        Road(0);
        Assert.True(Shows("text PillarsLeft: 3"));
        Road(-1.2f);
        Assert.True(Shows("buttons: Restart | Home"));
    }

    [Fact]
    public void RetryAfterARoadHeldToTheCap()
    {
        Boot("Game");
        Run("wait 1");
        Road(0);
        // A 3.5 s hold builds a road that misses; retry after it must still leave a road that
        // lands.
        Run("hold 3.5");
        Run("wait 4");
        Run("retry");
        Run("wait 0.1");
        Road(0);
        Assert.True(Shows("text PillarsLeft: 3"));
    }

    [Fact]
    public void RestartsCountDownToAnInterstitial()
    {
        Boot("Game");
        Run("wait 1");
        Road(0);
        int count = BetweenLevelsScript.store.waitBetweenAdsCount;
        Assert.InRange(count, 2, 3);
        // The loop makes count + 1 missed-and-restarted runs: with a count of 2 that is three
        // restarts, after which exactly one interstitial has shown and the count is set back into
        // 2..3.
        for (int i = count; i >= 0; i--)
        {
            Road(-1.2f);
            Run("Restart");
            Assert.True(Shows("text Score: 0"));
            Run("wait 1");
        }
        Assert.Equal(1, IronSource.Agent.interstitialsShown);
        Assert.InRange(BetweenLevelsScript.store.waitBetweenAdsCount, 2, 3);
    }

    [Fact]
    public void EndPillarCompletesTheLevel()
    {
        Boot("Game", "level=2");
        Run("wait 1");
        // Five centred roads from level 2 reach the pillar tagged EndPillar, which saves level 3
        // and fires the success and money animations.
        for (int i = 0; i < 5; i++) Road(0);
        Assert.Equal("EndPillar", Gm.currentPillar.transform.parent.tag);
        Assert.Equal(3, PlayerPrefs.GetInt("level"));
        Assert.Contains("Success", Gm.player.GetComponent<Animator>().triggers);
        Assert.Contains("GiveMoney", Gm.character.Anim.triggers);
        // After 3 s the reward screen shows; the coins reach the preferences only when Continue is
        // pressed.
        Run("wait 3");
        Assert.True(Shows("text CharacterCoins: +0") && Shows("buttons: Continue"));
        Assert.Equal(10, EconomyManager.instance.coins);
        Run("Continue");
        Assert.Equal(10, PlayerPrefs.GetInt("coins"));
        Assert.True(Shows("text Level: 3"));
    }

    [Fact]
    public void HomeLoadsTheMenu()
    {
        Boot("Game");
        Run("wait 1");
        Road(-1.2f);
        Run("Home");
        Assert.Equal("Menu", Engine.sceneName);
    }

    [Fact]
    public void MovingAndGrowingPillarsComeFromTheirLevels()
    {
        MethodInfo moving = typeof(GameManager).GetMethod("GetMovingPillar", BindingFlags.Instance | BindingFlags.NonPublic);
        MethodInfo growing = typeof(GameManager).GetMethod("GetIncreasingPillar", BindingFlags.Instance | BindingFlags.NonPublic);
        Boot("Game", "level=14");
        // Each private roll is called 200 times so that a random true shows up; level 14 can grow
        // a pillar but never moves one, and level 15 can move one.
        Assert.Contains(true, Enumerable.Range(0, 200).Select(i => (bool)growing.Invoke(Gm, null)));
        Assert.DoesNotContain(true, Enumerable.Range(0, 200).Select(i => (bool)moving.Invoke(Gm, null)));
        Boot("Game", "level=15");
        Assert.Contains(true, Enumerable.Range(0, 200).Select(i => (bool)moving.Invoke(Gm, null)));
    }

    // Boots level 35 until the first target pillar is one that the roll turned on.
    static Transform TargetThat(Func<GameObject, bool> rolled)
    {
        // Tries up to 100 boots; if none matches, the last boot's target pillar is used.
        for (int i = 0; i < 100; i++)
        {
            Boot("Game", "level=35");
            Run("wait 0.05");
            if (rolled(Gm.targetPillar)) break;
        }
        Run("wait 1");
        return Gm.targetPillar.transform;
    }

    [Fact]
    public void MovingAndGrowingPillarsStopWhenThePlayerHolds()
    {
        Transform moving = TargetThat(p => p.GetComponent<MovingPillar>().isMoving);
        float x = moving.position.x;
        Run("wait 0.2");
        Assert.NotEqual(x, moving.position.x);
        // A short hold must freeze the moving pillar where it is; the growing pillar below is
        // frozen the same way.
        Run("hold 0.1");
        x = moving.position.x;
        Run("wait 0.5");
        Assert.Equal(x, moving.position.x);

        Transform growing = TargetThat(p => p.GetComponent<IncreasingPillar>().isIncresing);
        Assert.NotEqual(1, growing.localScale.x);
        Run("hold 0.1");
        float width = growing.localScale.x;
        Run("wait 0.5");
        Assert.Equal(width, growing.localScale.x);
    }

    [Fact]
    public void CarUsedInTheStoreIsTheCarOfTheGame()
    {
        Boot("Menu", "coins=150");
        Run("Buy Car");
        Run("Play");
        Assert.Equal("Red car(Clone)", Gm.player.GetComponent<PlayerController>().model.name);
        // The bought car's model replaces the default "Model" child on the player.
        Assert.Null(Gm.player.transform.Find("Model"));
    }
}
