/*
 * Mutes this object's audio at start when game music is off.
 */
using UnityEngine;
using GalaxyDefenseII;

public class Win : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (!StaticVariables.Instance.GameMusic)
        {
            audio.volume = 0;
        }
    }
}
