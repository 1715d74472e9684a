using UnityEngine;

namespace GalaxyDefenseII
{
    /// <summary>
    /// The door of each level: it closes, then the next level is loaded half a second later.
    /// </summary>
    public class DoorControl : MonoBehaviour
    {
        private string levelName;
        private bool isClosing;

        public void CloseTheDoor(string level)
        {
            // A second call while closing is ignored.
            if (isClosing)
            {
                return;
            }
            isClosing = true;
            levelName = level;
            GetComponent<Animator>().SetTrigger("close");
            // Scaled time, which is why the callers set timeScale back to 1 first.
            Invoke("LoadLevel", 0.5f);
        }

        void LoadLevel()
        {
            Application.LoadLevel(levelName);
        }
    }
}
