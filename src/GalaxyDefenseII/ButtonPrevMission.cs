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
		// Each click shifts the list 5 left and advances the mission index, stopping once x
		// reaches -100.
		if(mission.transform.position.x > -100f)
		{
			mission.transform.position -= new Vector3(5f,0,0);
			StaticVariables.Instance.CurrentMission++;
		}
	}
}
}
