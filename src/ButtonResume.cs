/*
 * Resumes play from the pause panel: a click stores the sound and music settings in PlayerPrefs as
 * 1 or 0, plays the click sound if enabled, then clears GamePause.
 */
using UnityEngine;
using GalaxyDefenseII;

public class ButtonResume : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
        }
    }

    void OnClick()
    {
        PlayerPrefs.SetInt("gameSound", StaticVariables.Instance.GameSound ? 1 : 0);
        PlayerPrefs.SetInt("gameMusic", StaticVariables.Instance.GameMusic ? 1 : 0);
        if (StaticVariables.Instance.GameSound)
        {
            audio.Play();
        }
        RemovePause();
    }

    private void RemovePause()
    {
        // Does nothing when not paused; otherwise clears the flag and moves the object tagged
        // pause to (-10, 0, 0).
        if (StaticVariables.Instance.GamePause)
        {
            StaticVariables.Instance.GamePause = false;
            GameObject.FindGameObjectWithTag("pause").transform.position = new Vector3(-10, 0, 0);
        }
    }
}
