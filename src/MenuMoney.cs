using UnityEngine;

public class MenuMoney : MonoBehaviour {
	// Use this for initialization
	void Start () {
        // Aligned to the left edge scaled by width. RatioWidth 1 gives x = -2.88 + 1 = -1.88.
        float x = -2.88f * GalaxyDefenseII.StaticVariables.Instance.RatioWidth;
        Vector3 p = transform.position;
        p.x = x + 1.0f;
        transform.position = p;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
