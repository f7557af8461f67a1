/*
 * Holds one family's stats, its assigned action and its own dialogue lines, grouped by happiness
 * band and by whether the family was hit by the last sacrifice. Setting Action raises
 * FamilyActionChangeEvent so UI can react. GetDialogue picks one of these lines, and when it
 * returns an empty string the family panel falls back to the shared text pool.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

public class FamilyActionEvent : UnityEvent<FamilyAction>{};

[System.Serializable]
public class FamilyData {
	public Sprite familyHeadSprite;
	public Sprite familyIconSprite;
	public Sprite familySpecialtySprite;

	public string familyName;
	public string familyLeaderName;
	public string familySpecialtyName;

	//Stinger in FMOD to use for this family
	public string familyStingerID;

	public int happiness;
	public int foodProduction;
	public int shelterProduction;
	public int happinessProduction;

	public bool isDevastated;
	
	//Use this to update the character UI when an action changes
	public FamilyActionEvent FamilyActionChangeEvent;

	//The family's assigned action
	private FamilyAction action = FamilyAction.None;
	public float productivity = 1f;
	
	public List<TextNode> affectedHigh = new List<TextNode>();
	public List<TextNode> affectedMedium = new List<TextNode>();
	public List<TextNode> affectedLow = new List<TextNode>();
	
	public List<TextNode> unaffectedHigh = new List<TextNode>();
	public List<TextNode> unaffectedMedium = new List<TextNode>();
	public List<TextNode> unaffectedLow = new List<TextNode>();
	
	/// <summary>
	/// Copy constructor that builds a runtime family from a default asset. The six dialogue lists
	/// are assigned by reference, so both objects share them. The event is always created fresh, so
	/// listeners never carry over, and isDevastated starts false.
	/// </summary>
	public FamilyData(FamilyData fd)
	{
		familyHeadSprite = fd.familyHeadSprite;
		familyIconSprite = fd.familyIconSprite;
		familySpecialtySprite = fd.familySpecialtySprite;
		familySpecialtyName = fd.familySpecialtyName;
		familyLeaderName = fd.familyLeaderName;
		familyName = fd.familyName;
		familyStingerID = fd.familyStingerID;
		
		happiness = fd.happiness;
		foodProduction = fd.foodProduction;
		shelterProduction = fd.shelterProduction;
		happinessProduction = fd.happinessProduction;

		action = FamilyAction.None;

		affectedHigh = fd.affectedHigh;
		affectedMedium = fd.affectedMedium;
		affectedLow = fd.affectedLow;

		unaffectedHigh = fd.unaffectedHigh;
		unaffectedMedium = fd.unaffectedMedium;
		unaffectedLow = fd.unaffectedLow;
		productivity = fd.productivity;

		FamilyActionChangeEvent = new FamilyActionEvent();
		
	}
	
	/// <summary>
	/// The setter invokes the event even when the value is unchanged, so assigning the same action
	/// still refreshes listeners.
	/// </summary>
	public FamilyAction Action {
		get {
			return action;
		}
		set {
			action = value;
			FamilyActionChangeEvent.Invoke(action);
		}
		
	}
		
	public string GetDialogue()
	{
		string response = string.Empty;
		List<TextNode> textNodes = null;
		Debug.Log("Happiness value: " +happiness);
		// Happiness above 75 picks the high band, 36 to 75 the medium band, and 35 or below the
		// low band. isDevastated picks the affected list over the unaffected one.
		if(happiness > 75)
		{
			textNodes = isDevastated ? affectedHigh : unaffectedHigh;
		}
		else if(happiness > 35)
		{
			textNodes = isDevastated ? affectedMedium : unaffectedMedium;
		}
		else
		{
			textNodes = isDevastated ? affectedLow : unaffectedLow;
		}
		
		Debug.Log("Node list assigned");
		// A line is returned only when the list is non-empty and the 0 to 99 roll is under 35,
		// about 35 percent of calls. Otherwise the empty string goes back so the caller uses its
		// fallback.
		if(textNodes.Count > 0 && Random.Range(0, 100) < 35)
		{
			Debug.Log("Assigning text node");
			TextNode tn = textNodes[Random.Range(0, textNodes.Count)];
			response += tn.main;
			if(tn.randomSuffix.Count > 0)
			{
				response += " " + tn.randomSuffix[Random.Range(0, tn.randomSuffix.Count)];
			}
		}
		else
		{
			Debug.Log("Node count is 0!");
		}
		return response;
	}

}
