/*
 * Slides the attached object between a lower shown position and a higher hidden one. Each time
 * open or close flips the state, it animates over 0.3 seconds scaled by the time scale.
 */
using UnityEngine;

namespace GalaxyDefenseII {
	public class ControlPanel : MonoBehaviour {
		private Vector3 startPoint = new Vector3 (0, 4.8f, 0);
		private Vector3 endPoint = new Vector3 (0, 6.5f, 0);
		private float startTime;
		private float duration = 0.3f;
		private bool isShow;
		
		// Use this for initialization
		void Start () {
			isShow = true;
		}
		
		// Update is called once per frame
		void Update () {
			if (!isShow) {
				// Lerp clamps its fraction at 1, so once the duration passes, the panel stays at
				// the target every frame.
				transform.position = Vector3.Lerp (startPoint, endPoint, (Time.time - startTime) / (duration * Time.timeScale));
			} else {
				transform.position = Vector3.Lerp (endPoint, startPoint, (Time.time - startTime) / (duration * Time.timeScale));
			}
		}
		
		public void OpenControlPanel () {
			// The timer resets only when the state actually changes, so repeated calls do not
			// restart the slide.
			if (!isShow) {
				isShow = true;
				startTime = Time.time;
			}
		}

		public void CloseControlPanel () {
			if (isShow) {
				isShow = false;
				startTime = Time.time;
			}
		}
	}
}
