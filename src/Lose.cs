using UnityEngine;
using GalaxyDefenseII;

public class Lose : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (!StaticVariables.Instance.GameMusic)
        {
            audio.volume = 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
