/*
 * Destroys its own game object once 0.8 seconds of frame time have added up.
 */
using UnityEngine;

public class AnimationUpgrade : MonoBehaviour {
	float m_fTotalTime = 0f;

	void Update() {
		m_fTotalTime += Time.deltaTime;
		
		if (m_fTotalTime >= 0.8f)
		{
			Destroy(this.gameObject);
		}
	}
}
