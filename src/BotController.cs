using UnityEngine;

/// <summary>
/// A bot of the round. weaponId holds the id of the weapon it carries, 20 when unarmed.
/// </summary>
public class BotController : MonoBehaviour {
    public enum BotState
    {
        RunToPlayer,
        Stunned
    }
    public BotState state;
    public int weaponId;
    float stunTimer;

    void Update()
    {
        if (state == BotState.Stunned && Time.time > stunTimer)
        {
            state = BotState.RunToPlayer;
        }
    }

    public void Death()
    {
        LevelController.instance.BotDies(gameObject);
        Destroy(gameObject);
    }

    public void Stun(float seconds)
    {
        state = BotState.Stunned;
        stunTimer = Time.time + seconds;
    }

    // A bot touching a weapon point tries to take it.
    void OnTriggerEnter(Collider other)
    {
        PickUpWeapon pickUpWeapon = other.GetComponent<PickUpWeapon>();
        if (pickUpWeapon != null)
        {
            pickUpWeapon.BotPickUpWeapon(GetComponent<WeaponController>());
        }
    }
}
