using UnityEngine;

/// <summary>
/// Makes a unit an attacker: it drives at the nearest defender on the field and fights it.
/// </summary>
public class Attacker : MonoBehaviour
{
    Unit unit;

    #region UNITY
    void Awake()
    {
        unit = GetComponent<Unit>();
        GameController.AllUnits.AddAttacker(gameObject);
    }

    void FixedUpdate()
    {
        if (GameController.AllUnits.IsDead(unit))
        {
            GameController.AllUnits.RemoveAttacker(gameObject);
            GameController.SpawnController.EnemiesRemain--;
            unit.Die();
        }
        else if (unit.CanAttack())
        {
            if (GameController.AllUnits.IsDead(unit.Enemy))
                unit.Enemy = unit.GetNerestEnemy(GameController.AllUnits.Defenders);
            unit.TryToAttackEnemy();
        }
    }
    #endregion
}
