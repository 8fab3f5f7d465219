using UnityEngine;

/// <summary>
/// The start of a level: makes the level's controllers reachable, and keeps the difficulty, the
/// level reached and the endless record.
/// </summary>
public class GameController : MonoBehaviour
{
    public enum Difficulties { Easy, Normal }

    #region ПОЛЯ
    public static AllUnits AllUnits;
    public static CommonLibrary CommonLibrary;
    public static UIController UIController;
    public static FXController FXController;
    public static SpawnController SpawnController;
    public static Difficulties Difficulty;
    public static bool DisableAds;
    #endregion

    #region МЕТОДЫ
    /// <summary>
    /// Keeps the furthest level reached
    /// </summary>
    public static void SaveGameProgress(int level)
    {
        if (level > PlayerPrefs.GetInt("LevelReached"))
            PlayerPrefs.SetInt("LevelReached", level);
    }

    public static int GetScores()
    {
        return PlayerPrefs.GetInt("Scores");
    }

    public static void SaveScores(int scores)
    {
        PlayerPrefs.SetInt("Scores", scores);
    }

    /// <summary>
    /// Changes the difficulty for this run only
    /// </summary>
    public static void SetDifficultyWithoutSaving(int difficulty)
    {
        Difficulty = (Difficulties)difficulty;
    }
    #endregion

    #region UNITY
    void Awake()
    {
        AllUnits = GetComponent<AllUnits>();
        CommonLibrary = GetComponent<CommonLibrary>();
        UIController = GetComponent<UIController>();
        FXController = GetComponent<FXController>();
        SpawnController = GetComponent<SpawnController>();
        Difficulty = (Difficulties)PlayerPrefs.GetInt("Difficulty", (int)Difficulties.Normal);
    }
    #endregion
}
