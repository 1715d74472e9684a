/*
 * Fades the material's alpha linearly from 1 to 0 over three seconds, then destroys the object.
 */
using UnityEngine;

public class Smoke: MonoBehaviour 
{
	float timeLive = 3.0f;

	float countTime = 0;

	void Start()
	{
		Destroy(this.gameObject, timeLive);


	}

	void Update()
	{
		countTime += Time.deltaTime;

		Color color = this.renderer.material.color;
		color.a = (timeLive - countTime) / timeLive;

		this.renderer.material.color = color;
	}
}
