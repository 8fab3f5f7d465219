/// <summary>
/// The game's enumerations.
/// </summary>
public static class Enums
{
    /// <summary>
    /// KeyPoint marks beacons and radars, Unit the armed tanks.
    /// </summary>
    public enum UnitTypes { Unit, KeyPoint }
    public enum WinConditions { DestroyRadars, DestroyEnemies, Survive, Endless }
    public enum LoseConditions { DefendBeacons }
    /// <summary>
    /// A defender goes back from Move to Guard once it reaches its destination.
    /// </summary>
    public enum Orders { Guard, Move }
}
