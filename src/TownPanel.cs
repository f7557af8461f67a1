/*
 * Links family buttons to family data and controls the end button. InitializePanel must run first:
 * it stores the list, names the buttons and subscribes each button to its family's action-change
 * event. UpdateEndButton enables ending only once every family has an action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TownPanel : MonoBehaviour {

    public Button endButton;

    public List<FamilyButton> familyButtons = new List<FamilyButton>();

    List<FamilyData> data;

	public void InitializePanel(List<FamilyData> data)
    {
        this.data = data;
        // Pairs buttons and families by index and stops at the shorter list, so extra families get
        // no button.
        for(int i = 0; i < familyButtons.Count && i < data.Count; i++)
        {
            familyButtons[i].UpdateFamilyName(data[i].familyName);
            data[i].FamilyActionChangeEvent.AddListener(familyButtons[i].UpdateFamilyAction);
        }

        // Starts disabled until UpdateEndButton finds every family assigned.
        endButton.interactable = false;
    }

    public void ToggleEndButton(bool toggle)
    {
        endButton.interactable = toggle;
    }

    /// <summary>
    /// With an empty family list the loop finds no None, so the button is enabled.
    /// </summary>
    public void UpdateEndButton()
    {
        Debug.Log("Update end button");
        foreach (FamilyData family in data)
        {
            //if any family has is set to none, the end button remains unclickable
            if(family.Action == FamilyAction.None) 
            {
                endButton.interactable = false;
                return;
            }
        }

        Debug.Log("Pass!");
        endButton.interactable = true;
    }
}
