using UnityEngine;

/// <summary>
/// One weapon of a holder. MeleeWeaponTrigger and WeaponController share the same instance; for a
/// melee weapon bulletsInMag counts the swings left.
/// </summary>
public class Weapon : MonoBehaviour {
    public int bulletsInMag;
    public int bulletsMagSize;
    public bool canFire;
    public GameObject bulletPrefab;
    // The thrown form of this weapon, spawned when its last charge is spent.
    public Weapon SameButThrowable;
    // The holder's weapon list.
    public WeaponController wp;
}
