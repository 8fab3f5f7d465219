using UnityEngine;

/// <summary>
/// Makes a unit a defender: it guards its position, moves where the player sends it and fights the
/// attackers it sees.
/// </summary>
public class Defender : MonoBehaviour
{
    #region ПОЛЯ
    public DefenderButton Button;
    public Vector3 GuardedPosition;
    public Enums.Orders Order;
    public Unit unit;
    #endregion

    #region МЕТОДЫ
    /// <summary>
    /// Drops a move order: the unit stops and guards where it is
    /// </summary>
    public void CancelOrder()
    {
        unit.Stop();
        GuardedPosition = transform.position;
        Order = Enums.Orders.Guard;
    }
    #endregion

    #region UNITY
    void Awake()
    {
        unit = GetComponent<Unit>();
        GuardedPosition = transform.position;
        GameController.AllUnits.AddDefender(gameObject);
    }

    void FixedUpdate()
    {
        if (GameController.AllUnits.IsDead(unit))
        {
            GameController.AllUnits.RemoveDefender(gameObject);
            unit.Die();
        }
        else if (Order == Enums.Orders.Move)
        {
            if (unit.PathComplete && unit.IsAtDestination())
                Order = Enums.Orders.Guard;
        }
        else if (unit.CanAttack())
        {
            if (GameController.AllUnits.IsDead(unit.Enemy))
                unit.Enemy = unit.GetNerestVisibleEnemy(GameController.AllUnits.Attackers);
            // The visibility radius is the leash to the guarded position.
            unit.TryToAttackEnemy(new Vector4(GuardedPosition.x, GuardedPosition.y, GuardedPosition.z, unit.VisibilityRadius));
        }
    }
    #endregion
}
