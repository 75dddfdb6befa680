/*
 * Runs one round of the game scene: Start reads money, level and difficulty from PlayerPrefs, asks
 * LevelController to build the level and equips the player's chosen item. After that, calls from
 * other components for kills, pickups, rewards and pausing change the score, lives and UI.
 * SetPause(true) resumes play (living players active, timeScale 1), and SetPause(false) freezes it
 * (timeScale 0), so reward, win and lose screens stop the game until a button resumes or leaves.
 * Money is written under "%MONEY%" when the scene is left through LoadMenu or Replay, and by
 * LevelController on win and lose. Pickups the player is standing in are tracked in items, and the
 * pickup button is refreshed from that list after each change made here.
 */
using GBNHelpers;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class GameController : MonoBehaviour {
    /// <summary>
    /// Kind of kill passed to EarnScoreForKill; both kinds earn the same 10 points.
    /// </summary>
    public enum KillType
    {
        melee,
        shot
    }
    /// <summary>
    /// Zero-based index into LevelController.levelInfos, derived in Start from the one-based
    /// "levelCurrent" preference.
    /// </summary>
    [HideInInspector]
    public int Level
    ;
    [HideInInspector]
    public int Difficulty
    ;
    [HideInInspector]
    public bool EndlessMode
    ;
    [HideInInspector]
    public int Score
    ;
    [HideInInspector]
    public int ScoreInThisRun
    ;
    [HideInInspector]
    public int Kills
    ;
    /// <summary>
    /// Static, so unlike Kills it is not reset when Replay or LoadMenu load a scene; it keeps
    /// counting for the whole application run.
    /// </summary>
    public static int GlobalKills
    ;
    /// <summary>
    /// Incremented by LevelController.BotDies each time it spawns an extra wave, and also used
    /// there as the difficulty of that wave.
    /// </summary>
    [HideInInspector]
    public int Wave
    ;
    [HideInInspector]
    public int TotalWaves
    ;
    /// <summary>
    /// Set in Start to 3 + Difficulty and used for the first bots and for every later wave.
    /// </summary>
    [HideInInspector]
    public int BotsPerWave
    ;

    [Header("Player")]
    public Transform player
    ;
    public PlayerController playerController
    ;
    public WeaponController playerWeapons
    ;
    /// <summary>
    /// Set to 3 in Start and decremented by PlayerController.Death; UpdateKillsAndScoreTexts shows
    /// one icon per remaining life.
    /// </summary>
    public int Lives
    ;

    [Header("UI")]
    public Text ScoreText
        ;
    public Text KillCounterText
        ;
    public GameObject[] LiveIcons
        ;

    [Header("Ads")]
    public GameObject ScreenWin
        ;
    public GameObject ScreenLose
        ;
    public GameObject ScreenSuperReward
        ;
    /// <summary>
    /// Hidden buttons that Update reveals once the DelayedAds countdown runs out.
    /// </summary>
    public GameObject[] ShowTheseButtonsAfterTime
        ;

    [Header("Animation")]
    public LevelController levelController
    ;
    public int currentLevel
    ;
    public int location
    ;
    public Joystick joystick
        ;
    /// <summary>
    /// delay and delayTime form a one-shot countdown armed by DelayedAds and consumed in Update.
    /// </summary>
    bool delay
        ;
    float delayTime
        ;

    public void OpenGameURL(string sURL)
    {
        Application.OpenURL(sURL);
    }
    // Singleton handled manually
    #region Singleton
    static GameController _instance
        ;
    /// <summary>
    /// Finds the scene's GameController on first use and caches it; the lookup runs again whenever
    /// the cache reads null, as it does after the cached object is destroyed by a scene load.
    /// </summary>
    public static GameController instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameController>()
                ;
            }
            return _instance
                ;
        }
    }
    #endregion
    /// <summary>
    /// Each kill kind adds 10 to both Score and ScoreInThisRun and shows a +10 popup; a KillType
    /// outside the two values would still count as a kill but add no score.
    /// </summary>
    public void EarnScoreForKill(KillType killType)
    {
        //if melee
        if (killType == KillType.melee)
        {
            Score += 10
                ;
            ScoreInThisRun += 10
                ;
            BonusMoneyForKillVisualize.instance.AddScore(10)
                ;
        }

        if (killType == KillType.shot)
        {
            Score += 10
                ;
            ScoreInThisRun += 10
                ;
            BonusMoneyForKillVisualize.instance.AddScore(10)
                ;
        }

        Kills++
            ;
        GlobalKills++
            ;
        // The equality test fires the reward once per application run, on the fourth kill counted
        // since start, and not again as GlobalKills keeps growing.
        if (GlobalKills == 4)
        {
            ShowSpecialReward()
                ;
        }
        UpdateKillsAndScoreTexts()
            ;
    }

    /// <summary>
    /// Freezes play while the reward panel is open; SuperReward or CloseSuperRewardPanel resume it.
    /// </summary>
    private void ShowSpecialReward()
    {
        SetPause(false)
            ;
        ScreenSuperReward.SetActive(true)
            ;
    }

    /// <summary>
    /// ScoreInThisRun is not changed, so the reward counts toward money but not toward this run's
    /// tally.
    /// </summary>
    public void SuperReward(int amount)
    {
        Score += amount
            ;
        UpdateKillsAndScoreTexts()
            ;
        ScreenSuperReward.SetActive(false)
            ;
        SetPause(true)
            ;
        GBNFlurry.Instance.pSetEventStr("Super Reward Given")
            ;
    }

    /// <summary>
    /// Arms the countdown that Update runs; LevelController.Lose calls it with 0.5 seconds.
    /// </summary>
    public void DelayedAds (float time)
    {
        delay = true
            ;
        delayTime = time
            ;
    }

    /// <summary>
    /// Same resume and hide as SuperReward, but with no score change.
    /// </summary>
    public void CloseSuperRewardPanel()
    {
        GBNHZshow.Instance.Show("missiontrigger1")
            ;
        SetPause(true)
            ;
        ScreenSuperReward.SetActive(false)
            ;
    }

    public void UpdateKillsAndScoreTexts()
    {
        ScoreText.text = Score.ToString()
            ;
        KillCounterText.text = Kills.ToString()
            ;
        
        // Icons with an index below Lives are shown: Lives 2 with three icons shows icons 0 and 1
        // and hides 2; zero or negative Lives hides all of them.
        for (int i = 0; i < LiveIcons.Length; i++)
        {
            if (i < Lives)
            {
                LiveIcons[i].SetActive(true)
                    ;
            }

            else
            {
                LiveIcons[i].SetActive(false)
                    ;
            }
        }
    }

    void Start()
    {
        SetPause(true)
            ;
        // Money is read as a float and truncated, so 152.7 becomes 152.
        Score = (int)PlayerPrefs.GetFloat("%MONEY%", 0)
            ;
        // levelCurrent is one-based, so the default 1 maps to levelInfos[0].
        Level = PlayerPrefs.GetInt("levelCurrent", 1) - 1
            ;
        Difficulty = PlayerPrefs.GetInt("difficulty", 0)
            ;
        Debug.Log("Loaded level: " + Level + "   Difficulty: " + Difficulty)
            ;

        Lives = 3
            ;
        UpdateKillsAndScoreTexts()
            ;

        BotsPerWave = 3 + Difficulty
            ;
		TotalWaves		= 1
            ;
        if (PlayerPrefs.GetInt("endlessmode",0) == 1)
        {
            EndlessMode = true   
                ;
        }

        else
        {
            EndlessMode = false;
        }

        // Places the player on a random bot spawn point, spawns the first pickups and BotsPerWave
        // bots.
        LevelController.instance.SetNewLevel(Level, BotsPerWave, Difficulty, EndlessMode)
            ;

        // Maps the shop item name to an index for playerWeapons.ChangeWeaponTo; a name not listed
        // below keeps -1 and leaves the player unarmed, the same as "Unarmed".
        string selectedItem = PlayerPrefs.GetString("selectedItem", "Unarmed")
            ;
        int weapon = -1
            ;

        if (selectedItem == "Unarmed")
        {
            weapon = -1
                ;
        }

        if (selectedItem == "Bottle")
        {
            weapon = 10
                ;
        }

        if (selectedItem == "Golf club")
        {
            weapon = 16
                ;
        }

        if (selectedItem == "Axe")
        {
            weapon = 29;
        }

        if (selectedItem == "Katana")
        {
            weapon = 6
                ;
        }

        if (selectedItem == "Pistol")
        {
            weapon = 0
                ;
        }

        if (selectedItem == "Rapier")
        {
            weapon = 27
                ;
        }

        if (selectedItem == "Crossbow")
        {
            weapon = 23
                ;
        }

        if (selectedItem == "AK-47")
        {
            weapon = 31
                ;
        }

        if (selectedItem == "Shotgun")
        {
            weapon = 2
                ;
        }

        if (selectedItem == "Disk Thrower")
        {
            weapon = 4
                ;
        }

        if (selectedItem == "Gikata")
        {
            weapon = 33
                ;
        }

        if (weapon >= 0)
        {
            playerWeapons.ChangeWeaponTo(weapon)
                ;
        }

        else
        {
            playerWeapons.ChangeWeaponToZERO()
                ;
        }
        // A change of 0 adds or removes nothing, so this only syncs the pickup button with the
        // items list, which hides it while the list is empty.
        CheckIfCanPickUpSomething(0, null)
            ;
    }

    /// <summary>
    /// addWinPrize true skips the save because LevelController.Win has already saved Score plus the
    /// prize under "%MONEY%", and Score alone would overwrite that with the smaller value.
    /// </summary>
    public void LoadMenu(bool addWinPrize = false)
    {
        joystick.RemoveAxis()
            ;
        if (!addWinPrize)
        {
            BraroLia.Localization.LANRIDORVariables.Instance.SaveVariable("%MONEY%", GameController.instance.Score)
                ;
        }
        SceneManager.LoadScene("Menu")
            ;
        // Time scale is restored because a pause, reward or end screen may have left it at 0, and
        // it carries over into the loaded scene.
        Time.timeScale = 1;
    }

    /// <summary>
    /// Saves money the same way LoadMenu does without a prize, then reloads the game scene.
    /// </summary>
    public void Replay()
    {
        joystick.RemoveAxis()
            ;
        BraroLia.Localization.LANRIDORVariables.Instance.SaveVariable("%MONEY%", GameController.instance.Score)
            ;
        SceneManager.LoadScene("Game")
            ;
        Time.timeScale = 1;
    }

    public void SetPause(bool on)
    {
        // Only Player-tagged objects with health above 0 are switched; dead players are left as
        // they are.
        GameObject [] playerObjects = GameObject.FindGameObjectsWithTag("Player");

        foreach (GameObject player in playerObjects)
        {
            if (player.GetComponent<Player>().health>0)
            {
                player.GetComponent<Player>().SetActive(on);
            }
        }

        if (on)
        {
            Time.timeScale = 1;
        }

        else
        {
            Time.timeScale = 0;
        }
    }

    void Update()
    {
        if (delay == true)
        {
            // Unscaled time is used because Lose sets timeScale to 0 before arming the countdown,
            // and scaled time would not advance.
            delayTime -= Time.unscaledDeltaTime
                ;

            if (delayTime < 0)
            {
                GBNHZshow.Instance.Show("lose")
                    ;
                for (int i = 0; i < ShowTheseButtonsAfterTime.Length; i++)
                {
                    ShowTheseButtonsAfterTime[i].SetActive(true)
                        ;
                }

                // Clearing the flag makes the show call and the button reveal happen once per
                // DelayedAds call.
                delay = false;
            }
        }
    }

    /// <summary>
    /// change &gt; 0 registers the pickup the player entered, change &lt; 0 unregisters it, and 0
    /// only refreshes; a duplicate add or the removal of an absent object is ignored, so repeated
    /// trigger events leave the list unchanged.
    /// </summary>
    public void CheckIfCanPickUpSomething (int change, GameObject weaponPoint)
    {
        if (change > 0 && !items.Contains(weaponPoint))
        {
            items.Add(weaponPoint)
                ;
        }

        if (change < 0 && items.Contains(weaponPoint))
        {
            items.Remove(weaponPoint)
                ;
        }

        if (items.Count > 0)
        {
            PickUpItemsButton.SetActive(true)
                ;
        }

        else
        {
            PickUpItemsButton.SetActive(false)
                ;
        }
    }

    /// <summary>
    /// Requires items to be non-empty, which holds while PickUpItemsButton is shown; the first
    /// registered pickup is taken.
    /// </summary>
    public void BTN_PickUp()
    {
        WeaponController pWC = player.GetComponent<WeaponController>()
            ;
        PickUpWeapon wp = items[0].GetComponent<PickUpWeapon>()
            ;

        //Drop current weapon if not unarmed
        if (!pWC.isUnarmed)
        {
            // The held weapon is dropped at the player's position as a pickup that keeps its
            // current magazine count instead of a full load.
            LevelController.instance.SpawnNewWeapon(pWC.currentWeaponId, pWC.weapons[pWC.currentWeaponId].bulletsInMag, player.transform.position)
                ;
        }

        pWC.ChangeWeaponTo(wp.WeaponId)
            ;
        pWC.weapons[pWC.currentWeaponId].canFire = true
            ;



        if (wp.FullyLoaded)
        {
            //Change bullets to MagSize
            pWC.weapons[pWC.currentWeaponId].bulletsInMag = pWC.weapons[pWC.currentWeaponId].bulletsMagSize
                ;
        }
        else
        {
            //Change bullets to wp.Ammo;
            pWC.weapons[pWC.currentWeaponId].bulletsInMag = wp.Ammo
                ;
        }

        // Destroy is deferred to the end of the frame in Unity, so items[0] is still the same
        // object when it is removed from the list next.
        LevelController.instance.RemoveSpawnPoint(items[0])
            ;
        items.Remove(items[0])
            ;

        if (items.Count > 0)
        {
            PickUpItemsButton.SetActive(true)
                ;
        }

        else
        {
            PickUpItemsButton.SetActive(false)
                ;
        }
    }

    public List<GameObject> items = new List<GameObject>()
        ;
    public GameObject PickUpItemsButton
        ;
    public GameObject BloodPrefab
        ;
    /// <summary>
    /// Spawns the blood effect with no rotation; melee hits pass the point halfway between weapon
    /// and target.
    /// </summary>
    public void SpawnBlood(Vector3 posit)
    {
        Instantiate(BloodPrefab, posit, Quaternion.identity)
            ;
    }
}
