using UnityEngine;

public class MenuBackground : MonoBehaviour {
    float speed = 0.3f;
    // Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // Drifts left at 0.3 units per second and stops once x is at or below -6.4, after possibly
        // one frame's overshoot.
        if (transform.position.x > -6.4f)
        {
            transform.Translate(Vector3.left * Time.deltaTime * speed);
        }
	}
}
