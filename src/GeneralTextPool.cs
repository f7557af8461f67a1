/*
 * Asset holding the shared text used by GameManager and the panels. It contains fallback family
 * dialogue in the same six happiness and devastation lists as FamilyData, and name lists for
 * sacrifice candidates. It also holds result and sacrifice descriptions, plus defeat and warning
 * messages.
 */
using UnityEngine;
using System.Collections.Generic;

public class GeneralTextPool : ScriptableObject {
	public List<TextNode> affectedHigh = new List<TextNode>();
	public List<TextNode> affectedMedium = new List<TextNode>();
	public List<TextNode> affectedLow = new List<TextNode>();

	public List<TextNode> unaffectedHigh = new List<TextNode>();
	public List<TextNode> unaffectedMedium = new List<TextNode>();
	public List<TextNode> unaffectedLow = new List<TextNode>();
	
	public List<string> maleNames = new List<string>();
	public List<string> femaleNames = new List<string>();


	/// <summary>
	/// ResultsPanel replaces %amount in these result strings with the change value.
	/// </summary>
	public string foodGained;
	public string foodLost;

	public string shelterGained;
	public string shelterLost;

	public string happinessGained;
	public string happinessLost;
	
	public string secrecyGained;
	public string secrecyLost;



	public string sacrificeDesc;
	
	public string sacrificeFamilyDesc;
	public string sacrificeFoodCostIncrease;
	public string sacrificeFoodCostDecrease;

	public string sacrificeShelterCostIncrease;
	public string sacrificeShelterCostDecrease;

	public string sacrificeHappinessIncrease;
	public string sacrificeHappinessDecrease;
	
	public string sacrificeSecrecyIncrease;
	public string sacrificeSecrecyDecrease;
	
	//Gameover dialogue; we're dead
	public string defeatFood;
	public string defeatShelter;
	public string defeatHappiness;
	public string defeatSecrecy;
	public string defeatPopulation;
	
	public string warningFood;
	public string warningShelter;
	public string warningHappiness;
	public string warningSecrecy;
	public string warningPopulation;



	//Get the generic fallback dialogue for a family
	
	public string GetDialogue(FamilyData fd)
	{
		// Uses the same happiness bands as FamilyData.GetDialogue (above 75, 36 to 75, 35 or
		// below) but has no chance roll. A line comes back whenever the chosen list is non-empty;
		// otherwise the result is the empty string.
		string response = string.Empty;
		List<TextNode> textNodes = null;
		
		if(fd.happiness > 75)
		{
			textNodes = fd.isDevastated ? affectedHigh : unaffectedHigh;
		}
		else if(fd.happiness > 35)
		{
			textNodes = fd.isDevastated ? affectedMedium : unaffectedMedium;
		}
		else
		{
			textNodes = fd.isDevastated ? affectedLow : unaffectedLow;
		}

		if(textNodes.Count > 0)
		{
			TextNode tn = textNodes[Random.Range(0, textNodes.Count)];
			response += tn.main;
			// A suffix, when any exist, is picked at random and joined with a space.
			if(tn.randomSuffix.Count > 0)
			{
				response += " " + tn.randomSuffix[Random.Range(0, tn.randomSuffix.Count)];
			}
		}
		return response;
	}
}
