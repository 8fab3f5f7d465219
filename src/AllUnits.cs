/*
 * Keeps the scene's live defenders, attackers and corpses in lists that other components read
 * through read-only views, and tracks which of them are key points. Adding a key point switches
 * the level's lose condition to DefendBeacons (defender side) or its win condition to
 * DestroyRadars (attacker side) through CommonLibrary. A coroutine started in Awake polls these
 * lists every half second and calls WinLevel or LoseLevel when the current condition is met. It
 * also holds the defender the player picked for a move order: the MovingDefender setter swaps
 * button sprites and commits the choice after a short delay, and SelectDefenderMovementPoint sends
 * that defender to a point and clears the choice.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using System.Collections;
using System.Linq;

public class AllUnits : MonoBehaviour {

    #region ПОЛЯ
    /// <summary>
    /// Filled by CommonLibrary.Awake and Unit.Die; AllObjects unions it with both unit lists.
    /// </summary>
    public List<GameObject> Corpses;
    List<GameObject> defenders = new List<GameObject>();
    List<GameObject> attackers = new List<GameObject>();
    /// <summary>
    /// Subsets of defenders and attackers that hold only units of type KeyPoint; an empty list ends
    /// the level when the matching condition is active.
    /// </summary>
    List<GameObject> defendersKeyPoints = new List<GameObject>();
    List<GameObject> attackersKeyPoints = new List<GameObject>();
    Defender movingDefender;
    public ReadOnlyCollection<GameObject> Defenders
    {
        get
        {
            // A read-only wrapper over the live list, so callers see later additions and removals.
            return defenders.AsReadOnly();
        }
        private set
        {

        }
    }
    public ReadOnlyCollection<GameObject> Attackers
    {
        get
        {
            return attackers.AsReadOnly();
        }
        private set
        {

        }
    }
    public ReadOnlyCollection<GameObject> DefendersKeyPoints
    {
        get
        {
            return defendersKeyPoints.AsReadOnly();
        }
        private set
        {

        }
    }
    public Defender MovingDefender
    {
        get
        {
            return movingDefender;
        }
        set
        {
            SetMovingDefender(value);
        }
    }
    public IEnumerable<GameObject> AllObjects
    {
        get
        {
            // Union drops duplicates and is evaluated lazily, so the result reflects the lists at
            // the moment of enumeration.
            return Defenders.Union(Attackers).Union(Corpses);
        }
        private set
        {
        }
    }
    #endregion
    #region МЕТОДЫ
    /// <summary>
    /// Определение того, мертв юнит или нет
    /// </summary>
    public bool IsDead(Unit unit)
    {
        // Unity's overloaded equality treats a destroyed Unit as null, so units removed with
        // Destroy also count as dead.
        return unit == null || unit.Health <= 0.0f;
    }

    /// <summary>
    /// Сообщает коллекции, что один из юнитов был уничтожен
    /// </summary>
    public void SomeUnitDied()
    {
        CheckWinAndLoseConditions();
    }

    /// <summary>
    /// Добавляет нового защитника в коллекцию
    /// </summary>
    public void AddDefender(GameObject defender)
    {
        defenders.Add(defender);
        if (defender.GetComponent<Unit>().UnitType == Enums.UnitTypes.KeyPoint)
        {
            defendersKeyPoints.Add(defender);
            GameController.CommonLibrary.SetNewLoseCondition(Enums.LoseConditions.DefendBeacons);
        }
    }

    /// <summary>
    /// Добавляет нового нападавющего в коллекцию
    /// </summary>
    public void AddAttacker(GameObject attacker)
    {
        attackers.Add(attacker);
        if (attacker.GetComponent<Unit>().UnitType == Enums.UnitTypes.KeyPoint)
        {
            attackersKeyPoints.Add(attacker);
            GameController.CommonLibrary.SetNewWinCondition(Enums.WinConditions.DestroyRadars);
        }
        // Keeps the remaining-enemy count at least as large as the number of registered attackers;
        // e.g. with EnemiesRemain at 3, adding a fourth attacker raises it to 4.
        if (GameController.CommonLibrary.WinCondition == Enums.WinConditions.DestroyEnemies && attackers.Count > GameController.SpawnController.EnemiesRemain)
            GameController.SpawnController.EnemiesRemain = attackers.Count;
    }

    public void RemoveDefender(GameObject defender)
    {
        defenders.Remove(defender);
        // Reads the Unit component, so this must be called before the object is destroyed.
        if (defender.GetComponent<Unit>().UnitType == Enums.UnitTypes.KeyPoint)
        {
            defendersKeyPoints.Remove(defender);
        }
    }

    public void RemoveAttacker(GameObject attacker)
    {
        attackers.Remove(attacker);
        if (attacker.GetComponent<Unit>().UnitType == Enums.UnitTypes.KeyPoint)
        {
            attackersKeyPoints.Remove(attacker);
        }
    }

    public void SelectDefenderMovementPoint(Vector3 point)
    {
        if (movingDefender != null)
        {
            movingDefender.GuardedPosition = point;
            // rotate is false, so GoTo sets a path whenever the agent has none or the point is 5
            // units or more from its current destination.
            movingDefender.unit.GoTo(point, false);
            movingDefender.Order = Enums.Orders.Move;
            movingDefender.Button.ResetDefenderSprite();
            // Cleared here, so the next movement point needs a new MovingDefender choice.
            movingDefender = null;
        }
    }
    #endregion

    #region COROUTINES
    IEnumerator CheckWinAndLoseConditions()
    {
        while (true)
        {
            // Same raise as in AddAttacker, repeated on each pass.
            if (GameController.CommonLibrary.WinCondition == Enums.WinConditions.DestroyEnemies && attackers.Count > GameController.SpawnController.EnemiesRemain)
            {
                GameController.SpawnController.EnemiesRemain = attackers.Count;
            }
            // Losing all key points under DefendBeacons loses the level. This is checked before
            // the win tests in the same pass.
            if (GameController.CommonLibrary.LoseCondition == Enums.LoseConditions.DefendBeacons && defendersKeyPoints.Count == 0)
            {
                // The loop doesn't stop after this, so LoseLevel and WinLevel run again on every
                // later pass while their condition still holds.
                GameController.CommonLibrary.LoseLevel();
            }
            if (GameController.CommonLibrary.WinCondition == Enums.WinConditions.DestroyRadars && attackersKeyPoints.Count == 0)
            {
                GameController.CommonLibrary.WinLevel();
            }
            if (GameController.CommonLibrary.WinCondition == Enums.WinConditions.DestroyEnemies && (!GameController.SpawnController.HaveAttackers()))
            {
                GameController.CommonLibrary.WinLevel();
            }
            // WaitForSeconds uses scaled time, so checks stop while the game is paused at a time
            // scale of zero.
            yield return new WaitForSeconds(0.5f);
        }
    }
    IEnumerator DelayedSetMovindDefender(Defender newDefender)
    {
        // Runs once: a single 0.2 s wait before the field is set.
        for (int i = 0; i < 1; i++)
        {
            yield return new WaitForSeconds(0.2f);
        }
        movingDefender = newDefender;
    }
    #endregion
    void SetMovingDefender(Defender newDefender)
    {
        // Compared with the committed field, so while a delayed assignment is pending the same
        // defender can pass this test again.
        if (newDefender != movingDefender)
        {
            if (movingDefender != null)
            {
                movingDefender.Button.ResetDefenderSprite();
                movingDefender.CancelOrder();
            }
            if (newDefender != null)
            {
                newDefender.Button.SetMovementSprite();
            }
            // The field keeps its previous value for 0.2 s of scaled time before newDefender is
            // stored.
            StartCoroutine(DelayedSetMovindDefender(newDefender));
        }
    }
    #region UNITY
    void Awake()
    {
        StartCoroutine(CheckWinAndLoseConditions());
    }
    #endregion
}
