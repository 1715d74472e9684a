/*
 * Lets the player drag the main camera over the mission map within bounds. Start clears the pause
 * and game-over flags, sets horizontal bounds from RatioWidth and puts the camera at the left
 * bound; Update pans while the left button is held, then clamps.
 */
using UnityEngine;

namespace GalaxyDefenseII
{
	public class CameraMission : MonoBehaviour {
		
		// Use this for initialization
		private Vector3 m_MouseOffset; 
		
		private float minWidth = 0;
		private float maxWidth =0;
		private Vector3 screenPosMin;
		private Vector3 screenPosMax ;
		
		private float minX ;
		private float maxX ;
		private float minY;
		private float maxY ;
		
		void Start () 
		{
			StaticVariables.Instance.GameOver = false;
			StaticVariables.Instance.GamePause = false;
			minWidth = (2.88f*StaticVariables.Instance.RatioWidth - 3.8f);
			maxWidth = 30.16f - 2.88f*StaticVariables.Instance.RatioWidth;
			
			Vector3 _camera = Camera.main.transform.position;
			_camera.x = minWidth;
			Camera.main.transform.position = _camera;
		}
		
		void Update () 
		{
			// A smaller orthographicSize widens the range: size 4.12 adds 1/1.61 ≈ 0.62 on each
			// side in x and 1 in y, while size 5.12 keeps the Start bounds.
			minX = minWidth - (5.12f - Camera.main.orthographicSize)/1.61f;
			maxX = maxWidth + (5.12f - Camera.main.orthographicSize)/1.61f;
			
			maxY = 0 + (5.12f - Camera.main.orthographicSize);
			minY = 0 - (5.12f - Camera.main.orthographicSize);
			
			// The bounds are still recomputed while paused; only dragging and clamping stop.
			if(StaticVariables.Instance.GamePause)
				return;
			
			if(Input.GetMouseButtonDown(0))
			{
				m_MouseOffset = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			}
			Vector3 target = Camera.main.ScreenToWorldPoint(Input.mousePosition) - m_MouseOffset;
			
			// using http://answers.unity3d.com/questions/694937/code-for-sliding-camera-only-horizontally-left-and.html as guide
			if (Input.GetMouseButton(0))
			{
				target.z = 0f;
				Camera.main.transform.position -= target;
				// The camera moved, so the world point under the pointer changed; resampling stops
				// the next frame from applying the same shift again.
				m_MouseOffset = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			}		
			Vector3 topLevel = Camera.main.transform.position;
			
			if(topLevel.x < minX)
				topLevel.x = minX;
			else if(topLevel.x > maxX)
				topLevel.x = maxX;
			
			if(topLevel.y < minY)
				topLevel.y = minY;
			else if(topLevel.y > maxY)
				topLevel.y = maxY;
			
			Camera.main.transform.position = topLevel;
		}
	}
}
