/*
 * Reads jump and horizontal input and passes it to the attached PlatformerCharacter2D each physics
 * step while the game allows input.
 */
using UnityEngine;

namespace UnityStandardAssets._2D
{
    [RequireComponent(typeof(PlatformerCharacter2D))]
    public class Platformer2DUserControl : MonoBehaviour
    {
        public HedgehogPlatformer mainScript;

        private PlatformerCharacter2D m_Character;
        /// <summary>
        /// Latched in Update and consumed in FixedUpdate, because a key-down frame can fall between
        /// physics steps.
        /// </summary>
        private bool m_Jump;

        private void Awake()
        {
            m_Character = GetComponent<PlatformerCharacter2D>();
        }
        private void Update()
        {
            if (!m_Jump)
            {
                // Read the jump input in Update so button presses aren't missed.
                m_Jump = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown("Jump");

                if (!m_Jump)
                {
                    m_Jump = Input.GetKeyDown(KeyCode.UpArrow);
                }
            }
        }


        private void FixedUpdate()
        {
            // Returning here skips the reset below, so a jump pressed while input is blocked stays
            // latched and fires once canClick is true.
            if (!mainScript.canClick)
                return;

            // Read the inputs.
            bool crouch = Input.GetKey(KeyCode.LeftControl);
            float h = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal");
            // Pass all parameters to the character control script.
            m_Character.Move(h, crouch, m_Jump);
            m_Jump = false;
        }
    }
}
