/*
 * Places and scales a range indicator whose child "rada" spins while it is active, and swaps both
 * sprites between accept and reject sets. ShowCycle stores the placement and starts the spin.
 * HideCycle moves it to x 10 at unit scale and stops the spin. Update applies the stored position
 * and scale every frame.
 */
using UnityEngine;

namespace GalaxyDefenseII {
	public class Cycle : MonoBehaviour {
		private Transform rada;
		private bool isActive;
		private Vector3 cyclePosition = new Vector3(10, 0, 0);
		private Vector3 cycleScale = Vector3.one;
		public Sprite cycleAccept;
		public Sprite cycleReject;
		public Sprite radaAccept;
		public Sprite radaReject;
		
		// Use this for initialization
		void Start () {
			// Start must run before ShowCycle, because ShowCycle reads rada's renderer.
			rada = transform.FindChild("rada");
		}
		
		// Update is called once per frame
		void Update () {
			if (isActive) {
				rada.RotateAround (transform.position, Vector3.forward, -180 * Time.deltaTime);
			}
			transform.position = cyclePosition;
			transform.localScale = cycleScale;
		}
		
		public void ShowCycle (Vector3 position, float range, bool accept) {
			cyclePosition = position;
			// Each axis gets half the range, so a range of 4 gives a scale of 2 by 2.
			cycleScale = new Vector3 (range / 2, range / 2, 1);
			if (accept) {
				GetComponent<SpriteRenderer> ().sprite = cycleAccept;
				rada.GetComponent<SpriteRenderer> ().sprite = radaAccept;
			} else {
				GetComponent<SpriteRenderer> ().sprite = cycleReject;
				rada.GetComponent<SpriteRenderer> ().sprite = radaReject;
			}
			isActive = true;
		}

		public void HideCycle () {
			cyclePosition = new Vector3 (10, 0, 0);
			cycleScale = Vector3.one;
			isActive = false;
		}
	}
}
