using System;
using UnityEngine;
using EduUtils.Events;
using EduUtils.Visual;

namespace UnityStandardAssets._2D
{
    /// <summary>
    /// Hedgehog movement. m_Grounded is cleared by a jump or on leaving a collider tagged "ground"
    /// and is set again only when such a collider is entered.
    /// </summary>
    public class PlatformerCharacter2D : MonoBehaviour
    {
        public ParticleSystemCleaner goodEffectPrefab;
        public HedgehogPlatformer mainScript;

        private Transform thisTransform;


        [SerializeField] private float m_MaxSpeed = 10f; // The fastest the player can travel in the x axis.
        [SerializeField] private float m_JumpForce = 400f; // Amount of force added when the player jumps.
        [Range(0, 1)] [SerializeField] private float m_CrouchSpeed = .36f; // Amount of maxSpeed applied to crouching movement. 1 = 100%
        [SerializeField] private bool m_AirControl = false; // Whether or not a player can steer while jumping;
        [SerializeField] private LayerMask m_WhatIsGround; // A mask determining what is ground to the character

        private bool m_Grounded = true;            // Whether or not the player is grounded.
        private bool m_FacingRight = true; 

        private const float k_GroundedRadius = .4f; // Radius of the overlap circle to determine if grounded
        private const float k_CeilingRadius = .01f; // Radius of the overlap circle to determine if the player can stand up

        private Rigidbody2D m_Rigidbody2D;

        private void Awake()
        {
            thisTransform = transform;
            m_Rigidbody2D = GetComponent<Rigidbody2D>();
            // Ground, checkpoints and spikes are all detected through this one collider event, by
            // tag.
            gameObject.GetOrAddComponent<ColliderEventSystem>().ColliderEntered += OtherColliderEntered;
        }

        private void OtherColliderEntered(ColliderEventSystem eventTarget, Collider2D other)
        {
            if(other.tag == "checkpoint")
            {
                Instantiate<ParticleSystemCleaner>(goodEffectPrefab, other.transform.position, Quaternion.identity);
                // Disabling the collider makes a checkpoint trigger only once, and half alpha
                // shows it as taken. The checkpoint object needs a SpriteRenderer.
                other.enabled = false;

                var checkpointRenderer = other.gameObject.GetComponent<SpriteRenderer>();
                checkpointRenderer.color = new Color(checkpointRenderer.color.r, checkpointRenderer.color.g, checkpointRenderer.color.b, 0.5f);
                mainScript.ActivateNewCheckpoint();
            }
            else
            {
                if(other.tag == "ground")
                {
                    if (!m_Grounded)
                    {
                        m_Grounded = true;
                    }
                }
                else
                {
                    if(other.tag == "spini")
                    {
                        mainScript.PlayerDie();
                    }                   
                }
            }
        }

        // Walking off a ledge leaves the ground too, so no jump starts in mid-air.
        private void OnCollisionExit2D(Collision2D other)
        {
            if (other.collider.tag == "ground")
                m_Grounded = false;
        }


        /// <summary>
        /// Horizontal input sets velocity only when it is non-zero, so with no input the current
        /// speed is kept for physics to slow. Crouching scales the input: full input gives 0.36 *
        /// 10 = 3.6 units per second.
        /// </summary>
        public void Move(float move, bool crouch, bool jump)
        {
            if (!mainScript.canClick) //daca e blocat jocul (ex: ecranul de tutorial)
                return;

            //only control the player if grounded or airControl is turned on
            if (m_Grounded || m_AirControl)
            {
                // Reduce the speed if crouching by the crouchSpeed multiplier
                move = (crouch ? move*m_CrouchSpeed : move);

                // Move the character
                if(move != 0)
                    m_Rigidbody2D.velocity = new Vector2(move*m_MaxSpeed, m_Rigidbody2D.velocity.y);
            
                // If the input is moving the player right and the player is facing left...
                if (move > 0 && !m_FacingRight)
                {
                    // ... flip the player.
                    Flip();
                }
                    // Otherwise if the input is moving the player left and the player is facing right...
                else if (move < 0 && m_FacingRight)
                {
                    // ... flip the player.
                    Flip();
                }
            }


            // If the player should jump...
            if (m_Grounded && jump )
            {
                // Add a vertical force to the player.
                m_Grounded = false;
                // Grounded is cleared along with the jump, so no second jump is possible until
                // ground is touched again.
                m_Rigidbody2D.AddForce(new Vector2(0f, m_JumpForce));
            }
        }


        /// <summary>
        /// Only the facing flag changes; the sprite is not mirrored here.
        /// </summary>
        private void Flip()
        {
            // Switch the way the player is labelled as facing.
            m_FacingRight = !m_FacingRight;
        }

        private void Update()
        {
            if (!mainScript.canClick)
                return;

            // Stops the fall check once no lives are left, so PlayerDie is not called again.
            if(mainScript.lifeHUD._currentLifes <= 0) //if dead, do not proceed
            {
                return;
            }

            // Falling below y = -7 counts as falling off the level.
            if(thisTransform.position.y < -7f)
            {
                mainScript.PlayerDie();
            }
        }
    }
}
