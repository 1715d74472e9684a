/*
 * Checkbox that flips StaticVariables.GameSound on each click and shows the select sprite only
 * while sound is on.
 */
using UnityEngine;

namespace GalaxyDefenseII
{
public class SoundCheckBox : MonoBehaviour {

	public Transform select;
	private UISprite sprSelect;

	void Start()
	{
		if(select)
		{
			sprSelect = select.GetComponent<UISprite>();
		}
		// If select is unset or has no UISprite, the sprite keeps its authored state.
		if(sprSelect)
		{
			if(StaticVariables.Instance.GameSound)
			{
				sprSelect.enabled = true;
			}
			else
			{
				sprSelect.enabled = false;
			}
		}
	}
	void OnClick()
	{
		StaticVariables.Instance.GameSound = !StaticVariables.Instance.GameSound;
		sprSelect.enabled = StaticVariables.Instance.GameSound;			
	}
}
}
