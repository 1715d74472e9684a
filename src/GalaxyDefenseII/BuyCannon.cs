/*
 * Handles buying a cannon by dragging it into place. While the button is held, the object follows
 * the pointer and a range circle is shown. Its border sprite shows whether a circle cast finds
 * another cannon or an unavailable area underneath. On release, the shop, range circle and control
 * panel are restored. The cannon is placed only if the spot is still clear; otherwise the object
 * is destroyed. Placing it switches its layer to cannon, adds CannonControllerExtent, deducts the
 * price once and disables this component.
 */
using System;
using GalaxyDefenseII;
using UnityEngine;

namespace GalaxyDefenseII
{
	public class BuyCannon : MonoBehaviour
	{
		private Transform boder;

		public int typeOfCannon;

		private bool isDone;

		private bool isAvailable;

		private bool isMouseUp;

		private bool isCheckDone;

		private bool isPotherActive;

		private float deltaY;

		private void Start()
		{
			boder = base.transform.FindChild("accept");
		}

		private void Update()
		{
			base.transform.GetComponent<Collider2D>().enabled = true;
			// A hit means the spot is occupied, so isAvailable set to true here marks a blocked
			// position, and the sprites below read it that way.
			RaycastHit2D raycastHit2D = Physics2D.CircleCast(base.transform.position, 0.37f, Vector2.zero, 10f, 1 << LayerMask.NameToLayer("cannon") | 1 << LayerMask.NameToLayer("unavailable"));
			if (raycastHit2D.collider != null)
			{
				isAvailable = true;
			}
			else
			{
				isAvailable = false;
			}
			if (StaticVariables.Instance.GamePause)
			{
				return;
			}
			if (!isAvailable)
			{
				boder.GetComponent<tk2dSprite>().SetSprite("accept");
			}
			else
			{
				boder.GetComponent<tk2dSprite>().SetSprite("reject");
			}
			if (!isDone)
			{
				if (Input.GetMouseButton(0))
				{
					StaticVariables.Instance.IsBuying = true;
					// deltaY comes from the previous frame and lifts the cannon above the pointer
					// by that many screen pixels.
					Vector3 position = new Vector3(Input.mousePosition.x, Input.mousePosition.y + deltaY, 10f);
					Vector3 position2 = Camera.main.ScreenToWorldPoint(position);
					base.transform.position = position2;
					Vector3 position3 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10f);
					Vector3 vector = Camera.main.ScreenToWorldPoint(position3);
					if (vector.y <= -3.12f)
					{
						// Near the bottom the upward offset shrinks linearly. At y = -3.12 it
						// gives 1.5 * Screen.height / 10.24, the same as the else branch, and at y
						// = -5.12 it reaches zero.
						deltaY = 1.5f * (5.12f + vector.y) / 2f * (float)Screen.height / 10.24f;
					}
					else
					{
						deltaY = 1.5f * (float)Screen.height / 10.24f;
					}
				}
				else if (Input.GetMouseButtonUp(0))
				{
					raycastHit2D = Physics2D.CircleCast(base.transform.position, 0.37f, Vector2.zero, 10f, 1 << LayerMask.NameToLayer("cannon") | 1 << LayerMask.NameToLayer("unavailable"));
					if (raycastHit2D.collider != null)
					{
						isAvailable = true;
					}
					isMouseUp = true;
					StaticVariables.Instance.IsBuying = false;
					GameObject.FindGameObjectWithTag("shop").GetComponent<Shop>().MovingShop();
					GameObject.FindGameObjectWithTag("cycle").GetComponent<Cycle>().HideCycle();
					GameObject.FindGameObjectWithTag("control").GetComponent<ControlPanel>().OpenControlPanel();
				}
				float range = Cannon.Instance.GetRange(typeOfCannon - 1);
				GameObject.FindGameObjectWithTag("cycle").GetComponent<Cycle>().ShowCycle(base.transform.position, range, !isAvailable);
			}
			if (!isMouseUp)
			{
				return;
			}
			GameObject.FindGameObjectWithTag("cycle").GetComponent<Cycle>().HideCycle();
			Vector3 position4 = base.transform.position;
			isMouseUp = false;
			RaycastHit2D raycastHit2D2 = Physics2D.CircleCast(position4, 0.37f, Vector2.zero, 10f, 1 << LayerMask.NameToLayer("cannon") | 1 << LayerMask.NameToLayer("unavailable"));
			// Both the fresh cast and the flag from the release frame must show a clear spot
			// before the cannon is placed.
			if (raycastHit2D2.collider == null && !isAvailable && !isDone)
			{
				if (!isPotherActive)
				{
					GameObject original = Resources.Load("cannons/pother") as GameObject;
					// The position is set on the loaded prefab, so the parameterless Instantiate
					// spawns the effect at the cannon.
					original.transform.position = position4;
					UnityEngine.Object.Instantiate(original);
					isPotherActive = true;
					Camera.main.GetComponent<CameraController>().StartShake();
				}
				isDone = true;
				// Moving the object to the cannon layer makes the casts of later drags treat this
				// cannon as blocking.
				base.gameObject.layer = LayerMask.NameToLayer("cannon");
				if (StaticVariables.Instance.GameSound)
				{
					UnityEngine.Object.Instantiate(Resources.Load("sounds/buildCannon"));
				}
				base.gameObject.AddComponent<CannonControllerExtent>();
				boder.GetComponent<tk2dSprite>().SetSprite("accept");
				boder.GetComponent<tk2dSprite>().enabled = false;
				base.gameObject.GetComponent<BuyCannon>().enabled = false;
				if (!isCheckDone)
				{
					isCheckDone = true;
					StaticVariables instance = StaticVariables.Instance;
					// The price uses the same one-based to zero-based index shift as the range
					// lookup above.
					instance.TotalMoney = instance.TotalMoney - Cannon.Instance.GetPrice(typeOfCannon - 1);
				}
			}
			else
			{
				// Dropping the cannon on a blocked spot cancels the purchase without charging for
				// it.
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}

		private void FixedUpdate()
		{
			if (StaticVariables.Instance.GamePause || isDone)
			{
				return;
			}
			if (typeOfCannon > 6)
			{
				return;
			}
		}

		public int GetTypeOfCannon()
		{
			return typeOfCannon;
		}
	}
}
