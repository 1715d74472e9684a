// Stand-in for the NGUI widgets the game uses (UISprite, UILabel, UISlider) and for UICamera's
// event system: the host presses and clicks an object, as a touch on its collider would.
using UnityEngine;

public class UISprite : MonoBehaviour
{
    public float alpha = 1f;
}

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISlider : MonoBehaviour
{
    public float value;
}

public class UICamera : MonoBehaviour
{
    /// <summary>Host side: sends OnPress to the object, while its collider takes touches.</summary>
    public static void Press(GameObject target, bool pressed)
    {
        Collider collider = target.GetComponent<Collider>();
        if (collider != null && collider.enabled)
        {
            target.SendMessage("OnPress", pressed);
        }
    }

    /// <summary>Host side: a tap, OnPress(true), OnPress(false) and OnClick.</summary>
    public static void Click(GameObject target)
    {
        Collider collider = target.GetComponent<Collider>();
        if (collider != null && collider.enabled)
        {
            target.SendMessage("OnPress", true);
            target.SendMessage("OnPress", false);
            target.SendMessage("OnClick");
        }
    }
}
