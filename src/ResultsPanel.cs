/*
 * Steps through four result pages: food, shelter, happiness and secrecy. Each page shows the gain
 * text, plus a loss line for food and shelter, and a bar that animates from the current value to
 * the value after gains and decay. ShowResults stores the data and shows page one. Each next click
 * shows another page, and once all four are shown the click calls GameManager.NextPhase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ResultsPanel : MonoBehaviour {
	public AudioPairManager apm;

	public GeneralTextPool generalTextPool;
	public Image resultsImage;
	public Text resultsText;
	
	public GameManager gm;
	
	public List<Sprite> iconSprites = new List<Sprite>();
	public Image iconImage;
	
	public Image bar;
	
	private int index = 0;
	
	private TownData town;
	private int[] townChanges = new int[4];
	private int[] decayChanges = new int[4];
	
	private float startRatio = 0.5f;
	private float endRatio = 0.5f;
	private float t;
	[SerializeField] private float duration = 1.0f;
	
	public void ShowResults(TownData town, int[] townChanges, int[] decayChanges)
	{
		this.index = 0;
		this.town = town;
		this.townChanges = townChanges;
		this.decayChanges = decayChanges;
		
		
		ShowNextResult();
		
	}
	
	
	public void OnNextButtonClick()
	{
		// index counts the pages already shown, so the click made while index is 4 advances the
		// phase.
		if(index < 4)
		{
			ShowNextResult();
		}
		else
		{
			gm.NextPhase();
		}
	}
	
	
	/// <summary>
	/// Plays an up or down sound by direction, then lerps the fill from startRatio to endRatio over
	/// duration seconds.
	/// </summary>
	private IEnumerator BarLerp()
	{
		if(endRatio > startRatio)
		{
			apm.Play("GEM_ProgressBarUp");
		}
		else apm.Play("GEM_ProgressBarDown");
		t = 0;
		while(t < duration)
		{
			bar.fillAmount = Mathf.Lerp(startRatio, endRatio, t/duration);
			yield return null;
			t += Time.deltaTime;
		}
	}
	
	
	//Show either positive or negative result
	
	public void ShowNextResult()
	{
		string gainedText = string.Empty;
		string lostText = string.Empty;
		
		float currentTownValue = 0f;
		float totalChange = 0f;
		
		switch(index)
		{
		case 0:
			gainedText = generalTextPool.foodGained;
			lostText = generalTextPool.foodLost;
			iconImage.sprite = iconSprites[0];
			startRatio = town.food/100f;
			currentTownValue = town.food;
			break;
		case 1:
			gainedText = generalTextPool.shelterGained;
			lostText = generalTextPool.shelterLost;
			iconImage.sprite = iconSprites[1];
			startRatio = town.shelter/100f;
			currentTownValue = town.shelter;
			break;
		case 2:
			gainedText = generalTextPool.happinessGained;
			lostText = generalTextPool.happinessLost;
			iconImage.sprite = iconSprites[2];
			startRatio = town.happiness/100f;
			currentTownValue = town.happiness;
			break;
		case 3:
			gainedText = generalTextPool.secrecyGained;
			lostText = generalTextPool.secrecyLost;
			iconImage.sprite = iconSprites[3];
			startRatio = town.secrecy/100f;
			currentTownValue = town.secrecy;
			break;
		}
		
		totalChange = townChanges[index] + decayChanges[index];
		
		// The bar treats 100 as full. For example, food 50 with a gain of 12 and decay of -8 runs
		// from 0.5 to 0.54.
		endRatio = (currentTownValue + totalChange)/100f;
		
		resultsText.text = gainedText.Replace("%amount", townChanges[index].ToString());
		
		// Only food and shelter, the first two pages, add the decay line, shown as a positive
		// amount.
		if(index < 2)
		{
			resultsText.text += "\n";
			resultsText.text += lostText.Replace("%amount", Mathf.Abs(decayChanges[index]).ToString());
			
		}
		
		// Stopping by name restarts the bar if the previous page's animation is still running.
		StopCoroutine("BarLerp");
		StartCoroutine("BarLerp");

		iconImage.SetNativeSize();
		
		//Increment for next result
		index++;
	}
}
