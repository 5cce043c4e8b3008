using UnityEngine;

namespace EduUtils.Common
{
    /// <summary>
    /// The game camera and the pointer's screen position. Instance is found or added to the main
    /// camera on first use.
    /// </summary>
    public class EDUCam : MonoBehaviour
    {
        static EDUCam instance;

        public static EDUCam Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<EDUCam>();
                }
                if (instance == null)
                {
                    instance = Camera.main.gameObject.AddComponent<EDUCam>();
                }
                return instance;
            }
        }

        public Camera attachedCamera
        {
            get { return GetComponent<Camera>(); }
        }

        public Vector3 mousePosition
        {
            get { return Input.mousePosition; }
        }
    }
}
