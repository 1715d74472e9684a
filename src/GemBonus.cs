/*
 * Animates the end-of-mission gem reward. The bonus comes from the mission number and star count.
 * After a one-second delay, gems are added to TotalGem one at a time about every 0.08 seconds
 * while the label shows the running count. When the count reaches the bonus the total is saved and
 * buttons tagged buttonwin get their colliders enabled.
 */
using UnityEngine;
using GalaxyDefenseII;

public class GemBonus : MonoBehaviour
{
    private float delayTime = 0.08f;

    private int gemBonus, countGem;
    float countTime;
    private bool isReady;
    private bool isEnableButton;

    // Use this for initialization
    void Start()
    {
        int star = (int) StaticVariables.Instance.Star;

        int mission = (int) StaticVariables.Instance.CurrentMission;
        gemBonus = StarToGem(mission, star);
        Invoke("Ready", 1);
    }

    /// <summary>
    /// Convert star to gem bonus.
    /// </summary>
    /// <param name="mission">Mission.</param>
    /// <param name="star">Star.</param>
    private int StarToGem(int mission, int star)
    {
        // Mission 10 gives maxGem 25: three stars pay 25, two pay (int)17.5 = 17, and any other
        // count pays (int)12.5 = 12.
        int maxGem = 5 + mission*2;
        int gemBonus;
        if (star == 3)
        {
            gemBonus = maxGem;
        }
        else if (star == 2)
        {
            gemBonus = (int) (maxGem*0.7f);
        }
        else
        {
            gemBonus = (int) (maxGem*0.5f);
        }
        return gemBonus;
    }

    /// <summary>
    /// Ready this instance.
    /// </summary>
    void Ready()
    {
        isReady = true;
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {
        // Checked before isReady, so once the count is reached SaveGem runs every frame while the
        // buttons are enabled only once.
        if (countGem >= gemBonus)
        {
            StaticVariables.Instance.SaveGem();
            if (!isEnableButton)
            {
                isEnableButton = true;
                EnableButton();
            }
            return;
        }
        if (!isReady)
        {
            return;
        }
        if (countTime < delayTime)
        {
            countTime += Time.deltaTime;
        }
        else
        {
            countTime = 0;
            countGem++;
            StaticVariables.Instance.TotalGem++;
            GetComponent<UILabel>().text = "+" + countGem;
        }
    }

    /// <summary>
    /// Enables the button.
    /// </summary>
    private void EnableButton()
    {
        var buttons = GameObject.FindGameObjectsWithTag("buttonwin");
        foreach (var button in buttons)
        {
            button.GetComponent<Collider>().enabled = true;
        }
    }
}
