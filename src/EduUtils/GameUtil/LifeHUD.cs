using UnityEngine;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// Shows one heart per life; a lost life hides the last visible heart.
    /// </summary>
    public class LifeHUD : MonoBehaviour
    {
        public SpriteRenderer[] hearts;
        public int _currentLifes;

        void Awake()
        {
            _currentLifes = hearts.Length;
        }

        /// <summary>
        /// One life less (never below 0); returns the lives left.
        /// </summary>
        public int decreaseLifes()
        {
            if (_currentLifes <= 0)
            {
                return 0;
            }
            _currentLifes--;
            hearts[_currentLifes].enabled = false;
            return _currentLifes;
        }
    }
}
