/*
 * Lets a single Android touch drag the main camera, then clamps it to bounds that widen as the
 * orthographic size drops below 5.12. While a shake runs, Update only jitters this object around
 * the position saved when the shake started, and skips dragging and clamping. Update also skips
 * them while StaticVariables reports buying, bomb buying or pause. A shake ends when Invoke calls
 * EndShake after a delay, which puts the saved position back.
 */
using UnityEngine;

namespace GalaxyDefenseII
{
	public class CameraController : MonoBehaviour {
		private Vector3 m_MouseOffset;
		private float limitWidth;
		bool isShake = false;
		Vector3 currentPosition;
		float currentX = 0;
		float currentY = 0;

		// Use this for initialization
		void  Start() {
			currentY = 0;
			limitWidth = 5.12f - 2.88f * StaticVariables.Instance.RatioWidth ;
			Vector3 cameraPos = Camera.main.transform.position;
			// The camera starts at the left limit, which is the mirror of limitWidth.
			cameraPos.x = - limitWidth;
			Camera.main.transform.position = cameraPos;
		}
		
		// Update is called once per frame
		void  Update() {
			if (isShake) {
				float x = Random.Range(-0.05f, 0.05f);
				float y = Random.Range(-0.05f, 0.05f);
				Vector3 random = new Vector3(x, y, 0);
				transform.position = currentPosition + random;
				
				return;
			}

			if (StaticVariables.Instance.IsBuying || StaticVariables.Instance.IsBuyingBom || StaticVariables.Instance.GamePause)
				return;

			// The horizontal margin grows by the size shortfall divided by 1.59; for example, size
			// 4.0 adds (5.12 - 4.0) / 1.59 ≈ 0.70 beyond ±limitWidth.
			float limitLeft = - limitWidth - (5.12f - Camera.main.orthographicSize)  / 1.59f;
			float limitRight = limitWidth + (5.12f - Camera.main.orthographicSize) / 1.59f;
			// The vertical range is centred on currentY, which is 0, and has the full size
			// shortfall on each side.
			float limitTop = currentY + (5.12f - Camera.main.orthographicSize);
			float limitBottom = currentY - (5.12f - Camera.main.orthographicSize);
			
			if (Application.platform == RuntimePlatform.Android && Input.touches.Length > 0) {
				if (Input.GetTouch(0).phase == TouchPhase.Began){
					m_MouseOffset = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				}
				
				Vector3 m_MouseDrap = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position) - m_MouseOffset;
				if (Input.GetTouch(0).phase == TouchPhase.Moved){
					m_MouseDrap.z = 0;
					Camera.main.transform.position -= m_MouseDrap;
					
					// The anchor is sampled again after moving so that the next frame's delta is
					// measured from the camera's new position.
					m_MouseOffset = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				}
			}
			
			
			Vector3 pos = Camera.main.transform.position;
			if (pos.x < limitLeft)
				pos.x = limitLeft;
			else if (pos.x > limitRight)
				pos.x = limitRight;
			if (pos.y < limitBottom)
				pos.y = limitBottom;
			else if (pos.y > limitTop)
				pos.y = limitTop;
			
			Camera.main.transform.position = pos;
		}
		
		public void StartShake() {
			// A call during a running shake is ignored, so the saved position is never replaced by
			// a jittered one.
			if (isShake) return;
			currentPosition = transform.position;
			isShake = true;
			Invoke("EndShake", 0.5f);
		}
		
		public void StartShakeEx() {
			if (isShake) return;
			currentPosition = transform.position;
			isShake = true;
			Invoke("EndShake", 1.2f);
		}
		
		void EndShake() {
			isShake = false;
			transform.position = currentPosition;
		}
	}
}
