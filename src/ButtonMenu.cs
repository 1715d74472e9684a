/*
 * Returns to the menu scene on click, or on Escape when isOver is set, playing the click sound if
 * enabled and resetting the time scale to 1 first.
 */
using UnityEngine;
using GalaxyDefenseII;

public class ButtonMenu : MonoBehaviour
{
    public bool isOver;

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape) && isOver)
        {
            CallMenu();
        }
    }
    private void OnClick()
    {
        CallMenu();
    }
    private void CallMenu()
    {
        if (StaticVariables.Instance.GameSound)
        {
            audio.Play();
        }
        Time.timeScale = 1;
        GameObject.Find("door").GetComponent<DoorControl>().CloseTheDoor("menu");
    }
}
