using UnityEngine.SceneManagement;

namespace EduUtils.Interface.Navigation
{
    /// <summary>
    /// Loads scenes by name. One instance for the whole run; sceneToLoad is "" when idle.
    /// </summary>
    public class Navigator
    {
        static Navigator instance;

        public bool isLoading;
        public string sceneToLoad = "";

        public static Navigator getInstance()
        {
            if (instance == null)
            {
                instance = new Navigator();
            }
            return instance;
        }

        public void LoadLevel(string sceneName)
        {
            sceneToLoad = sceneName;
            isLoading = true;
            SceneManager.LoadScene(sceneName);
            sceneToLoad = "";
            isLoading = false;
        }
    }
}
