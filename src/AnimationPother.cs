/*
 * Destroys its own game object once 0.55 seconds of frame time have added up.
 */
using UnityEngine;

public class AnimationPother : MonoBehaviour {
	float m_fTotalTime = 0f;

	void Update() {
		m_fTotalTime += Time.deltaTime;
		
		if (m_fTotalTime >= 0.55f)
		{
			Destroy(this.gameObject);
		}
	}
}
