using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>
/// The player's body: its control and its lives. health drops to 0 once the last life is gone.
/// </summary>
public class Player : MonoBehaviour {
    public int health = 100;

    public void SetActive(bool on)
    {
        GetComponent<PlayerController>().isActive = on;
        GetComponent<FirstPersonController>().enabled = on;
    }

    public void Kill()
    {
        GetComponent<PlayerController>().Death();
        if (GameController.instance.Lives <= 0)
        {
            health = 0;
        }
    }
}
