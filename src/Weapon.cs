using UnityEngine;

/// <summary>
/// A unit's weapon: harms its target, then reloads for ReloadTime seconds of game time.
/// </summary>
public class Weapon : MonoBehaviour
{
    #region ПОЛЯ
    public float Radius;
    /// <summary>The most, in degrees, between the tower's forward and the target.</summary>
    public float Angle;
    public float Damage;
    public float ReloadTime;
    float loadedAt;
    public bool Loaded
    {
        get
        {
            return Time.time >= loadedAt;
        }
    }
    #endregion

    #region МЕТОДЫ
    public void Shoot(Unit shooter, Unit target)
    {
        target.GetHurt(Damage, shooter);
        loadedAt = Time.time + ReloadTime;
    }
    #endregion
}
