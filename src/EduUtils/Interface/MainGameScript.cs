using UnityEngine;

namespace EduUtils.Interface
{
    /// <summary>
    /// Base of every minigame's start script. die ends the game once; later calls are ignored.
    /// </summary>
    public class MainGameScript : MonoBehaviour
    {
        protected bool gameIsDead;

        /// <summary>
        /// The result of the first die call (0 lost, 1 won), null while the game runs.
        /// </summary>
        public int? dieResult { get; private set; }

        public void die(int result)
        {
            if (gameIsDead)
            {
                return;
            }
            gameIsDead = true;
            dieResult = result;
            Debug.Log("die(" + result + ")");
        }
    }
}
