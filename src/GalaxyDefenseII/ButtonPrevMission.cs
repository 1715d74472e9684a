using UnityEngine;

namespace GalaxyDefenseII
{
public class ButtonPrevMission : MonoBehaviour
{
	private GameObject mission;
	// Use this for initialization
	void Start () 
	{
		mission = GameObject.Find("mission");
		StaticVariables.Instance.CurrentMission = 1;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick()
	{
		// Each click shifts the list 5 right and steps back one mission; from mission 1 at x 0 the
		// list wraps to the last mission at x -100.
		if(mission.transform.position.x < 0f)
		{
			mission.transform.position += new Vector3(5f,0,0);
			StaticVariables.Instance.CurrentMission--;
		}
		else
		{
			mission.transform.position -= new Vector3(100f,0,0);
			StaticVariables.Instance.CurrentMission = StaticVariables.Instance.NumberOfMission;
		}
	}
}
}
