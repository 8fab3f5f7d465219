using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A defender's button on the HUD; its click sets AllUnits.MovingDefender.
/// </summary>
public class DefenderButton : MonoBehaviour
{
    public Sprite DefenderSprite;
    public Sprite MovementSprite;

    public void SetMovementSprite()
    {
        GetComponent<Image>().sprite = MovementSprite;
    }

    public void ResetDefenderSprite()
    {
        GetComponent<Image>().sprite = DefenderSprite;
    }
}
