/*
 * Drags a spinning bomb under the held pointer, then passes its drop point to the aircraft. After
 * Attack, each held frame places it at the pointer's world position raised by deltaY pixels, which
 * is computed for the next frame. Release calls AttackWithPosition and reopens the control panel.
 * HideCycle enables the collider for 0.03 s, then moves the bomb to x = -10 after 1.2 s.
 */
using UnityEngine;

namespace GalaxyDefenseII {
	public class CycleBom : MonoBehaviour {

		bool isAttacking;
		float deltaY;

		Transform cycle1, cycle2, cycle3;

		void Start () {
			cycle1 = transform.FindChild("cycle_1");
			cycle2 = transform.FindChild("cycle_2");
			cycle3 = transform.FindChild("cycle_3");
		}

		public void Attack() {
			isAttacking = true;
		}

		public void HideCycle() {
			BomExplosion();
			Invoke("Hide", 1.2f);
		}

		void Hide() {
			transform.position = new Vector3(-10, 0, 0);
			isAttacking = false;
		}
		
		void Update () {
			if(StaticVariables.Instance.GamePause)
				return;

			cycle1.RotateAround(transform.position, Vector3.forward, -60 * Time.deltaTime);
			cycle2.RotateAround(transform.position, Vector3.forward, 60 * Time.deltaTime);
			cycle3.RotateAround(transform.position, Vector3.forward, -90 * Time.deltaTime);

			if(!isAttacking)
				return;
			
			if(Input.GetMouseButton(0)) {
				Vector3 pos = new Vector3(Input.mousePosition.x, Input.mousePosition.y + deltaY, 10);
				Vector3 mousePos = Camera.main.ScreenToWorldPoint(pos);
				transform.position = mousePos;

				Vector3 convertPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10);
				Vector3 convert = Camera.main.ScreenToWorldPoint(convertPos);

				// At a world y of -3.12 both branches give 1.5 * Screen.height / 10.24, and at
				// -5.12 this branch gives zero, so the lift shrinks toward the bottom.
				if(convert.y <= -3.12f)
					deltaY = 1.5f * (5.12f + convert.y) / 2.0f * Screen.height / 10.24f;
				else
					deltaY = 1.5f * Screen.height / 10.24f;
			}
			else if(Input.GetMouseButtonUp(0)) {
				isAttacking = false;
				StaticVariables.Instance.IsBuyingBom = false;
				GameObject.FindGameObjectWithTag("aircraft").GetComponent<AirCraftController>().
					AttackWithPosition(transform.position);
				GameObject.FindGameObjectWithTag("control").GetComponent<ControlPanel>().OpenControlPanel();
			}
		}

		void BomExplosion() {
			collider2D.enabled = true;
			Invoke("HideCollider", 0.03f);
		}

		void HideCollider() {
			collider2D.enabled = false;
		}
	}
}
