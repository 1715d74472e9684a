/*
 * Each frame, mutes this object's audio while sound is off or the game is paused, and sets it to
 * half volume otherwise.
 */
using UnityEngine;
using GalaxyDefenseII;

public class Fire : MonoBehaviour 
{
    void Update()
    {
        if (!StaticVariables.Instance.GameSound || StaticVariables.Instance.GamePause)
        {
            audio.volume = 0;
        }
        else
        {
            audio.volume = 0.5f;
        }
    }
}
