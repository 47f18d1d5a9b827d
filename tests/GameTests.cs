/*
 * Plays the whole game through the scene built by Scene.Load, text commands sent to
 * Program.Command and frames run by Host, then checks what the player would see. The assembly
 * attribute runs the tests one after another, since they share static state such as
 * Time.timeScale, Scene.current, Player.instance and the ad counters. Each test starts from the
 * scene the constructor loads, and after a restart that follows a game it reads Scene.current
 * again, because that restart builds a new scene.
 */
using System.Linq;
using System.Reflection;
using UnionAssets.FLE;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game, played through the example's scene and the stand-in engine's frames.</summary>
public class GameTests
{
    Scene s;

    public GameTests()
    {
        Time.timeScale = 1;
        Scene.Load();
        // One frame lets the scene's components start before the test reads them.
        Host.Frame();
        s = Scene.current;
        // Best scores survive restarts, so they are cleared here to keep earlier tests from
        // changing the results.
        s.player.bestScores.Clear();
    }

    /// <summary>Starts a game, lets it run, then drops the car in water.</summary>
    void Play(float seconds)
    {
        // Steering starts a game and dropping the car in water ends it, so a game lasts the given
        // seconds.
        Program.Command("left");
        Host.Run(seconds);
        s.car.gameObject.SendMessage("OnDropInWater");
    }

    [Fact]
    public void SteeringStartsTheGameAndTurnsTheCar()
    {
        var started = 0;
        s.player.onStartGame += () => started++;
        Program.Command("right");
        Assert.Equal(1, s.player.turnAxis);
        Program.Command("left");
        Assert.Equal(-1, s.player.turnAxis);
        // The first steer hides the turn hint, and after a second of steering left the car faces
        // almost straight along negative x and has moved off the origin.
        Assert.False(s.turnHint.gameObject.activeSelf);
        Host.Run(1);
        Assert.Equal(1, started);
        Assert.True(s.car.transform.forward.x < -0.9f);
        Assert.True(s.car.transform.position.magnitude > 0.2f);
        Program.Command("release");
        Assert.Equal(0, s.player.turnAxis);
    }

    [Fact]
    public void HudShowsScoreMoneyAndDanger()
    {
        Program.Command("left");
        Program.Command("wait 2.5");
        // 2.5 s of play shows a score of 2, and the money text uses N0 grouping in the current
        // culture.
        Assert.Equal("2", s.score.text);
        Assert.Equal(1500.ToString("N0"), s.money.text);
        s.player.hp = 3;
        Host.Frame();
        // With hp 3 the danger vignette's alpha is 0.4 after a frame.
        Assert.Equal(0.4f, s.vignette.color.a, 3);
    }

    [Fact]
    public void PauseStopsTheClockAndResumes()
    {
        Program.Command("left");
        Program.Command("pause");
        var car = s.car.transform.position;
        var chopper = s.chopper.transform.position;
        Host.Run(2);
        // Pause sets the time scale to 0, so two more seconds move neither car nor chopper and add
        // no score; after resuming, one second gives 1.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("0", s.score.text);
        Assert.Equal(car, s.car.transform.position);
        Assert.Equal(chopper, s.chopper.transform.position);
        Program.Command("pause");
        Host.Run(1);
        Assert.Equal("1", s.score.text);
    }

    [Fact]
    public void ChopperChasesFiresInBurstsAndHurtsOnlyThePlayer()
    {
        var other = new GameObject("Wall").AddComponent<BoxCollider>();
        other.RegisterAttachment(s.player);
        // A gun hit on a collider that is merely registered to the player leaves hp at 5, while a
        // hit on the car's own collider later takes it from 5 to 0.
        Host.ParticleHit(s.gun, other);
        Assert.Equal(5, s.player.hp);
        s.carCollider.enabled = false;
        Host.Run(4);
        Assert.True(s.chopper.transform.position.z > -9);
        // Once on, the gun is still on after 1.9 s and off after 2.1 s, with its sound's volume
        // following it, then stays off at least 2.7 s more and is back on by 3.0 s.
        while (!s.gun.enableEmission)
            Host.Frame();
        Assert.Equal(1, s.gunAudio.volume);
        Host.Run(1.9f);
        Assert.True(s.gun.enableEmission);
        Host.Run(0.2f);
        Assert.False(s.gun.enableEmission);
        Assert.Equal(0, s.gunAudio.volume);
        Host.Run(2.7f);
        Assert.False(s.gun.enableEmission);
        Host.Run(0.3f);
        Assert.True(s.gun.enableEmission);
        Host.ParticleHit(s.gun, s.carCollider);
        Assert.Equal(0, s.player.hp);
    }

    [Fact]
    public void GameOverShowsScoreAndBestScores()
    {
        Program.Command("left");
        Host.Run(2.5f);
        s.player.hp = 0;
        Host.Frame();
        Assert.True(s.gameOver.active);
        Assert.Equal("2", s.overScore.text);
        // Three best-score texts, the empty places blank, and the animator's BestScores layer in
        // its Refresh state.
        Assert.Equal(new[] { "2", "", "" }, s.bestScores.Select(t => t.text));
        Assert.Equal("Refresh", s.animator.states[s.animator.GetLayerIndex("BestScores")]);
    }

    [Fact]
    public void BestScoresKeepTheHighestThreeFirst()
    {
        // These games score 1, 3, 2, 0 and 4, and only a new highest beats the best, hence 1.5,
        // 3.5 and 4.5 s; the top three stay, highest first, read through Player.instance since
        // each restart makes a new Player.
        foreach (var seconds in new[] { 1.5f, 3.5f, 2.5f, 0.5f, 4.5f })
        {
            Play(seconds);
            Assert.Equal(seconds == 4.5f || seconds == 3.5f || seconds == 1.5f, Player.instance.beatTheBestScore);
            Program.Command("restart");
            s = Scene.current;
        }
        Assert.Equal(new[] { 4, 3, 2 }, Player.instance.bestScores);
        Assert.Equal(4, Player.instance.bestScore);
    }

    [Fact]
    public void RestartLoadsTheLevelAndKeepsBestScores()
    {
        // A restart before any game started keeps the same scene.
        Program.Command("restart");
        Assert.Same(s, Scene.current);
        Play(1.5f);
        Program.Command("restart");
        // After a game, restart destroys the old player, which then compares false, and the new
        // scene shows the hint, hides game over and keeps the best score.
        Assert.False(s.player);
        s = Scene.current;
        Assert.True(s.turnHint.gameObject.activeSelf);
        Assert.False(s.gameOver.active);
        Assert.Equal(new[] { 1 }, s.player.bestScores);
        Program.Command("left");
        Host.Run(1);
        Assert.Equal("1", s.score.text);
    }

    [Fact]
    public void EveryFifthGameLoadsAnAdShownAfterTheFadein()
    {
        // As in a new app: no game has started yet.
        typeof(AdsLauncher).GetField("curGameCount", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        var loads = new System.Collections.Generic.List<int>();
        for (var game = 0; game < 10; game++)
        {
            var loaded = UM_AdManager.interstitialsLoaded;
            var shown = UM_AdManager.interstitialsShown;
            Play(0.5f);
            // No ad shows in the frame the game ends; one frame later every ad loaded by that game
            // has been shown.
            Assert.Equal(shown, UM_AdManager.interstitialsShown);
            if (UM_AdManager.interstitialsLoaded > loaded)
                loads.Add(game);
            Host.Frame();
            Assert.Equal(shown + UM_AdManager.interstitialsLoaded - loaded, UM_AdManager.interstitialsShown);
            Program.Command("restart");
            s = Scene.current;
        }
        // Loads come in games 4 and 9, the fifth and the tenth.
        Assert.Equal(new[] { 4, 9 }, loads);
    }

    [Fact]
    public void LeaderboardSubmitsTheBestScore()
    {
        var services = SA_Singleton<UM_GameServiceManager>.instance;
        // A 3.5 s game scores 3; the leaderboard command connects the services and submits that
        // best score under "Leaderboard".
        Play(3.5f);
        Program.Command("leaderboard");
        Assert.Equal(UM_ConnectionState.CONNECTED, services.ConnectionSate);
        Assert.Equal(3, services.scores["Leaderboard"]);
    }

    [Fact]
    public void TargetFrameRateIsSetAtStart()
    {
        Assert.Equal(60, Application.targetFrameRate);
    }
}
