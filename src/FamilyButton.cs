/*
 * Shows one family's name and action on a button; the ready icon is visible only while the
 * family's action is something other than None.
 */
using UnityEngine;
using UnityEngine.UI;

public class FamilyButton : MonoBehaviour {

	[SerializeField] private Text familyName;
	[SerializeField] private FamilyActionIcon familyActionIcon;
	[SerializeField] private Image familyReadyIcon;

	public void UpdateFamilyName(string name)
	{
		familyName.text = name;
	}

	public void UpdateFamilyAction(FamilyAction action)
	{
		familyActionIcon.UpdateSprite(action);
		familyReadyIcon.enabled = (action != FamilyAction.None);
	}
	

}
