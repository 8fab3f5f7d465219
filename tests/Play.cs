using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the first of the given levels in the engine stand-in, from a fresh start of the game.
/// </summary>
static class Play
{
    public static void Load(params Action[] levels)
    {
        Engine.Levels.Clear();
        Engine.Levels.AddRange(levels);
        Engine.HasQuit = false;
        Application.LoadLevel(0);
    }

    public static void Load(Enums.WinConditions winCondition, Action units = null)
    {
        Load(Scene.Level(winCondition, units));
    }
}
