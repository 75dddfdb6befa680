/*
 * Builds and runs a level: SetNewLevel picks the level data, spawns weapon pickups, moves the
 * player to a random bot spawn point and spawns the first bots, after which BotDies drives further
 * waves and the win, and Lose handles the player's final death. Weapon pickups are tracked in
 * WeaponSpawnPoints; Update tops them up when fewer than five exist, random placements are
 * rejected when too close to an existing pickup, and picked-up or dropped weapons go through
 * RemoveSpawnPoint and the SpawnNewWeapon overloads. Bots spawn only where a wall blocks the line
 * to the player and beyond a minimum distance, and stay in Bots until they die. Every random
 * weapon id comes from SpawnableWeapons, built in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelController : MonoBehaviour {



    // Singleton handled manually
	#region Singleton
    static private LevelController _instance
        ;
    /// <summary>
    /// Lazy, cached lookup in the same way as GameController.instance.
    /// </summary>
    static public LevelController instance 
    { 
		get 
		{
			if ( _instance == null )
			{
				_instance = FindObjectOfType<LevelController>()
                    ;
			}
			return _instance
                ;	
		}
	}

#endregion

    /// <summary>
    /// Per-level data: the level prefab and the candidate positions for weapon pickups and for
    /// bots, which SetNewLevel copies into the working lists.
    /// </summary>
    [System.Serializable]
    public class LevelInfo
    {

        public GameObject levelPrefab
            ;
        public List<GameObject> weaponsCanSpawnHere
            ;
        public List<GameObject> botsSpawnPoints
            ;

    }

    //All level informations
    //Prefab of the level, list of spawnpoints, weaponspawnpoints and botspawnpoints
    public GameObject player
        ;
    public LevelInfo[] levelInfos
        ;
    LevelInfo levelInfo
        ;

    //Weapon spawning
    public GameObject WeaponSpawnPrefab
        ;
    /// <summary>
    /// Live pickup objects; their positions are the reference for the spacing check and for the
    /// count in Update.
    /// </summary>
    public List<GameObject> WeaponSpawnPoints
        ;
    public List<GameObject> WeaponsCanSpawnHere
        ;
    /// <summary>
    /// Indices into PickUpWeapon.WeaponModels whose canSpawn flag is set; pickups and armed bots
    /// both draw from it, so it must not be empty.
    /// </summary>
    public List<int> SpawnableWeapons = new List<int>()
        ;
    /// <summary>
    /// Compared against squared distances, so this is a squared radius: a value of 25 keeps pickups
    /// more than 5 units apart.
    /// </summary>
    public float MinRadiusBetweenWeapons
        ;


    //Bots spawning
    public GameObject BotPrefab
        ;
    public List<GameObject> Bots
        ;
    public List<GameObject> BotSpawnPoints
        ;
    /// <summary>
    /// Also a squared distance, compared in SpawnBots against the squared bot-to-player offset.
    /// </summary>
    public float MinRadiusToBot
        ;
    /// <summary>
    /// Layers the line-of-sight test in SpawnBots counts as blocking.
    /// </summary>
    public LayerMask WallsOnly
        ;

    //Victory
    public GameObject WinScreen
        ;
    public GameObject LoseScreen
        ;
    bool isEndlessMode
        ;

    void Awake()
    {
        // canSpawn {true, false, true} gives SpawnableWeapons {0, 2}; Awake runs before
        // GameController.Start calls SetNewLevel, so the list is filled before the first spawn.
        PickUpWeapon pickUpWeapon = WeaponSpawnPrefab.GetComponent<PickUpWeapon>()
            ;
        for (int i = 0; i < pickUpWeapon.canSpawn.Length; i++)
        {
            if (pickUpWeapon.canSpawn[i])
            {
                SpawnableWeapons.Add(i)
                    ;
            }
        }
    }

    public void RemoveSpawnPoint(GameObject weaponPoint)
    {
        // Removed from the list before destruction so the spacing check and the count in Update
        // stop including it.
        WeaponSpawnPoints.Remove(weaponPoint)
            ;
        Destroy(weaponPoint);
    }

    void Start () {
        PlayerPrefs.SetInt("shopstart", 1);
    }

    /// <summary>
    /// Spawnowanie nowych waepon pointow jezeli wara kliknie gdzies i nie bedzie miala czym wygrac
    /// </summary>
    void Update () {

        // While fewer than five pickups exist, each frame tries to place two more, each with up to
        // 11 random attempts, so pickups taken by the player or bots are replaced.
        if (WeaponSpawnPoints.Count < 5)
        {
            SetWeaponSpawnPoints(2)
                ;
        }

    }

    //Generally victory
    void Win()
    {
        GameController.instance.SetPause(false)
            ;
        WinScreen.SetActive(true);
        // The prize grows by 5 per difficulty step, so difficulty 3 gives 115; the saved money is
        // Score plus prize, while GameController.Score itself stays unchanged.
        int prize = 100 + 5 * PlayerPrefs.GetInt("difficulty")
            ;
        BraroLia.Localization.LANRIDORVariables.Instance.SaveVariable("%MONEY%", GameController.instance.Score + prize)
            ;
        GameController.instance.ScoreInThisRun += prize
            ;
        // Difficulty rises by one on each win, so the event below reports the new value and the
        // next level starts with more bots.
        PlayerPrefs.SetInt("difficulty", PlayerPrefs.GetInt("difficulty") + 1)
            ;

        GBNFlurry.Instance.pSetEventNameKeyVal("Player win", "Level " + PlayerPrefs.GetInt("level"), "Difficulty " + PlayerPrefs.GetInt("difficulty"))
            ;
    }

    //Generally defeat
    public void Lose()
    {
        // Called by PlayerController.Death on the last life; money is saved without a prize, and
        // the 0.5 second delay is counted in unscaled time by GameController.Update because play
        // is frozen here.
        GameController.instance.SetPause(false)
            ;
        LoseScreen.SetActive(true);
        GameController.instance.DelayedAds(0.5f)
            ;
        
        GBNFlurry.Instance.pSetEventNameKeyVal("Player lose", "Level " + PlayerPrefs.GetInt("level"), "Difficulty " + PlayerPrefs.GetInt("difficulty"))
            ;
        BraroLia.Localization.LANRIDORVariables.Instance.SaveVariable("%MONEY%", GameController.instance.Score);
    }

    /// <summary>
    /// Spawnowanie powaznego levelu
    /// </summary>
    public void SetNewLevel (int Level, int AmountOfBots, int Difficulty, bool EndlessMode)
    {
        isEndlessMode = EndlessMode;
        // Level is used directly as an index, so it must be below levelInfos.Length.
        levelInfo = levelInfos[Level]
            ;

        WeaponsCanSpawnHere = levelInfo.weaponsCanSpawnHere;
        BotSpawnPoints = levelInfo.botsSpawnPoints;
        SetWeaponSpawnPoints(5);
        int PlayerSpawnPoint = Random.Range(0, BotSpawnPoints.Count)
            ;
        // Bot spawn points double as player spawns; the player is placed before SpawnBots because
        // its wall and distance tests use the player's position.
        player.transform.position = BotSpawnPoints[PlayerSpawnPoint].transform.position;
        player.transform.rotation = BotSpawnPoints[PlayerSpawnPoint].transform.rotation;
        // The armed chance starts at 0.2 and rises 0.03 per difficulty, capped at 0.8: difficulty
        // 10 gives 0.5, and difficulty 20 or more gives 0.8.
        SpawnBots(AmountOfBots, Mathf.Min(0.2f + Difficulty * 0.03f, 0.8f));
    }

    /// <summary>
    /// Each of the amount pickups gets up to 11 random attempts; once the counter passes 10 a
    /// failing pickup is skipped so the loop cannot stall.
    /// </summary>
    public void SetWeaponSpawnPoints(int amount)
    {
        for (int i = 0; i < amount; i++)
        {
            bool spawned = false; //Flag for while loop
            int returnCounter = 0; //Counter for emergency exit

            while (!spawned)
            {
                returnCounter++;
                SpawnNewWeapon(WeaponsCanSpawnHere[Random.Range(0, WeaponsCanSpawnHere.Count)].transform.position, true, out spawned);

                if (returnCounter > 10)
                {
                    spawned = true;
                }
            }
        }
    }

    /// <summary>
    /// Makes one spaced attempt per candidate entry at random positions, so some entries may be
    /// picked twice and failed attempts are not retried.
    /// </summary>
    public void SetWeaponSpawnPoints()
    {
        for (int i = 0; i < WeaponsCanSpawnHere.Count; i++)
        {
            SpawnNewWeapon(WeaponsCanSpawnHere[Random.Range(0, WeaponsCanSpawnHere.Count)].transform.position, true);
        }
    }

    /// <summary>
    /// Dodawanie botow do poziomu
    /// </summary>
    public void SpawnAdditionalBots (int amount, int Difficulty)
    {
        // No cap here: the chance is 0.2 + 0.1 per difficulty, so Difficulty 3 gives 0.5, and from
        // 9 upward it exceeds 1 and every bot is armed.
        SpawnBots(amount, 0.2f + Difficulty * 0.1f);
    }

    void SpawnBots (int amount, float ArmedProbability)
    {
        int pointIndex;

        bool spawned = false; //Flag for while loop
        // This counter is shared by every bot in the call and never reset. It counts every point
        // that gives no bot.
        int returnCounter = 0; //Counter for emergency exit

        for (int i = 0; i < amount; i++)
        {
            spawned = false;
            while (!spawned)
            {
                pointIndex = Random.Range(0, BotSpawnPoints.Count);

                // Accepts a point only if something on WallsOnly lies between the point, raised
                // one unit, and the player, so the bot spawns out of the player's sight, and only
                // if the squared distance exceeds MinRadiusToBot.
                if (Physics.Linecast(BotSpawnPoints[pointIndex].transform.position + Vector3.up, player.transform.position, WallsOnly))
                {
                    if ((BotSpawnPoints[pointIndex].transform.position - player.transform.position).sqrMagnitude > MinRadiusToBot)
                    {
                        if (Random.Range(0f, 1f) < ArmedProbability)
                        {
                            SpawnNewBot(BotSpawnPoints[pointIndex].transform.position, true);
                        }

                        else
                        {
                            SpawnNewBot(BotSpawnPoints[pointIndex].transform.position, false);
                        }
                        spawned = true;
                    }
                }

                if (!spawned)
                {
                    returnCounter++;
                    // Once past 250 the counter never drops, so every later failure in the same
                    // call exits at once, and each remaining bot gets only one try.
                    if (returnCounter > 250)
                    {
                        Debug.Log("Error counter:" + returnCounter)
                            ;
                        spawned = true;
                    }

                }
            }
        }
    }

    /// <summary>
    /// Armed bots get a random spawnable weapon id recorded on both BotController and
    /// WeaponController; every bot goes into Bots, which BotDies uses to detect the win.
    /// </summary>
    void SpawnNewBot (Vector3 posit, bool Armed)
    {
        GameObject newBot = Instantiate(BotPrefab, posit, Quaternion.identity)
            ;

        if (Armed)
        {
            int randomWeapon = SpawnableWeapons[Random.Range(0, SpawnableWeapons.Count)];
            newBot.GetComponent<BotController>().weaponId = randomWeapon
                ;
            newBot.GetComponent<WeaponController>().ChangeWeaponTo(randomWeapon);
        }

        else
        {
            // Unarmed bots store 20 in weaponId.
            newBot.GetComponent<BotController>().weaponId = 20
                ;
            newBot.GetComponent<WeaponController>().ChangeWeaponToZERO()
                ;
        }

        Bots.Add(newBot)
            ;
    }

    /// <summary>
    /// Gdy bot umiera -> usuwamy z listy aktualnych botow zywych
    /// </summary>
    public void BotDies (GameObject botDies)
    {
        // Removing only when present keeps a repeated death report from changing the list.
        if (Bots.Contains(botDies))
        {
            Bots.Remove(botDies)
                ;
        }
        // In endless mode a new wave is added as soon as one bot is left, so Bots rarely reaches
        // zero; otherwise the round is won when the last bot is removed.
        if (Bots.Count < 2)
        {
            if (isEndlessMode == true)
            {
                if (GameController.instance.Wave < GameController.instance.TotalWaves || GameController.instance.EndlessMode)
                {
                    SpawnAdditionalBots(GameController.instance.BotsPerWave, GameController.instance.Wave);
                    GameController.instance.Wave++;
                }
            }

            if (Bots.Count == 0)
            {
                //Zwyciestwo
                Win();
            }
        }
    }

    /// <summary>
    /// Wysoki poziom funkcji do wyspawnowania na randomowym weapon spawn points
    /// </summary>
    public void SpawnWeaponAtRandomPoint ()
    {
        SpawnNewWeapon(WeaponsCanSpawnHere[Random.Range(0, WeaponsCanSpawnHere.Count)].transform.position, true);
    }

    /// <summary>
    /// Used for dropped weapons: no spacing check, and the pickup keeps the dropped magazine count
    /// instead of a full load.
    /// </summary>
    public void SpawnNewWeapon (int weaponID, int bulletsAmount, Vector3 posit)
    {
        GameObject newWeapon = Instantiate(WeaponSpawnPrefab, posit, Quaternion.identity)
            ;

        WeaponSpawnPoints.Add(newWeapon)
            ;

        PickUpWeapon pickUpWeapon = newWeapon.GetComponent<PickUpWeapon>()
            ;
        pickUpWeapon.SetWeapon(weaponID);
        pickUpWeapon.FullyLoaded = false;
        pickUpWeapon.Ammo = bulletsAmount;
    }

    /// <summary>
    /// Instancja pickUpWeapon z checkiem czy nie znajduje sie w poblizu innego
    /// </summary>
    public void SpawnNewWeapon(Vector3 posit, bool checkForTooClose)
    {
        // With checkForTooClose false, spacing is skipped; with it true, the nearest pickup must
        // be farther than the squared radius.
        if (!checkForTooClose || (DistanceToNearestWeaponSpawn(posit) > MinRadiusBetweenWeapons))
        {
            GameObject newWeapon = Instantiate(WeaponSpawnPrefab, posit, Quaternion.identity)
                ;

            WeaponSpawnPoints.Add(newWeapon)
                ;

            PickUpWeapon pickUpWeapon = newWeapon.GetComponent<PickUpWeapon>()
                ;

            pickUpWeapon.SetWeapon(SpawnableWeapons[Random.Range(0, SpawnableWeapons.Count)]);
            pickUpWeapon.FullyLoaded = true;
        }
    }

    /// <summary>
    /// Same as the overload above, but reports through spawned whether an object was created, which
    /// SetWeaponSpawnPoints uses to retry.
    /// </summary>
    public void SpawnNewWeapon(Vector3 posit, bool checkForTooClose, out bool spawned)
    {

        if (!checkForTooClose || (DistanceToNearestWeaponSpawn(posit) > MinRadiusBetweenWeapons))
        {
            GameObject newWeapon = Instantiate(WeaponSpawnPrefab, posit, Quaternion.identity)
                ;


            WeaponSpawnPoints.Add(newWeapon)
                ;

            PickUpWeapon pickUpWeapon = newWeapon.GetComponent<PickUpWeapon>()
                ;

            pickUpWeapon.SetWeapon(SpawnableWeapons[Random.Range(0, SpawnableWeapons.Count)]);
            pickUpWeapon.FullyLoaded = true;
            spawned = true;
        }

        else
        {
            spawned = false;
        }
    }

    float DistanceToNearestWeaponSpawn (Vector3 posit)
    {
        // Starts at 100000000 so that any position passes the spacing check when no pickups exist;
        // the returned value is a squared distance.
        float distanceToNearest = 100000000;
        for (int i = 0; i < WeaponSpawnPoints.Count; i++)
        {

            float distanceToNew = (posit - WeaponSpawnPoints[i].transform.position).sqrMagnitude
                ;


            if (distanceToNew < distanceToNearest)
            {
                distanceToNearest = distanceToNew;
            }

        }
        return distanceToNearest;
    }
}
