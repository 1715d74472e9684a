/*
 * Reveals the mission's star rating one sprite at a time: the first after one second, then each of
 * the others half a second apart.
 */
using UnityEngine;
using System.Collections;
using GalaxyDefenseII;

public class ShowStar : MonoBehaviour
{
    public Transform[] stars;

    // Use this for initialization
    void Start()
    {
        int star = (int) StaticVariables.Instance.Star;
        StartCoroutine(SetStar(star));
    }

    IEnumerator SetStar(int star)
    {
        yield return new WaitForSeconds(1);
        // A sprite is shown only if the rating exceeds its index, so two stars show the first two
        // and hide the third; stars needs at least three entries.
        stars[0].GetComponent<UISprite>().enabled = star > 0 ? true : false;

        yield return new WaitForSeconds(0.5f);
        stars[1].GetComponent<UISprite>().enabled = star > 1 ? true : false;

        yield return new WaitForSeconds(0.5f);
        stars[2].GetComponent<UISprite>().enabled = star > 2 ? true : false;
    }
}
