// Stand-in for the two Unity Standard Assets classes the game uses. Movement and input are not
// rebuilt: the joystick only logs, the controller only keeps its stun.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public class Joystick : MonoBehaviour
    {
        public void RemoveAxis() { Debug.Log("Joystick: axis removed"); }
    }
}

namespace UnityStandardAssets.Characters.FirstPerson
{
    public class FirstPersonController : MonoBehaviour
    {
        public bool isStunned;
        public float StunTimer;

        public void Stun(float seconds)
        {
            isStunned = true;
            StunTimer = Time.time + seconds;
        }

        void Update()
        {
            if (isStunned && Time.time > StunTimer) isStunned = false;
        }
    }
}
