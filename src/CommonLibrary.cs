/*
 * Holds per-level state that other components reach through GameController: the metal balance,
 * game speed and pause, the active win and lose conditions, and the field borders. Awake prepares
 * the scene: it requests an ad, resets the speed, saves progress, registers existing Metal objects
 * as corpses and starts score autosaving on Endless levels. Start then hides helper objects and
 * credits the starting metal. Each FixedUpdate adds income and, depending on WinCondition, either
 * counts down the survival timer or shows the elapsed time, winning when the countdown reaches
 * zero. WinLevel and LoseLevel only open the end-of-level panel; LoseLevel also sets LevelLost.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class CommonLibrary : MonoBehaviour 
{
    #region ПОЛЯ
    public bool LevelLost { get; private set; }
    /// <summary>
    /// Kept as a float so that fractional per-step income accumulates; Metal exposes it truncated,
    /// e.g. 12.97 reads as 12.
    /// </summary>
    float metal;
    public int MetalOnStart;
    public float MetalGettingSpeed;
    public GameObject BorderOfBase;
    public GameObject AttackersBorder;
    public GameObject LowBorder;
    public GameObject TopBorder;
    Text metalText;
    public float SurvivalTimeLeft;
    public float QuicksandSpeed;
    int currentRecord;
    public int Metal
    {
        get
        {
            return (int)metal;
        }
        private set
        {
            
        }
    }
    float gameSpeed = 1.0f;
    public float GameSpeed
    {
        get
        {
            return gameSpeed;
        }
        set
        {
            gameSpeed = value;
            // Writes Time.timeScale directly, so setting the speed also ends a pause.
            Time.timeScale = value;
        }
    }
    public bool IsPaused
    {
        get
        {
            // Paused means the time scale differs from the chosen speed; PauseGame sets it to 0,
            // so this reports a pause only when gameSpeed is non-zero.
            return Time.timeScale != gameSpeed;
        }
        private set { }
    }
    public Enums.WinConditions WinCondition;
    public Enums.LoseConditions LoseCondition;
    #endregion

    #region Методы
    /// <summary>
    /// Ставит игру на паузу
    /// </summary>
    public void PauseGame()
    {
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Завершает паузу и возвращает игру к моменту приостановления, сохраняя всю историю. 
    /// </summary>
    public void ResumeGame()
    {
        Time.timeScale = GameSpeed;
    }

    public void SetNewWinCondition (Enums.WinConditions value)
    {
        // The UI receives the new win condition paired with the current lose condition before the
        // field changes.
        GameController.UIController.UpdateConditionsPresenter(value, LoseCondition);
        WinCondition = value;
    }

    public void SetNewLoseCondition (Enums.LoseConditions value)
    {
        GameController.UIController.UpdateConditionsPresenter(WinCondition, value);
        LoseCondition = value;
    }

    /// <summary>
    /// Инстанцирует объект в качестве дочернего (для башни)
    /// </summary>
    public GameObject InstantiateChild(GameObject parent, GameObject prefab)
    {
        var child = (GameObject)Instantiate(prefab, parent.transform.position, parent.transform.rotation);
        child.transform.SetParent(parent.transform);
        return child;
    }

    /// <summary>
    /// Пополняет баланс металла юзера
    /// </summary>
    public void AddNewMetal(float newMetal, bool increaseScore)
    {
        // increaseScore is not used here; every call only raises the balance.
        metal += newMetal;
    }

    /// <summary>
    /// Отнимает от баланса юзера указанную сумму
    /// </summary>
    public void SpentMetal(float metalToSpent)
    {
        // No lower bound: the balance goes negative if a caller spends more than Metal.
        metal -= metalToSpent;
    }

    /// <summary>
    /// Возвращает ближайший объект коллекции
    /// </summary>
    public GameObject GetNearestObject(GameObject mainObject, IEnumerable<GameObject> checkingObjects)
    {
        // Sorts every candidate by distance to mainObject and returns the closest, or null for an
        // empty sequence; ties keep input order because OrderBy is stable.
        return !checkingObjects.Any() ? null : checkingObjects.OrderBy(b => Vector3.Distance(mainObject.transform.position, b.transform.position)).FirstOrDefault();
    }

    //проверка, находится ли юнит на поле
    public bool IsObjectOnField(GameObject checkingObject)
    {
        // A point is on the field when its x lies between AttackersBorder and BorderOfBase and its
        // z lies above LowBorder and below a height-dependent limit, TopBorder.z - (0.45*y - 45).
        // At y = 0 the limit is TopBorder.z + 45; at y = 100 it equals TopBorder.z.
        return checkingObject.transform.position.x < BorderOfBase.transform.position.x && checkingObject.transform.position.x > AttackersBorder.transform.position.x && checkingObject.transform.position.z > LowBorder.transform.position.z && checkingObject.transform.position.z < TopBorder.transform.position.z - (checkingObject.transform.position.y * 0.45f - 45.0f);
    }

    public void WinLevel()
    {
        GameController.UIController.EndLevelPanel.SetActive(true);
    }

    public void LoseLevel()
    {
        // Set before the panel opens; this flag is the only difference from WinLevel.
        LevelLost = true;
        GameController.UIController.EndLevelPanel.SetActive(true);
    }
    #endregion
    #region Unity
    void Start () 
	{
        // Objects tagged Invisible or DefendersDestPoint are deactivated when the level starts.
        var objectsToHide = GameObject.FindGameObjectsWithTag("Invisible").Union(GameObject.FindGameObjectsWithTag("DefendersDestPoint"));
        foreach (GameObject gObj in objectsToHide)
        {
            gObj.SetActive(false);
        }
        // Starting metal goes through AddNewMetal, the same path as income.
        AddNewMetal(MetalOnStart, false);
    }

    void Awake()
    {
        // Each level requests a fresh interstitial, which AdMob needs before any ad can be shown.
        AdMob.RequestInterstitial();
        GameSpeed = 1.0f;
        // Saves the index of the level now loaded.
        GameController.SaveGameProgress(Application.loadedLevel);
        // Metal pieces already placed in the scene are registered as corpses, alongside the wrecks
        // that Unit.Die creates.
        var corpses = FindObjectsOfType<Metal>();
        foreach (Metal corpse in corpses)
        {
            GameController.AllUnits.Corpses.Add(corpse.gameObject);
        }
        if (WinCondition == Enums.WinConditions.Endless)
            StartCoroutine(ScoreAutoSave());
        // On the last level in the build, the difficulty is set to Normal without being written to
        // saved settings.
        if (Application.loadedLevel == Application.levelCount - 1)
            GameController.SetDifficultyWithoutSaving((int)GameController.Difficulties.Normal);
    }
    
	void FixedUpdate () 
	{
        // Income is per second: e.g. a MetalGettingSpeed of 2 with a fixed step of 0.02 s adds
        // 0.04 per step.
        AddNewMetal(MetalGettingSpeed * Time.fixedDeltaTime, false);
        if(WinCondition == Enums.WinConditions.Survive && SurvivalTimeLeft > 0)
        {
            SurvivalTimeLeft -= Time.fixedDeltaTime;
            // Clamped so the timer never shows a negative value.
            if (SurvivalTimeLeft < 0.0f)
                SurvivalTimeLeft = 0.0f;
            GameController.UIController.SurvivalTimer.text = GameController.UIController.FormatTime((int)SurvivalTimeLeft);
        }
        if (WinCondition == Enums.WinConditions.Endless)
            GameController.UIController.SurvivalTimer.text = GameController.UIController.FormatTime((int)Time.timeSinceLevelLoad);
        // Once the countdown reaches zero this runs on every fixed step, calling WinLevel each
        // time.
        if (WinCondition == Enums.WinConditions.Survive && SurvivalTimeLeft <= 0.0f)
        {
            WinLevel();
        }
    }
    #endregion

    IEnumerator ScoreAutoSave()
    {
        currentRecord = GameController.GetScores();
        while (true)
        {
            yield return new WaitForSeconds(30.0f);
            // Checked every 30 s of scaled time; only a new best is saved, truncated to whole
            // seconds.
            if (Time.timeSinceLevelLoad > currentRecord)
            {
                GameController.SaveScores((int)Time.timeSinceLevelLoad);
                currentRecord = (int)Time.timeSinceLevelLoad;
            }
        }
    }
}
