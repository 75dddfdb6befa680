using UnityEngine;

/// <summary>
/// Rotowanie weapon w wybranej weapon spawn poincie
/// </summary>
public class PickUpWeapon : MonoBehaviour {


    //Ids depend on number in index in WeaponController weapons array
    public int WeaponId
        ;
    public bool FullyLoaded
        ;
    public int Ammo
        ;

    //Array of weapons available for weapon spawn point
    //All the weapon
    public GameObject[] WeaponModels
        ;
    Transform tr
        ;
    public bool[] canRotate
        ;
    public bool[] canSpawn
        ;

    // Use this for initialization
    void Start () {
        tr = transform;

        SetWeapon(WeaponId);
    }
	
	// Update is called once per frame
	void Update () {
		// WeaponId must also be a valid index into canRotate. The rotation speed is 160 degrees
		// per second.
		if (canRotate[WeaponId])
        {
            tr.Rotate(Vector3.up * Time.deltaTime * 160f);
        }
	}

    public void SetWeapon (int weaponID)
    {
        // All models are hidden first so only one shows. weaponID must be a valid index into
        // WeaponModels.
        for (int i = 0; i < WeaponModels.Length; i++)
        {
            WeaponModels[i].SetActive(false);
        }
        WeaponModels[weaponID].SetActive(true);
        WeaponId = weaponID;

        if (weaponID == 20)
        {
            Debug.Log("<color=red> Fists spawned in PickUpWeapon</color>")
                ;
        }
    }

    public void BotPickUpWeapon (WeaponController wp)
    {
        // A bot takes the pickup only if it is unarmed or holds weapon id 20.
        if (wp.isUnarmed || wp.currentWeaponId == 20)
        {
            wp.ChangeWeaponTo(WeaponId);

            if (FullyLoaded)
            {
                //Change bullets to MagSize
                wp.weapons[WeaponId].bulletsInMag = wp.weapons[WeaponId].bulletsMagSize;
            }
            else {
                //Change bullets to wp.Ammo;
                wp.weapons[WeaponId].bulletsInMag = Ammo;
            }

            wp.weapons[WeaponId].canFire = true;

            wp.GetComponent<BotController>().weaponId = WeaponId;
            wp.GetComponent<BotController>().state = BotController.BotState.RunToPlayer;
            LevelController.instance.RemoveSpawnPoint(this.gameObject);
            // Removes the point from the player's pickup list as well, so the button never refers
            // to the destroyed object.
            GameController.instance.CheckIfCanPickUpSomething(-1, this.gameObject);

        }
    }


    void OnTriggerEnter(Collider other)
    {
        WeaponController wp = other.GetComponent<WeaponController>()
            ;

        if (wp != null)
        {
            // Only the player is tracked here. Bots pick weapons up through BotPickUpWeapon.
            if (!wp.isBot)
            {
                //gdy gracz wejdzie w weapon spawn
                GameController.instance.CheckIfCanPickUpSomething(1, gameObject);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        WeaponController wp = other.GetComponent<WeaponController>()
            ;

        if (wp != null)
        {
            if (!wp.isBot)
            {
                GameController.instance.CheckIfCanPickUpSomething(-1, gameObject);
            }
        }
    }

}
