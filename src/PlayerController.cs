/*
 * Takes a life from GameController on each death, ignoring further calls for 0.3 seconds after a
 * hit; the last life ends the round through LevelController.Lose.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

    public bool isActive
        ;
    WeaponController wc
        ;

	public GameController gameController
		;
	public Player player
		;
	private float invulnerabilityTimer 
		;

	float invulnerabilityDuration = 0.3f
		;

    // Use this for initialization
    void Awake () {
        isActive = true;
        wc = GetComponent<WeaponController>();
    }

    public void Death()
    {
		if (invulnerabilityTimer < Time.time)
        {
            GameController.instance.Lives--;
            GameController.instance.UpdateKillsAndScoreTexts();

            if (GameController.instance.Lives <= 0)
            {
                isActive = false;
                Debug.LogWarning("YOU DIE!")
                    ;
                GameObject.Find("sndDie").GetComponent<AudioSource>().Play()
                    ;
                LevelController.instance.Lose();

            }

			// Set even on the fatal hit: a death at Time.time 5.0 ignores calls until Time.time
			// passes 5.3.
			invulnerabilityTimer = Time.time + invulnerabilityDuration
				;
        }
    }
}
