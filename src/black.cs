/*
 * Scrolls three objects left at 0.1 units per second forever; one reaching x -12.34 jumps 16.9
 * right of the previous element, and element 0 follows element 2.
 */
using UnityEngine;

public class Black : MonoBehaviour {

	public GameObject[] black = new GameObject[3];
	private float speed = 0.1f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		for(int i = 0; i < 3; i++)
		{
			if(black[i].transform.position.x <= -12.34f)
			{
				int ind = 0;
				if(i == 0)
				{
					ind = 2;
				}
				else
				{
					ind = i -1;
				}
				
				black[i].transform.position = black[ind].transform.position + new Vector3(16.9f,0,0);
			}
			else
			{
				black[i].transform.position -= new Vector3(Time.deltaTime*speed,0,0);
			}
		}
	}
}
