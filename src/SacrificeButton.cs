/*
 * Fills a sacrifice choice button from a SacrificeData: its portrait, its name with the family
 * name, and both trait descriptions. Clicking it only fires the animator's Release trigger.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SacrificeButton : MonoBehaviour {

    [SerializeField]
    Text nameText;


    [SerializeField]
    Text descText;

    [SerializeField]
    Image portrait;


    public void UpdateButton(SacrificeData data)
    {
        portrait.sprite = data.portrait;
        portrait.SetNativeSize(); 
        nameText.text = data.name + " " + data.family.familyName;
        // Needs at least two traits; SacrificeData adds the positive trait first and the negative
        // second.
        string s = data.traits[0].description + ", " + data.traits[1].description;
        // Trait texts may use the %name placeholder, which becomes this person's first name.
        descText.text = s.Replace("%name", data.name);
    }

    public void OnClick()
    {
        GetComponent<Animator>().SetTrigger("Release");
    }
}
