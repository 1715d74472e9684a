/*
 * Loads the "menu" scene as soon as this object wakes.
 */
using UnityEngine;

namespace GalaxyDefenseII
{
    public class LoadExtendFile : MonoBehaviour
    {
        void Awake()
        {
            Application.LoadLevel("menu");
        }

        void Update()
        {
        }
    }
}
