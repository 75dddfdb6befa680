/*
 * Handles hits from one melee weapon's trigger colliders during a swing window that animation
 * events open and close through ActivateTrigger and DeactivateTrigger. Within a window each object
 * is handled at most once: bots are killed for score or stunned, players are killed or stunned and
 * disarmed, and blood is spawned between weapon and target. The first qualifying contact of a
 * swing uses up one unit of weapon.bulletsInMag; at zero, the throwable variant's prefab is
 * spawned and ChangeWeaponToZERO is called on weapon.wp. A trigger marked BotsMainMWT ignores hits
 * itself and only forwards the window to the triggers in MWT.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class MeleeWeaponTrigger : MonoBehaviour {
    public bool isBot
        ;
    
    /// <summary>
    /// Objects already handled in the current swing; cleared at both ends of the window.
    /// </summary>
    List<GameObject> whatIhit = new List<GameObject>()
        ;
    public Collider[] coll
        ;

    Animator animator
        ;
    public Weapon weapon       
        ;
    public bool BotsMainMWT
        ;

    //If mwt child from bots main weapon
    public MeleeWeaponTrigger[] MWT
        ;
    public bool HitAnything
        ;

    /// <summary>
    /// Above 0 kills; 0 or less only stuns for 1.5 seconds.
    /// </summary>
    public int Damage = 500
        ;

    // Use this for initialization
    void Start () {
        // An empty coll falls back to every collider on this object.
        if (coll.Length == 0)
        {
            coll = GetComponents<Collider>()
                ;
        }

        animator = GetComponent<Animator>()
            ;
    }

    void Update()
    {
    }

    /// <summary>
    /// Triggers weapon hit an enemy or a player
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerEnter(Collider other)
    {
        if (!whatIhit.Contains(other.gameObject))
        {
            whatIhit.Add(other.gameObject)
                ;

            // Skips the wielder's own hierarchy; this object must have a parent.
            if (other.transform != transform.parent.root && !BotsMainMWT)
            { 
                
                Vector3 bloodPosit = Vector3.Lerp(transform.position, other.transform.position, 0.5f);
                if (other.CompareTag("bot"))
                {
                    if (Damage > 0)
                    {
                        GameController.instance.EarnScoreForKill(GameController.KillType.melee);
                        other.GetComponent<BotController>().Death()
                            ;
                    }
                    else
                    {
                        other.GetComponent<BotController>().Stun(1.5f)
                            ;
                    }
                    GameController.instance.SpawnBlood(bloodPosit);
                    
                }
                else if(other.CompareTag("Player"))
                {
                    FirstPersonController fpc = other.GetComponent<FirstPersonController>()
                        ;
                    if (fpc != null)
                    {
                        // && binds before ||, so a player dies if Damage > 0, or if already
                        // stunned with more than a second of stun left and nothing hit yet this
                        // swing.
                        if (fpc.isStunned && !HitAnything && fpc.StunTimer > Time.time + 1 || Damage > 0)
                        {
                            other.GetComponent<Player>().Kill()
                                ;
                        }
                        
                        // Stun and disarm apply on every player hit, even a killing one; the
                        // dropped weapon lands 3 units in front of the player with its current
                        // magazine.
                        fpc.Stun(1.5f)
                            ;
                        WeaponController wc = other.GetComponent<WeaponController>()
                            ;
                        if (!wc.isUnarmed)
                        {
                            LevelController.instance.SpawnNewWeapon(wc.currentWeaponId, wc.weapons[wc.currentWeaponId].bulletsInMag, other.transform.position + other.transform.forward * 3)
                                ;
                        }
                        wc.ChangeWeaponToZERO()
                            ;
                        GameController.instance.SpawnBlood(bloodPosit);
                    }
                    


                }
                // Any contact outside the wielder counts here, not only bots or players, but only
                // once per window.
                if (!HitAnything)
                {
                    weapon.bulletsInMag--;
                    HitAnything = true;
                    if (weapon.bulletsInMag <= 0)
                    {
                        Instantiate(weapon.SameButThrowable.bulletPrefab, this.transform.position, this.transform.rotation);
                        weapon.wp.ChangeWeaponToZERO();
                    }
                }
            }
        }
    }

    void ActivateColl (bool act)
    {
        for (int i = 0; i < coll.Length; i++)
        {
            coll[i].enabled = act
                ;
        }
    }

    //Called by Animation event
    public void ActivateTrigger ()
    {
        // Clearing the list first lets the same targets be hit again on the new swing.
        whatIhit.Clear()
            ;
        ActivateColl(true);
        HitAnything = false;

        if (BotsMainMWT == true)
        {
            //foreach child mwt
            for(int i = 0; i < MWT.Length; i++)
            {
                MWT[i].ActivateTrigger()
                    ;
            }
        }
    }

    //Called by Animation event
    public void DeactivateTrigger ()
    {

        whatIhit.Clear()
            ;
        ActivateColl(false);

        if (animator != null)
        {
            // Resets the Attack flag when the window closes, if this object has an Animator.
            animator.SetBool("Attack", false);
        }

        if (BotsMainMWT == true)
        {
            //foreach child mwt
            for (int i = 0; i < MWT.Length; i++)
            {
                MWT[i].DeactivateTrigger()
                    ;
            }
        }
        HitAnything = false;
    }
}
