/*
 * Checkbox that flips StaticVariables.GameMusic on each click and shows the select sprite only
 * while music is on.
 */
using UnityEngine;

namespace GalaxyDefenseII
{
public class MusicCheckBox : MonoBehaviour {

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
			if(StaticVariables.Instance.GameMusic)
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
		StaticVariables.Instance.GameMusic = !StaticVariables.Instance.GameMusic;
		sprSelect.enabled = StaticVariables.Instance.GameMusic;			
	}
}
}
