/*
 * Drives the flip scene "Game1" through Play's text commands and checks what each input leaves in
 * the gameManager found after boot. Launch gets the game started; most tests then hold to spin
 * player2 and wait for the landing, reading meters, animators, audio, cameras, coins and screen
 * text.
 */
using UnityEngine;
using UnityEngine.Playables;
using Xunit;

public class FlipTests : Play
{
    static gameManager gm;

    // Player1 falls on the ramp and throws player2; then the game starts with player2 in the air.
    static void Launch()
    {
        Boot("Game1", "coins=3");
        gm = Find<gameManager>();
        Run("wait 1.05");
        Run("Start");
    }

    [Fact]
    public void StartLetsHoldingPlay()
    {
        Boot("Game1");
        gm = Find<gameManager>();
        Run("hold 1.5");
        Assert.Equal(0, gm.tapiaho.fillAmount);
        Assert.Equal(0, gm.player2.transform.eulerAngles.x);
        Run("Start");
        Assert.Contains("GameStart", gm.CanvasAnimator.triggers);
        Assert.Equal(DirectorUpdateMode.Manual, gm.pb.timeUpdateMode);
    }

    [Fact]
    public void HoldingSpinsAndFillsTheMeter()
    {
        Launch();
        Run("hold 0.3");
        float fill = gm.tapiaho.fillAmount;
        Assert.True(fill > 0 && gm.player2.transform.rotation.x != 0);
        Run("wait 0.2");
        Assert.True(gm.tapiaho.fillAmount < fill);
        Run("hold 0.9");
        Assert.Equal(true, gm.tapiahiAnimator.parameters["SpecialMode"]);
        Assert.Equal(12, gm.currentForce);
    }

    [Theory]
    [InlineData(0f)]
    [InlineData(-0.01f)]
    public void FullFlipCountsACombo(float drift)
    {
        Launch();
        // Starts player2 at an angle just below zero to check that a flip still counts when the
        // turn begins there.
        gm.player2.transform.rotation = Quaternion.Euler(0, 0, drift);
        Run("hold 0.785");
        Assert.True(Shows("text Combo: X1"));
        Assert.NotNull(gm.player2.transform.Find("SpinEffect(Clone)"));
        Assert.Contains(gm.spinCompletedAudio, gm.audioSource.played);
    }

    [Fact]
    public void UprightLandingThrowsTheOtherPlayer()
    {
        Launch();
        Run("hold 0.785");
        Run("wait 1.5");
        Assert.True(gm.player1.GetVelocity() > 0);
        Assert.Equal(11, gm.currentForce);
        Assert.Equal(8.5f, gm.player1.rotationTorque);
        // Coins are the starting 3 plus whole hundreds of points: 450 points gives 3 + 4 = 7.
        Assert.InRange(gm.totalPoints, 400, 600);
        Assert.Equal(3 + gm.totalPoints / 100, EconomyManager.instance.coins);
        Assert.True(Shows("text Combo: X0"));
    }

    [Fact]
    public void HeightFillsTheBarAgainstTheLastPeak()
    {
        Launch();
        Run("hold 0.785");
        Run("wait 1.6");
        // Height is counted in hundredths above y 0.6, and the bar holds it as a share of
        // totalPoints: y 3.1 gives 250, and with 500 points the bar is 0.5.
        int hight = (int)((gm.player1.transform.position.y - 0.6f) * 100);
        Assert.Equal((float)hight / gm.totalPoints, gm.bar.fillAmount, 3);
        // The label is whole hundreds of points times 3.2, cut to an integer: 450 points gives 4 *
        // 3.2 = 12.8, shown as 12.
        Assert.True(Shows("text Height: " + (int)((gm.totalPoints / 100) * 3.2)));
        Assert.True(gm.pb.time > 0);
    }

    [Theory]
    [InlineData(0.4f)]
    [InlineData(0.68f)]
    public void LandingUpsideDownOrTiltedEndsTheGame(float hold)
    {
        int raised = 0;
        GameEvent.OnGameOver = (sender, e) => raised++;
        Launch();
        Run("hold " + hold);
        Run("wait 1.8");
        // The handler is cleared before the asserts, so a failing assert cannot leave it counting
        // in later tests that share the static world.
        GameEvent.OnGameOver = null;
        Assert.Equal(1, raised);
        Assert.Equal(EconomyManager.instance.coins, PlayerPrefs.GetInt("coins"));
        Assert.True(gm.GameOverCam.activeSelf && !gm.GameCam.activeSelf);
        Assert.True(gm.player1.transform.position.y > 1);
        // The GameOver trigger comes after the camera switch: it is absent 1.8 s after the hold
        // and present a second later.
        Assert.DoesNotContain("GameOver", gm.CanvasAnimator.triggers);
        Run("wait 1");
        Assert.Contains("GameOver", gm.CanvasAnimator.triggers);
    }

    [Fact]
    public void RestartReloadsTheScene()
    {
        Launch();
        Run("Restart");
        Assert.Equal("Game1", Engine.sceneName);
        Assert.NotSame(gm, Find<gameManager>());
    }

    [Fact]
    public void StoreOpensAndCloses()
    {
        Launch();
        Run("Store");
        Assert.True(!gm.mainCanvas.activeSelf && gm.store.activeSelf && gm.audioSource.mute);
        Run("Close");
        Assert.True(gm.mainCanvas.activeSelf && !gm.store.activeSelf && !gm.audioSource.mute);
    }
}
