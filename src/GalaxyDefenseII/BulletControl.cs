/*
 * Moves a fired bullet along its local down axis on each unpaused frame and removes it in one of
 * three ways: after one second, once its travelled distance reaches the range of the cannon type
 * in m_Type, or 0.05 seconds after it touches a monster. A type 1 bullet also spawns a small
 * explosion at its target.
 */
using System;
using System.Collections;
using GalaxyDefenseII;
using UnityEngine;

namespace GalaxyDefenseII
{
	public class BulletControl : MonoBehaviour
	{
		private GameObject target;

		private float m_Distance;

		public int m_Type;

		/// <summary>
		/// Types 1 and 5 raise this to 8 in Start, so within the one-second lifetime they can
		/// travel 8 units instead of 4.
		/// </summary>
		private float m_Speed = 4f;

		private void Start()
		{
			UnityEngine.Object.Destroy(base.gameObject, 1f);
			if (m_Type == 1)
			{
				m_Speed = 8f;
			}
			if (m_Type == 5)
			{
				m_Speed = 8f;
			}
		}

		private void Update()
		{
			if (StaticVariables.Instance.GamePause)
			{
				return;
			}
			base.transform.Translate(Vector3.down * Time.deltaTime * m_Speed);
			m_Distance += Time.deltaTime * m_Speed;
			// m_Type is one-based while GetRange takes a zero-based index, so type 1 reads range
			// entry 0.
			if (m_Distance >= Cannon.Instance.GetRange(m_Type - 1))
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}

		private void OnTriggerEnter2D(Collider2D coll)
		{
			if (coll.gameObject.tag == "monster")
			{
				base.StartCoroutine(BulletDestroy());
			}
		}

		private IEnumerator BulletDestroy()
		{
			if (m_Type == 1)
			{
				Vector3 pos;
				// Without a SetTarget call no explosion is spawned, and only the delayed destroy
				// runs.
				if (null == target)
				{
					pos = base.transform.position;
				}
				else
				{
					pos = target.transform.position + Vector3.one * UnityEngine.Random.Range(-0.1f, 0.1f);
					GameObject bulletEx = UnityEngine.Object.Instantiate(Resources.Load("bangs/bom_00"), pos, target.transform.rotation) as GameObject;
					bulletEx.transform.localScale = Vector3.one * 0.2f;
				}
			}
			yield return new WaitForSeconds(0.05f);
			UnityEngine.Object.Destroy(base.gameObject);
			yield break;
		}

		public void SetTarget(GameObject obj)
		{
			target = obj;
		}
	}
}
