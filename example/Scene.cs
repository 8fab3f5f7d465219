using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds a level's scene as the engine loads it from the level file: the controller object's
/// components first, then the units, and AllUnits last, so the key points are registered before its
/// first check.
/// </summary>
public static class Scene
{
    /// <summary>
    /// A level's builder: the controller, the defenders' beacon, the given units, then AllUnits
    /// </summary>
    public static Action Level(Enums.WinConditions winCondition, Action units = null)
    {
        return () =>
        {
            GameObject controller = Controller(winCondition);
            KeyPoint("Beacon", new Vector3(90f, 0f, 0f), true);
            units?.Invoke();
            controller.AddComponent<AllUnits>();
        };
    }

    /// <summary>
    /// The controller object with the level's rules, HUD, effects and field borders
    /// </summary>
    public static GameObject Controller(Enums.WinConditions winCondition)
    {
        var controller = new GameObject("Controller");
        controller.AddComponent<GameController>();
        var commonLibrary = controller.AddComponent<CommonLibrary>();
        commonLibrary.WinCondition = winCondition;
        commonLibrary.MetalOnStart = 100;
        commonLibrary.MetalGettingSpeed = 2f;
        commonLibrary.SurvivalTimeLeft = 60f;
        commonLibrary.BorderOfBase = Marker("BorderOfBase", new Vector3(100f, 0f, 0f));
        commonLibrary.AttackersBorder = Marker("AttackersBorder", new Vector3(-100f, 0f, 0f));
        commonLibrary.LowBorder = Marker("LowBorder", new Vector3(0f, 0f, -50f));
        commonLibrary.TopBorder = Marker("TopBorder", new Vector3(0f, 0f, 50f));
        var uiController = controller.AddComponent<UIController>();
        uiController.ConditionsText = new GameObject("ConditionsText").AddComponent<Text>();
        uiController.SurvivalTimer = new GameObject("SurvivalTimer").AddComponent<Text>();
        uiController.EndLevelPanel = new GameObject("EndLevelPanel");
        uiController.EndLevelPanel.SetActive(false);
        var fxController = controller.AddComponent<FXController>();
        fxController.ExplosionPrefab = Prefab("Explosion");
        fxController.Music = controller.AddComponent<AudioSource>();
        controller.AddComponent<SpawnController>();
        return controller;
    }

    /// <summary>
    /// An armed tank with a turning tower, a nav agent, a wreck and track marks; a defender
    /// gets its HUD button
    /// </summary>
    public static Unit Tank(string name, Vector3 position, bool defender)
    {
        Unit unit = KeyPoint(name, position, defender);
        unit.UnitType = Enums.UnitTypes.Unit;
        unit.MaxHealth = defender ? 300f : 100f;
        unit.Metal = 15;
        unit.VisibilityRadius = 60;
        unit.TowerSpeed = 3f;
        unit.Tower = Marker("Tower", position + new Vector3(0f, 2f, 0f));
        unit.Tower.transform.rotation = unit.transform.rotation;
        unit.Tower.transform.SetParent(unit.transform);
        unit.GunPosition = Marker("GunPosition", position + unit.transform.rotation * new Vector3(0f, 2f, 2f));
        unit.GunPosition.transform.SetParent(unit.Tower.transform);
        var agent = unit.gameObject.AddComponent<NavMeshAgent>();
        agent.speed = 8f;
        agent.stoppingDistance = 1f;
        var weapon = Prefab("Cannon").AddComponent<Weapon>();
        weapon.Radius = 40f;
        weapon.Angle = 10f;
        weapon.Damage = defender ? 25f : 10f;
        weapon.ReloadTime = 1f;
        unit.WeaponPrefabs.Add(weapon.gameObject);
        unit.BrokenPrefab = Prefab("Wreck");
        unit.BrokenPrefab.AddComponent<Metal>();
        unit.Track = Prefab("Track");
        unit.Track.AddComponent<Track>();
        if (defender)
        {
            var button = new GameObject("DefenderButton");
            button.AddComponent<Image>();
            unit.GetComponent<Defender>().Button = button.AddComponent<DefenderButton>();
            button.GetComponent<DefenderButton>().DefenderSprite = new Sprite();
            button.GetComponent<DefenderButton>().MovementSprite = new Sprite();
        }
        return unit;
    }

    /// <summary>
    /// A beacon (defenders) or a radar (attackers): a key point with no weapon
    /// </summary>
    public static Unit KeyPoint(string name, Vector3 position, bool defender)
    {
        var gameObject = Marker(name, position);
        gameObject.transform.rotation = Quaternion.Euler(0f, defender ? -90f : 90f, 0f);
        gameObject.AddComponent<BoxCollider>().size = new Vector3(5f, 3f, 5f);
        gameObject.GetComponent<BoxCollider>().center = new Vector3(0f, 1.5f, 0f);
        var unit = gameObject.AddComponent<Unit>();
        unit.UnitType = Enums.UnitTypes.KeyPoint;
        unit.MaxHealth = 200f;
        if (defender)
            gameObject.AddComponent<Defender>();
        else
            gameObject.AddComponent<Attacker>();
        return unit;
    }

    /// <summary>
    /// A prefab: a template kept out of the scene, tagged with its name
    /// </summary>
    public static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name) { tag = name };
        prefab.SetActive(false);
        return prefab;
    }

    static GameObject Marker(string name, Vector3 position)
    {
        var marker = new GameObject(name);
        marker.transform.position = position;
        return marker;
    }
}
