using EduUtils.Events;
using UnityEngine;

namespace EduUtils.Interface
{
    /// <summary>
    /// The menu. ownsGame is the purchase check; nothing in the game sets it.
    /// </summary>
    public class MainInterface : MonoBehaviour
    {
        public static bool ownsGame;

        public GameObject buyBox;

        public void showBuyBox(GameObject target, MouseEventType type)
        {
            if (buyBox != null)
            {
                buyBox.SetActive(true);
            }
            Debug.Log("buy box shown");
        }
    }
}
