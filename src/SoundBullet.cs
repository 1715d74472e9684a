/*
 * One-shot sound object: it plays its clip when sound is on and destroys itself after the clip's
 * length either way.
 */
using UnityEngine;
using GalaxyDefenseII;

public class SoundBullet : MonoBehaviour
{
    private float timeLive = 3.0f;

    void Start()
    {
        timeLive = this.audio.clip.length;

        if (StaticVariables.Instance.GameSound)
        {
            audio.Play();
        }


        Destroy(this.gameObject, timeLive);
    }
}
