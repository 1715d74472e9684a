// Stand-in for 2D Toolkit's tk2dSprite: it keeps the name of the sprite it shows.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public string spriteName { get; private set; }

    public void SetSprite(string name)
    {
        spriteName = name;
    }
}
