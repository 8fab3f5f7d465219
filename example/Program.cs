/*
 * Builds one level with the defenders' beacon, a defender tank and two attacking tanks, loads it,
 * and sends the defender to a point the way the HUD button and a tap would. It then runs the game
 * in 5-second passes, printing the metal, the conditions and every unit's health and position,
 * until level time reaches 120 s or the end panel shows. Last it calls AdMob.ShowAndQuit and
 * prints whether an ad was on screen and whether the engine's quit flag is set.
 */
using System;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// The start: does the engine's part (loads the level's scene, runs the loop) and the player's taps,
/// and prints what the player sees.
/// </summary>
public static class Program
{
    /// <summary>
    /// Set by the level builder when LoadLevel runs it, so it stays null until the level is loaded.
    /// </summary>
    static Unit defenderTank;

    static void Main()
    {
        Engine.Levels.Add(Scene.Level(Enums.WinConditions.DestroyEnemies, () =>
        {
            defenderTank = Scene.Tank("Defender tank", new Vector3(60f, 0f, 0f), true);
            Scene.Tank("Attacking tank 1", new Vector3(-110f, 0f, 10f), false);
            Scene.Tank("Attacking tank 2", new Vector3(-110f, 0f, -10f), false);
        }));
        // Loading runs the builder with waking held off, then wakes the active components in the
        // order they were added, so GameController's Awake finds AllUnits although AllUnits was
        // added last.
        Application.LoadLevel(0);
        // The defender's HUD button, then a tap on the field.
        GameController.AllUnits.MovingDefender = defenderTank.GetComponent<Defender>();
        // Gives the first fixed steps, where Start runs, before the move order.
        Engine.Run(0.5f);
        GameController.AllUnits.SelectDefenderMovementPoint(new Vector3(20f, 0f, 0f));
        Console.WriteLine("The defender is sent to (20.0, 0.0, 0.0).");
        // Each pass is 5 s of real time, which is 5 s of level time only when Time.timeScale is 1.
        while (Time.timeSinceLevelLoad < 120f && !GameController.UIController.EndLevelPanel.activeSelf)
        {
            Engine.Run(5f);
            Show();
        }
        Console.WriteLine("End panel shown: {0}, level lost: {1}", GameController.UIController.EndLevelPanel.activeSelf, GameController.CommonLibrary.LevelLost);
        AdMob.ShowAndQuit();
        Console.WriteLine("An ad shows: {0}", InterstitialAd.Close());
        Console.WriteLine(Engine.HasQuit ? "The game quit." : "The game goes on.");
    }

    static void Show()
    {
        // The conditions text has two lines; its newline becomes a comma to keep each report on
        // one line.
        Console.WriteLine("{0:F0} s  metal {1}  {2}", Time.timeSinceLevelLoad, GameController.CommonLibrary.Metal, GameController.UIController.ConditionsText.text.Replace("\n", ", "));
        // The beacon is listed too, since it is a defender, and Union prints an object in both
        // lists once.
        foreach (Unit unit in GameController.AllUnits.Defenders.Union(GameController.AllUnits.Attackers).Select(o => o.GetComponent<Unit>()))
            Console.WriteLine("    {0}: health {1:F0} at {2}", unit.gameObject.name, unit.Health, unit.transform.position);
    }
}
