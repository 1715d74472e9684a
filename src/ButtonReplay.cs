/*
 * On click plays the sound if enabled, resets the time scale to 1 and closes the door toward the
 * gamePlay scene.
 */
using UnityEngine;
using GalaxyDefenseII;

public class ButtonReplay : MonoBehaviour
{
    private void OnClick()
    {
        if (StaticVariables.Instance.GameSound)
        {
            audio.Play();
        }
        Time.timeScale = 1;
        GameObject.Find("door").GetComponent<DoorControl>().CloseTheDoor("gamePlay");
    }
}
