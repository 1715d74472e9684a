using UnityEngine;

public class LoadExtendFile : MonoBehaviour {	
	void Awake () 
	{
		// The scene named menu must be listed in Build Settings.
		Application.LoadLevel("menu");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
