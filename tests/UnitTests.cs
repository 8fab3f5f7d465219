/*
 * Builds small levels of tanks and radars and checks unit behaviour: registration and health by
 * difficulty, shooting only with a clear line inside the firing angle, target switching, chasing
 * and returning to a guarded point, move orders with their button pictures, tower turning and
 * tracks, and two field helpers. Most tests use Duel for one defender and one attacker radar, then
 * advance game time with Engine.Run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Win = Enums.WinConditions;

public class UnitTests
{
    Unit defender, target;
    AllUnits allUnits { get { return GameController.AllUnits; } }

    public UnitTests()
    {
        PlayerPrefs.DeleteAll();
    }

    /// <summary>A defender at x 60, facing the attackers' side, and a radar in its range.</summary>
    void Duel(float radarX = 30f, System.Action more = null)
    {
        // more runs after the radar is made, so it can still reassign target.
        Play.Load(Win.DestroyEnemies, () =>
        {
            defender = Scene.Tank("Defender", new Vector3(60f, 0f, 0f), true);
            target = Scene.KeyPoint("Radar", new Vector3(radarX, 0f, 0f), false);
            more?.Invoke();
        });
    }

    /// <summary>
    /// Degrees between where the tower points and the line from the tower to the enemy, so a value
    /// near 0 means aimed straight at it.
    /// </summary>
    static float TowerAim(Unit unit, Unit enemy)
    {
        return Vector3.Angle(unit.Tower.transform.forward, enemy.transform.position - unit.Tower.transform.position);
    }

    [Fact]
    public void UnitsAreRegisteredWithTheirHealthAndWeapons()
    {
        PlayerPrefs.SetInt("Difficulty", (int)GameController.Difficulties.Easy);
        var level = Scene.Level(Win.DestroyEnemies, () =>
        {
            defender = Scene.Tank("Defender", new Vector3(60f, 0f, 0f), true);
            target = Scene.Tank("Attacker", new Vector3(-110f, 0f, 0f), false);
        });
        Play.Load(level, level);
        // Easy difficulty gives the defender 375 health, while other tests with no difficulty
        // saved start it at 300, as three hits of 10 leaving 270 show.
        Assert.Equal(375f, defender.Health);
        Assert.Equal(100f, target.Health);
        // Two defenders means the tank plus one the level brings itself, which with the single
        // attacker makes three objects.
        Assert.Equal(2, allUnits.Defenders.Count);
        Assert.Equal(new[] { target.gameObject }, allUnits.Attackers);
        Assert.Equal(3, allUnits.AllObjects.Count());
        Assert.Equal(1, GameController.SpawnController.EnemiesRemain);
        defender.transform.position = new Vector3(50f, 0f, 5f);
        Assert.Contains(Object.FindObjectsOfType<Weapon>(), w => w.transform.position == defender.transform.position);
    }

    [Fact]
    public void AttackerInSightIsShotUntilItDies()
    {
        Play.Load(Win.DestroyEnemies, () =>
        {
            defender = Scene.Tank("Defender", new Vector3(60f, 0f, 0f), true);
            target = Scene.Tank("Attacker", new Vector3(30f, 0f, 0f), false);
        });
        Engine.Run(0.1f);
        // Within 0.1 s one shot is expected to land, taking the 100-health attacker to 75, so a
        // shot deals 25.
        Assert.Equal(75f, target.Health);
        Engine.Run(5f);
        Assert.True(target == null);
        Assert.Empty(allUnits.Attackers);
        Assert.Equal(7, allUnits.Corpses.Single().GetComponent<Metal>().Amount);
        Assert.Single(GameObject.FindGameObjectsWithTag("Explosion"));
        Assert.True(defender.Health < 300f);
    }

    [Fact]
    public void NoShotThroughAWallOrOutsideTheFiringAngle()
    {
        Duel(more: () => new GameObject("Wall").AddComponent<BoxCollider>().size = new Vector3(2f, 20f, 20f));
        // The wall is placed after loading, found as the last BoxCollider, at x 45 between the
        // defender at 60 and the radar at 30.
        Object.FindObjectsOfType<BoxCollider>().Last().transform.position = new Vector3(45f, 0f, 0f);
        Engine.Run(2f);
        Assert.Equal(200f, target.Health);
        Duel();
        defender.TowerSpeed = 0f;
        // With the tower frozen facing +z and the radar straight along -x, the aim is 90 degrees
        // off, so the radar should keep its 200.
        defender.Tower.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        Engine.Run(2f);
        Assert.Equal(200f, target.Health);
    }

    [Fact]
    public void AnEnemyInTheWayBecomesTheTarget()
    {
        Unit blocker = null;
        // The near radar at x 45 sits on the line from the defender at 60 to the target at 25, so
        // it takes the first hit of 25, from 200 to 175.
        Duel(25f, () => blocker = Scene.KeyPoint("Near radar", new Vector3(45f, 0f, 0f), false));
        defender.Enemy = target;
        Engine.Run(0.1f);
        Assert.Same(blocker, defender.Enemy);
        Assert.Equal(175f, blocker.Health);
    }

    [Fact]
    public void DefenderChasesWithinTheLeashAndGoesBackBeyondIt()
    {
        // The radar at x -5 is 45 from the guarded point at x 40 but 85 from x 80, so the defender
        // should chase at first and turn back once the point moves.
        Duel(-5f);
        defender.transform.position = new Vector3(40f, 0f, 0f);
        defender.GetComponent<Defender>().GuardedPosition = new Vector3(40f, 0f, 0f);
        Engine.Run(0.5f);
        Assert.True(defender.transform.position.x < 40f);
        defender.GetComponent<Defender>().GuardedPosition = new Vector3(80f, 0f, 0f);
        Engine.Run(1f);
        Assert.True(defender.transform.position.x > 40f);
    }

    [Fact]
    public void GetHurtTurnsOnACloserAttackerInSight()
    {
        Unit far = null, near = null;
        Duel(30f, () =>
        {
            far = Scene.Tank("Far", new Vector3(10f, 0f, 0f), false);
            near = Scene.Tank("Near", new Vector3(50f, 0f, 20f), false);
        });
        // Near, about 22.4 from the defender, is taken as enemy, and far, 50 away, replaces
        // neither it nor the radar at 30.
        defender.GetHurt(10f, near);
        defender.GetHurt(10f, far);
        Assert.Same(near, defender.Enemy);
        defender.Enemy = target;
        defender.GetHurt(10f, far);
        Assert.Same(target, defender.Enemy);
        Assert.Equal(270f, defender.Health);
    }

    [Fact]
    public void DefenderIsSelectedSentAndGuardsWhereItArrives()
    {
        Duel(-90f);
        var move = defender.GetComponent<Defender>();
        Image picture = move.Button.GetComponent<Image>();
        allUnits.MovingDefender = move;
        Assert.Same(move.Button.MovementSprite, picture.sprite);
        Engine.Run(0.1f);
        Assert.Null(allUnits.MovingDefender);
        Engine.Run(0.2f);
        // The point is about 28.3 from the tank's start at x 60, and within 4 s it should arrive
        // within 1 unit and guard there.
        allUnits.SelectDefenderMovementPoint(new Vector3(40f, 0f, 20f));
        Assert.Equal(Enums.Orders.Move, move.Order);
        Assert.Same(move.Button.DefenderSprite, picture.sprite);
        Engine.Run(4f);
        Assert.Equal(Enums.Orders.Guard, move.Order);
        Assert.True(Vector3.Distance(defender.transform.position, new Vector3(40f, 0f, 20f)) <= 1f);
        Assert.Equal(new Vector3(40f, 0f, 20f), move.GuardedPosition);
    }

    [Fact]
    public void SelectingAnotherDefenderCancelsTheFirstOnesOrder()
    {
        Unit other = null;
        Duel(-90f, () => other = Scene.Tank("Other", new Vector3(60f, 0f, 30f), true));
        var first = defender.GetComponent<Defender>();
        allUnits.MovingDefender = first;
        Engine.Run(0.3f);
        allUnits.SelectDefenderMovementPoint(new Vector3(0f, 0f, 0f));
        allUnits.MovingDefender = first;
        Engine.Run(0.3f);
        allUnits.MovingDefender = other.GetComponent<Defender>();
        Vector3 stoppedAt = defender.transform.position;
        Engine.Run(1f);
        Assert.Equal(stoppedAt, defender.transform.position);
        Assert.Equal(Enums.Orders.Guard, first.Order);
        Assert.Same(first.Button.DefenderSprite, first.Button.GetComponent<Image>().sprite);
    }

    [Fact]
    public void TowerTurnsToItsTargetAndFastUnitsLeaveTracks()
    {
        // more runs after Duel sets target, so target is this radar at (30, 0, 20) while the one
        // at x -90 stays, and the tower should close from over 30 to under 10 degrees in 1 s.
        Duel(-90f, () => target = Scene.KeyPoint("Radar", new Vector3(30f, 0f, 20f), false));
        Assert.True(TowerAim(defender, target) > 30f);
        Engine.Run(1f);
        Assert.True(TowerAim(defender, target) < 10f);
        Duel(-90f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Track"));
        defender.GetComponent<Defender>().Order = Enums.Orders.Move;
        defender.GoTo(new Vector3(-50f, 0f, 0f), false);
        Engine.Run(0.1f);
        // Moving along -x should leave one track turned about 90 degrees about z, compared to one
        // decimal place.
        Assert.Equal(90f, GameObject.FindGameObjectsWithTag("Track").Single().transform.rotation.eulerAngles.z, 1);
    }

    [Fact]
    public void FieldHelpers()
    {
        Play.Load(Win.DestroyEnemies);
        var probe = new GameObject();
        probe.transform.position = new Vector3(80f, 0f, 0f);
        Assert.Same(allUnits.Defenders[0], GameController.CommonLibrary.GetNearestObject(probe, allUnits.Defenders.Append(new GameObject())));
        // The table puts the z edge between 94 and 96 at ground height but between 49 and 51 at
        // height 100, with x 100, x -100 and z -50 all off the field.
        foreach (var (x, y, z, onField) in new[] { (0f, 0f, 0f, true), (100f, 0f, 0f, false), (-100f, 0f, 0f, false), (0f, 0f, -50f, false), (0f, 0f, 94f, true), (0f, 0f, 96f, false), (0f, 100f, 49f, true), (0f, 100f, 51f, false) })
        {
            probe.transform.position = new Vector3(x, y, z);
            Assert.Equal(onField, GameController.CommonLibrary.IsObjectOnField(probe));
        }
    }
}
