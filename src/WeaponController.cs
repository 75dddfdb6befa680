using UnityEngine;

/// <summary>
/// The weapons of the player or a bot, indexed by weapon id. Id 20 is the fists.
/// </summary>
public class WeaponController : MonoBehaviour {
    public bool isBot;
    public bool isUnarmed;
    public int currentWeaponId;
    public Weapon[] weapons;

    /// <summary>
    /// Shows that weapon's object and hides the others.
    /// </summary>
    public void ChangeWeaponTo(int id)
    {
        for (int i = 0; i < weapons.Length; i++)
        {
            weapons[i].gameObject.SetActive(i == id);
        }
        currentWeaponId = id;
        isUnarmed = false;
    }

    public void ChangeWeaponToZERO()
    {
        ChangeWeaponTo(20);
        isUnarmed = true;
    }
}
