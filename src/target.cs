using UnityEngine;

public class Target : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		int temp = (int)GalaxyDefenseII.StaticVariables.Instance.PassedMission;
		// Only below 21 passed missions is the marker placed, 0.2 above the next mission object,
		// named by one-based index.
		if(temp < 21)
		{
			string name = "mission" + (temp+1).ToString();
			GameObject curMission = GameObject.Find(name);
			this.transform.position = GameObject.Find(name).transform.position + new Vector3(0,0.2f,0);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
