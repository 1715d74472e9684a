using UnityEngine;

public class IconGame1 : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick()
	{
		// Opens the Android store page for another game.
		Application.OpenURL("market://details?id=com.Pelvetro.TowerDefense");
	}
}
