/*
 * Gives a combat unit on either side its shared behavior; the unit counts as a defender when its
 * object also carries a Defender component. Awake caches the NavMeshAgent, derives a half-height
 * aim point from the collider, sets starting health and spawns the weapon prefabs as children.
 * Other components drive the unit: TryToAttackEnemy fires each loaded, in-range weapon along a
 * clear line of sight or moves the unit through GoTo, GetHurt lowers health and may retarget to
 * the attacker, and Die leaves an explosion, a metal wreck and a notice to AllUnits. FixedUpdate
 * leaves track marks at a rate tied to speed and turns the tower toward the target.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

public class Unit : MonoBehaviour 
{
    ///<summary>Число на которое делиться добавка длины трека</summary>
    const float trackSpeedCorrector = 12.0f;


    #region ПОЛЯ
    public float MaxHealth;
    public int Metal;
    public int VisibilityRadius;
    public GameObject BrokenPrefab;
    public List<GameObject> WeaponPrefabs;
    public GameObject Track;
    public Enums.UnitTypes UnitType;
    public bool VisibleOnRadar;
    public GameObject Tower;
    public GameObject GunPosition;
    public float TowerSpeed;
    public Unit Enemy;
    /// <summary>
    /// Starting value before Awake replaces it with MaxHealth, or with the Easy bonus.
    /// </summary>
    float health = 0.01f;
    private bool isDefender;
    NavMeshAgent navAgent;
    List<Weapon> weapons;
    Track lastTrack;
    float realWaddleAngle;
    /// <summary>
    /// Offset from the object's origin to the vertical middle of its collider; aiming and
    /// explosions use it.
    /// </summary>
    public Vector3 ColliderCenter { get; private set; }
    public float Health 
    { 
        get
        {
            return health;
        }
        private set
        {
            health = value;
        }
    }
    public bool PathComplete
    {
        get
        {
            // True when no path is being computed and the unit is within twice the agent's
            // stopping distance of the path end, measured in 3D; this is looser than
            // IsAtDestination.
            return !(navAgent.pathPending || (navAgent.pathEndPosition - transform.position).magnitude >= navAgent.stoppingDistance * 2.0f);
        }
        private set
        {

        }
    }
    #endregion

    #region Методы
    /// <summary>
    /// Есть ли на юнитер оружие
    /// </summary>
    public bool CanAttack()
    {
        return weapons != null && weapons.Count > 0;
    }

    /// <summary>
    /// Уменьшает здоровье на заданную величину
    /// </summary>
    public void GetHurt(float harm, Unit harmer)
    {
        // Health can fall below zero here; this method doesn't call Die.
        Health -= harm;
        if (harmer == null)
            return;
        var enemyBattleDistance = Vector3.Distance(harmer.transform.position, transform.position);
        // Only an attacker from the opposite side within VisibilityRadius can become the new
        // target.
        if ((harmer.isDefender != isDefender) && enemyBattleDistance < VisibilityRadius)
        {
            // Switches to the harmer when the current target is dead or missing, or when the
            // harmer is closer; e.g. a harmer at 20 units replaces an Enemy at 35 units but not
            // one at 15.
            if(GameController.AllUnits.IsDead(Enemy) || !GameController.AllUnits.IsDead(Enemy) && enemyBattleDistance < Vector3.Distance(Enemy.transform.position, transform.position))
                Enemy = harmer;
        }
    }

    /// <summary>
    /// Плавно поворачивает башню юнита в сторону цели
    /// </summary>
    public void RotateTowards(GameObject rotatedObject, Vector3 target, float speed = 1.0f)
    {
        Vector3 direction = (target - rotatedObject.transform.position).normalized;
        // A target at the object's own position gives a zero direction, which LookRotation can't
        // use, so the object doesn't turn.
        if (direction != Vector3.zero)
        {
            var lookRotation = Quaternion.LookRotation(direction);
            // Slerp with Time.deltaTime * speed covers a fraction of the remaining angle each
            // frame, so turning slows as it nears the target.
            rotatedObject.transform.rotation = Quaternion.Slerp(rotatedObject.transform.rotation, lookRotation, Time.deltaTime * speed);
        }
    }

    /// <summary>
    /// Полностью убирает застну, либо заменяет ее обломками
    /// </summary>
    public void Die(bool destroy = true)
    {
        if (destroy)
            GameController.FXController.CreateUnitExplosion(transform.position + new Vector3(0.0f, ColliderCenter.y * 2.0f, -ColliderCenter.y));
        if (BrokenPrefab != null)
        {
            var brokenObject = (GameObject)Instantiate(BrokenPrefab, transform.position, transform.rotation);
            // Integer division: a unit worth 25 metal leaves a wreck worth 12.
            brokenObject.GetComponent<Metal>().Amount = this.Metal / 2;
            GameController.AllUnits.Corpses.Add(brokenObject);
            
        }
        if (destroy)
            Destroy(gameObject);
        else
            enabled = false;
        // Called in both cases, after the wreck is registered.
        GameController.AllUnits.SomeUnitDied();
    }

    /// <summary>
    /// Пытается атаковать цель
    /// </summary>
    public void TryToAttackEnemy(Vector4? guardedPoint = null)
    {
        if (GameController.AllUnits.IsDead(Enemy))
            return;
        GameObject towerOrUnit = (Tower != null) ? Tower : gameObject;
        bool needToMove = true;
        float battleDistance = Vector3.Distance(Enemy.transform.position, transform.position);
        bool isOnField = GameController.CommonLibrary.IsObjectOnField(gameObject);
        // The destination takes the enemy's x and z but keeps the unit's own height.
        Vector3 destPoint = new Vector3(Enemy.transform.position.x, transform.position.y, Enemy.transform.position.z);
        if(guardedPoint.HasValue)
        {
            // guardedPoint packs a position into x, y, z and a leash radius into w; an enemy
            // farther than w from that position sends the unit back there instead of after the
            // enemy.
            Vector3 guardedPosition = new Vector3(guardedPoint.Value.x, guardedPoint.Value.y, guardedPoint.Value.z);
            if(Vector3.Distance(guardedPosition, Enemy.transform.position) > guardedPoint.Value.w)
                destPoint = guardedPosition;
        }
        foreach (Weapon weapon in weapons)
        {
            // Only weapons whose Radius exceeds the distance fire, and only while this unit is on
            // the field.
            if (battleDistance < weapon.Radius && isOnField)
            {
                if (weapon.Loaded)
                {
                    RaycastHit hit;
                    // The line runs from the gun to the middle of the enemy's collider; whatever
                    // it hits first is the candidate.
                    if (Physics.Linecast(GunPosition.transform.position, Enemy.transform.position + Enemy.ColliderCenter, out hit))
                    {
                        Unit hitedUnit = hit.collider.gameObject.GetComponent<Unit>();
                        // The hit must be a unit from the opposite side, and the enemy must sit
                        // within weapon.Angle degrees of the tower's forward; the angle is
                        // measured to Enemy before any swap.
                        if (hitedUnit != null && hitedUnit.isDefender != isDefender && Vector3.Angle(towerOrUnit.transform.forward, Enemy.transform.position - towerOrUnit.transform.position) <= weapon.Angle)
                        {
                            // A different opposing unit that blocks the line becomes the new
                            // target and takes the shot.
                            if (Enemy != hitedUnit)
                                Enemy = hitedUnit;
                            weapon.Shoot(this, Enemy);
                            if (navAgent != null)
                                navAgent.ResetPath();
                            needToMove = false;
                        }
                    }
                }
                else
                {
                    // An in-range weapon that is still reloading also holds the unit in place.
                    needToMove = false;
                }
            }
        }
        // The unit chases only when no in-range weapon fired or is reloading; rotate is true, so a
        // destination that is already close only turns the unit.
        if (needToMove && navAgent != null)
        {
            GoTo(destPoint, true);
        }
    }

    /// <summary>
    /// Приказать юниту остановиться
    /// </summary>
    public void Stop()
    {
        if (navAgent != null)
            if(navAgent.enabled)
                navAgent.ResetPath();
    }

    public bool IsAtDestination()
    {
        // Compares only x and z, against the plain stopping distance.
        return !navAgent.pathPending && Vector2.Distance(new Vector2(navAgent.pathEndPosition.x, navAgent.pathEndPosition.z), new Vector2(transform.position.x, transform.position.z)) < navAgent.stoppingDistance;
    }

    /// <summary>
    /// Отправит юнита в указанную точку
    /// </summary>
    public void GoTo(Vector3 target, bool rotate)
    {
        // Targets within 5 units (in x and z) of the current destination don't replan; e.g. a
        // destination of (10,0,10) and a target of (13,0,14) are exactly 5 apart, so that target
        // replans.
        if(Vector2.Distance(new Vector2(navAgent.destination.x, navAgent.destination.z), new Vector2(target.x, target.z)) < 5.0f)
        {
            // With rotate set, the body turns toward the target once there is no path or the unit
            // is already within stopping distance.
            if (rotate && (!navAgent.hasPath || (Vector3.Distance(target, transform.position) <= navAgent.stoppingDistance)))
            {
                RotateTowards(gameObject, target, 1.0f);
            }
            // Without rotate, a nearby target is set only when the agent has no path.
            if (!rotate && !navAgent.hasPath)
            {
                navAgent.ResetPath();
                navAgent.SetDestination(target);
            }
        }
        else
        {
            navAgent.ResetPath();
            navAgent.SetDestination(target);
        }
    }
    public Unit GetNerestEnemy (ReadOnlyCollection<GameObject> enemies)
    {
        if (enemies == null || enemies.Count == 0)
            return null;
        // Enemies off the field are skipped; the result is null when none remain.
        var nearestObject = enemies.Where(b => GameController.CommonLibrary.IsObjectOnField(b)).OrderBy(b => Vector3.Distance(gameObject.transform.position, b.transform.position)).FirstOrDefault();
        return (nearestObject == null) ? null : nearestObject.GetComponent<Unit>();
    }

    public Unit GetNerestVisibleEnemy (ReadOnlyCollection<GameObject> enemies)
    {
        List<GameObject> inRadiusEnemies = enemies.Where(b => GameController.CommonLibrary.IsObjectOnField(b) && Vector3.Distance(transform.position, b.transform.position) < VisibilityRadius).ToList();
        List<Unit> engagedUnits = new List<Unit>();
        RaycastHit hit;
        Unit engagedEnemy;
        foreach (GameObject gameObj in inRadiusEnemies)
        {
            engagedEnemy = gameObj.GetComponent<Unit>();
            // An enemy counts as visible only when the first collider on the line from the gun
            // belongs to that enemy's own object.
            if (Physics.Linecast(GunPosition.transform.position, gameObj.transform.position + engagedEnemy.ColliderCenter, out hit))
            {
                if (hit.collider.gameObject == gameObj)
                    engagedUnits.Add(engagedEnemy);
            }
        }

        // Returns the nearest visible enemy, or null when none passed the test.
        return engagedUnits.OrderBy(b => Vector3.Distance(gameObject.transform.position, b.transform.position)).FirstOrDefault();
    }
    #endregion
    #region Unity
    void Awake () 
	{
        navAgent = gameObject.GetComponent<NavMeshAgent>();
        var capsuleCollider = GetComponent<CapsuleCollider>();
        var boxCollider = GetComponent<BoxCollider>();
        float colliderHeight = 0;
        if (capsuleCollider != null)
            colliderHeight = capsuleCollider.height;
        else if (boxCollider != null)
            colliderHeight = boxCollider.size.y;
        // Half the capsule height or of the box's size.y; zero when neither collider exists.
        ColliderCenter = new Vector3(0, colliderHeight / 2, 0);
        weapons = new List<Weapon>();
        isDefender = GetComponent<Defender>() != null;
        // Defenders get 25% extra health on Easy. For example, 200 max health becomes 250.
        Health = (isDefender && GameController.Difficulty == GameController.Difficulties.Easy) ? MaxHealth * 1.25f : MaxHealth;
        foreach (GameObject weaponPrefab in WeaponPrefabs)
        {
            // Each weapon prefab becomes a child placed at the unit's position, so the weapons
            // move with the unit.
            weapons.Add(GameController.CommonLibrary.InstantiateChild(gameObject, weaponPrefab).GetComponent<Weapon>());
        }
	}
	
	void FixedUpdate () 
	{
        if(Track != null)
            if (navAgent.velocity.magnitude > 5.0f)
                if (lastTrack == null || (DateTime.Now - lastTrack.CreationTime).TotalSeconds > trackSpeedCorrector / (navAgent.velocity.magnitude * GameController.CommonLibrary.GameSpeed))
                {
                    lastTrack = ((GameObject)Instantiate(Track)).GetComponent<Track>();
                    lastTrack.transform.position = transform.position;
                    // The mark is rolled about z by the negative of the unit's yaw.
                    lastTrack.transform.Rotate(new Vector3(0,0, -transform.rotation.eulerAngles.y));
                }
        if(Tower != null)
            RotateTowards(Tower, (Enemy != null) ? Enemy.transform.position : transform.position + transform.forward * 10000.0f, TowerSpeed);
    }
    #endregion
}
