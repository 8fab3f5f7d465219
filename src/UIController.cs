using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD: the level's conditions, the survival timer and the end panel.
/// </summary>
public class UIController : MonoBehaviour
{
    public GameObject EndLevelPanel;
    public Text SurvivalTimer;
    public Text ConditionsText;

    /// <summary>
    /// Minutes and two-digit seconds, as 1:05
    /// </summary>
    public string FormatTime(int seconds)
    {
        return string.Format("{0}:{1:00}", seconds / 60, seconds % 60);
    }

    public void UpdateConditionsPresenter(Enums.WinConditions winCondition, Enums.LoseConditions loseCondition)
    {
        ConditionsText.text = "Win: " + winCondition + "\nLose: " + loseCondition;
    }
}
