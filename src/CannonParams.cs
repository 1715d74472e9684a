/*
 * Data holder that a clicked cannon fills and hands to the upgrade panel; the constructor zeroes
 * every number except Level.
 */
using UnityEngine;

public class CannonParams
{
	public CannonParams()
	{
		PriceUpgrade = 0;
		FirstParam = 0;
		SecondParam = 0;
		ThirdPram = 0;
		Value = 0;
	}

	public GameObject cannon {get;set;}
	public int Level {get;set;}
	public int PriceUpgrade {get;set;}
	public int FirstParam {get;set;}
	public int SecondParam {get;set;}
	public float ThirdPram {get;set;}
	public int Value {get;set;}
}
