using UnityEngine;

public class MenuPlane : MonoBehaviour {

	private Vector3 startPosition;
	private Vector3 vector = new Vector3(-1f,-0.23f);
	private float speed = 1.5f;

	// Use this for initialization
	void Start () {
		startPosition = this.transform.position;
	
	}
	
	// Update is called once per frame
	void Update () {
		// Moves while local x is above -11; once past it, jumps back to the world position
		// captured in Start with a new speed.
		if (this.transform.localPosition.x > -11f)
		{
			this.transform.localPosition += vector* Time.deltaTime*speed;
		}
		else
		{
			this.transform.position = startPosition;
			// Respawn speed is 0.3 to 0.8, slower than the initial 1.5.
			speed = Random.Range(0.3f,0.8f);
		}
	}
}
