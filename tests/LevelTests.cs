/*
 * Runs whole levels through the engine and checks the level rules: scene setup on load, metal
 * income by game time under speed and pause, winning or losing by killing radars, attackers or
 * beacons, and the survival and endless timers. Each test clears saved prefs first, since
 * difficulty, level reached and scores are kept there.
 */
using UnityEngine;
using Xunit;
using Win = Enums.WinConditions;

public class LevelTests
{
    CommonLibrary rules { get { return GameController.CommonLibrary; } }
    UIController hud { get { return GameController.UIController; } }

    public LevelTests()
    {
        PlayerPrefs.DeleteAll();
    }

    [Fact]
    public void LevelStartSetsUpTheScene()
    {
        PlayerPrefs.SetInt("Difficulty", (int)GameController.Difficulties.Easy);
        GameObject hint = null, destination = null, wreck = null;
        // The setup callback runs while the level loads, and the second, plain level gives the
        // later LoadLevel(1) something to load.
        Play.Load(Scene.Level(Win.DestroyEnemies, () =>
        {
            hint = new GameObject { tag = "Invisible" };
            destination = new GameObject { tag = "DefendersDestPoint" };
            wreck = new GameObject();
            wreck.AddComponent<Metal>();
        }), Scene.Level(Win.DestroyEnemies));
        Assert.True(AdMob.InterstitialLoaded);
        Assert.Contains(wreck, GameController.AllUnits.Corpses);
        Assert.Equal(GameController.Difficulties.Easy, GameController.Difficulty);
        Engine.Run(0.02f);
        Assert.False(hint.activeSelf || destination.activeSelf);
        Assert.Equal(100, rules.Metal);
        Application.LoadLevel(1);
        Assert.Equal(1, PlayerPrefs.GetInt("LevelReached"));
        Assert.Equal(GameController.Difficulties.Normal, GameController.Difficulty);
    }

    [Fact]
    public void MetalComesInByGameTimeAndIsSpent()
    {
        Play.Load(Win.DestroyEnemies);
        // 10.1 s of game time is expected to bring Metal to 120, and the extra 0.1 s keeps the
        // check clear of the exact 10-second mark.
        Engine.Run(10.1f);
        Assert.Equal(120, rules.Metal);
        // Spending 20.5 leaves 99.5, which Metal is expected to report as 99.
        rules.SpentMetal(20.5f);
        Assert.Equal(99, rules.Metal);
    }

    [Fact]
    public void SpeedAndPauseRuleGameTime()
    {
        Play.Load(Win.DestroyEnemies);
        rules.GameSpeed = 2f;
        // At GameSpeed 2, 5.1 s of run time reaches the same 120 that took 10.1 s at normal speed.
        Engine.Run(5.1f);
        Assert.Equal(120, rules.Metal);
        rules.PauseGame();
        // Five paused seconds add nothing, and five more after resuming, still at speed 2, add
        // another 20 for 140.
        Engine.Run(5f);
        Assert.True(rules.IsPaused);
        Assert.Equal(120, rules.Metal);
        rules.ResumeGame();
        Engine.Run(5f);
        Assert.False(rules.IsPaused);
        Assert.Equal(140, rules.Metal);
    }

    [Fact]
    public void BeaconsDeathLosesTheLevel()
    {
        Play.Load(Win.DestroyEnemies, () => Scene.Tank("Attacker", new Vector3(-110f, 0f, 0f), false));
        Assert.Equal("Win: DestroyEnemies\nLose: DefendBeacons", hud.ConditionsText.text);
        // The callback creates no defenders' key point, so this one comes with the level, and
        // killing it should lose even while the attacker lives.
        GameController.AllUnits.DefendersKeyPoints[0].GetComponent<Unit>().GetHurt(1000f, null);
        Engine.Run(0.6f);
        Assert.True(hud.EndLevelPanel.activeSelf && rules.LevelLost);
    }

    [Fact]
    public void LastAttackersDeathWins()
    {
        Unit attacker = null;
        Play.Load(Win.DestroyEnemies, () => attacker = Scene.Tank("Attacker", new Vector3(-110f, 0f, 0f), false));
        Engine.Run(1f);
        Assert.False(hud.EndLevelPanel.activeSelf);
        attacker.GetHurt(1000f, null);
        Engine.Run(0.6f);
        Assert.True(hud.EndLevelPanel.activeSelf);
        Assert.False(rules.LevelLost);
    }

    [Fact]
    public void RadarsDeathWins()
    {
        Unit radar = null;
        // A radar added with false, as the attacker tanks are, changes the win text to
        // DestroyRadars.
        Play.Load(Win.DestroyEnemies, () => radar = Scene.KeyPoint("Radar", new Vector3(-50f, 0f, 0f), false));
        Assert.Equal("Win: DestroyRadars\nLose: DefendBeacons", hud.ConditionsText.text);
        Engine.Run(1f);
        Assert.False(hud.EndLevelPanel.activeSelf);
        radar.GetHurt(1000f, null);
        Engine.Run(0.6f);
        Assert.True(hud.EndLevelPanel.activeSelf);
    }

    [Fact]
    public void SurvivalCountsDownAndWinsAtZero()
    {
        Play.Load(Win.Survive);
        // At 54.9 s the timer reads 0:05, so it counts down from about 60 s and drops the fraction
        // of 5.1, and 5.2 s more pass zero and should win.
        Engine.Run(54.9f);
        Assert.Equal("0:05", hud.SurvivalTimer.text);
        Assert.False(hud.EndLevelPanel.activeSelf);
        Engine.Run(5.2f);
        Assert.Equal("0:00", hud.SurvivalTimer.text);
        Assert.True(hud.EndLevelPanel.activeSelf);
    }

    [Fact]
    public void EndlessShowsTimePlayedAndSavesABeatenRecord()
    {
        // The saved record of 45 must survive 31.5 s of play, shown as 0:31, and be beaten once
        // 61.5 s have passed.
        PlayerPrefs.SetInt("Scores", 45);
        Play.Load(Win.Endless);
        Engine.Run(31.5f);
        Assert.Equal("0:31", hud.SurvivalTimer.text);
        Assert.Equal(45, GameController.GetScores());
        Engine.Run(30f);
        Assert.True(GameController.GetScores() > 45);
    }
}
