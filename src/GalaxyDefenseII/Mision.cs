using UnityEngine;

namespace GalaxyDefenseII
{
public class Mision : MonoBehaviour {

	// Use this for initialization
	private Vector3 m_MouseOffset; 
	private float limit = 0;
	void Start () 
	{
		if(!StaticVariables.Instance.GameMusic)
			audio.volume = 0;
		// Music starts one second after load, muted if music is off.
		Invoke("PlayAudio",1f);
	}
	void PlayAudio()
	{
		audio.Play();
	}
	// Update is called once per frame
	void Update () {
		
	}
}
}
