using UnityEngine;

namespace GalaxyDefenseII
{
public class ControlBang : MonoBehaviour
{
	public bool isSmoke = false;
	private float m_fTotalTime;

	// Use this for initialization
	void Start () 
	{
		// Sound effects are muted by disabling the audio component.
		if(!StaticVariables.Instance.GameSound && audio != null)
			transform.audio.enabled = false;
		if(isSmoke)
		{
			Instantiate(Resources.Load("bangs/big_smoke"),transform.position, transform.rotation);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Public so it can be called externally to remove the effect.
	/// </summary>
	public void DestroyEx()
	{
		Destroy(gameObject);
	}
}
}
