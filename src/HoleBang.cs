/*
 * Keeps the object visible for 4 seconds, then fades its material alpha from 1 to 0 over 2 seconds
 * and destroys it.
 */
using UnityEngine;

public class HoleBang : MonoBehaviour 
{
	private float m_fTotalTime;
	private float m_fTimeLive = 4f;
	private float m_fTimeRemove = 2f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		m_fTotalTime += Time.deltaTime;
		if(m_fTotalTime >= m_fTimeLive)
		{
			m_fTimeRemove -= Time.deltaTime;
			Color temp = transform.renderer.material.color;
			// One second into the fade m_fTimeRemove is 1, so alpha is 0.5.
			temp.a = m_fTimeRemove/2f;
			transform.renderer.material.color = temp;
		}
		if(m_fTimeRemove <= 0)
		{
			Destroy(this.gameObject);
		}
	}
}
