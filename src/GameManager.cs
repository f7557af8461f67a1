/*
 * Drives the game loop. It copies the default families and cycles through the phases Town,
 * Results, Sacrifice and SacrificeResults, then back to Town. Along the way it applies family
 * production and decay to the town, generates sacrifice candidates, and checks for defeat or
 * warnings. UI panels call NextPhase, SelectSacrifice and SelectFamily, and UpdateTownStat is
 * raised whenever town stats change. Choosing a sacrifice starts a timed coroutine that locks out
 * further choices until it advances the phase.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

[System.Serializable]
public class TownDataEvent : UnityEngine.Events.UnityEvent<TownData>{};

public class GameManager : MonoBehaviour {

	public enum Phase
	{
		Town,
		Sacrifice,
		Results,
		SacrificeResults,
		SacrificeAnimation
	}
	
	public Phase phase;
	
	[SerializeField] private GameObject titlePanel;
	[SerializeField] private GameObject fadePanel;
	[SerializeField] private TownPanel townPanel;
	[SerializeField] private TownData town;
	[SerializeField] private GameObject tutorialPanel;

	[SerializeField] private SacrificePanel sacrificePanel;
	[SerializeField] private ResultsPanel resultsPanel;
	[SerializeField] private SacrificeResultsPanel sacrificeResultsPanel;
	[SerializeField] private WarningPanel warningPanel;
	public GameOverPanel gameOverPanel;
	[SerializeField] private GameObject overlayCanvas;

	[SerializeField] private GameObject gameOverAnimation;
	
	
	[SerializeField] private TownDecayData townDecayData;
	[SerializeField] private GeneralTextPool generalTextPool;
	
	
	
	/// <summary>
	/// Incremented on every NextPhase call, so it counts phase advances rather than full cycles.
	/// </summary>
	[SerializeField] private int turn = 1;
	
	[SerializeField] private List<FamilyDefaultData> familyDefaultDataList = new List<FamilyDefaultData>();
	public List<FamilyData> familyDataList = new List<FamilyData>();
	//0 = food
	//1 = shelter
	//2 = happiness
	//3 = secrecy
	private int[] totalChanges = new int[4];
	
	private List<SacrificeData> sacrificeDataList = new List<SacrificeData>();
	
	/// <summary>
	/// Set at Start to the first candidate and replaced on each selection; FamilyPanel uses its
	/// name in dialogue.
	/// </summary>
	private SacrificeData lastSacrifice;

	[SerializeField]
	private List<Sprite> femaleSprites = new List<Sprite>();
	[SerializeField]
	private List<Sprite> maleSprites = new List<Sprite>();

	public TownDataEvent UpdateTownStat;
	
	public FamilyPanel familyPanel;

	private string defeatMessage = string.Empty;
	
	//SFX
	public AudioPairManager actionAPM;
	public AudioPairManager animationAPM;
	
	public AudioMixerSnapshot gameplaySnapshot;
	public AudioMixerSnapshot animationSnapshot;
	public AudioMixerSnapshot endgameSnapshot;
	
	public Text defeatText;
	
	
	[SerializeField] TraitPool traitPool;
	private bool animStarted = false;

	public GameObject creditsPanel;

	/// <summary>
	/// Families are copied so stat changes land on the copies. GenerateSacrifices needs at least
	/// five families and a non-empty name and sprite list per gender. Its first candidate seeds
	/// lastSacrifice so family dialogue has a name before any selection.
	/// </summary>
	void Start()
	{
		gameplaySnapshot.TransitionTo(1f);
		foreach(FamilyDefaultData fdd in familyDefaultDataList)
		{
			familyDataList.Add(new FamilyData(fdd.familyData));
		}
		
		townPanel.InitializePanel(familyDataList);
		
		UpdateTownStat.Invoke(town);
		
		GenerateSacrifices();
		
		lastSacrifice = sacrificeDataList[0];
		
	}
	
	private void StartNewTurn()
	{
		for(int i = 0; i < totalChanges.Length; ++i)
		{
			totalChanges[i] = 0;
		}
		townPanel.InitializePanel(familyDataList);
	}
	
	public void NextPhase()
	{
		switch(phase)
		{
		case Phase.Town:
			EndTownPhase();
			phase = Phase.Results;
			break;
		case Phase.Results:
			EndResults();
			phase = Phase.Sacrifice;
			break;
		case Phase.Sacrifice:
			EndSacrificePhase();
			phase = Phase.SacrificeResults;
			break;
		case Phase.SacrificeResults: 
			EndTurn();
			phase = Phase.Town;
			break;
		}
		
		turn++;
	}
	
	private void EndTownPhase()
	{
		int[] townChanges = new int[4];
		foreach(FamilyData family in familyDataList)
		{
			switch(family.Action)
			{
			case FamilyAction.Forage:
				// Each yield gets a random 0 to 4 bonus, is clamped at zero and truncated to an
				// int. For example, foodProduction 10 at productivity 0.5 gives 5 plus 0 to 4, so
				// 5 to 9 food.
				townChanges[0] += (int)Mathf.Max(0f, family.foodProduction * family.productivity + Random.Range(0, 5));
				break;	
			case FamilyAction.Build:
				townChanges[1] += (int)Mathf.Max(0f, family.shelterProduction * family.productivity + Random.Range(0, 5));
				break;
			case FamilyAction.Evangelize:
				townChanges[2] += (int)Mathf.Max(0f, family.happinessProduction * family.productivity + Random.Range(0, 5));
				break;
			}
			
			//Set all family jobs to None
			family.Action = FamilyAction.None;
		}
		
		// Resetting each action above fires that family's change event, so its button clears.
		// Decay is kept apart from production so the results panel can show gains and losses
		// separately.
		int[] decayChanges = townDecayData.CalculateTownDecay();
		
		resultsPanel.gameObject.SetActive(true);
		// The results panel is shown before either change set is applied, so its first page starts
		// its bar from the pre-change food value.
		resultsPanel.ShowResults(town, townChanges, decayChanges);
		town.UpdateTownStat(townChanges);
		town.UpdateTownStat(decayChanges);
		
		
		
		UpdateTownStat.Invoke(town);
	}
	
	private void EndSacrificePhase()
	{
		
		sacrificePanel.gameObject.SetActive(false);
		
		townPanel.gameObject.SetActive(true);
		sacrificeResultsPanel.gameObject.SetActive(true);
		
		
	}
	
	private void EndResults()
	{
		resultsPanel.gameObject.SetActive(false);
		townPanel.gameObject.SetActive(false);
		// Defeat and warning checks run here only when the town is not surviving.
		if(town.IsSurviving)
		{
			Debug.Log("We live!");
		}
		else
		{
			CheckForDefeat();
		}
		
		Debug.Log("Sacrifice stinger");
		actionAPM.Play("GEM_SacrificeScreenStinger");

		GenerateSacrifices();
		
		
		sacrificePanel.gameObject.SetActive(true);
		
		// Devastation marks from the previous sacrifice are cleared here, after the new candidates
		// are generated.
		foreach(FamilyData fd in familyDataList)
		{
			fd.isDevastated = false;
		}
		
		
	}

	/// <summary>
	/// One else-if chain handles every case. The first stat at zero or below, in the order food,
	/// shelter, happiness, secrecy, population, starts the defeat sequence. Only if none is at zero
	/// does the first stat at 20 or below show a warning. With food 15 and shelter 0, the shelter
	/// defeat wins.
	/// </summary>
	public void CheckForDefeat()
	{
		//RUN DEFEAT CHECKS HERE
		//To access the vars    e.g. town.food, town.shelter, town.secrecy, town.happiness
		
		
		 if (town.food <= 0)
			StartCoroutine(DefeatAnimation(generalTextPool.defeatFood));
		else if (town.shelter <= 0)
			StartCoroutine(DefeatAnimation(generalTextPool.defeatShelter));
		else if (town.happiness <= 0)
		    StartCoroutine(DefeatAnimation(generalTextPool.defeatHappiness));
		else if (town.secrecy <= 0)
		   StartCoroutine(DefeatAnimation(generalTextPool.defeatSecrecy));
		else if (town.population <= 0)
		    StartCoroutine(DefeatAnimation(generalTextPool.defeatPopulation));
		
		
		
		
		//RUN WARNING CHECKS HERE
		
		else if (town.food <= 20)
			warningPanel.ShowWindow(generalTextPool.warningFood);
		
		else if (town.shelter <= 20)
			warningPanel.ShowWindow(generalTextPool.warningShelter);
		
		else if (town.happiness <= 20)
			warningPanel.ShowWindow(generalTextPool.warningHappiness);
		else if (town.secrecy <= 20)
			warningPanel.ShowWindow(generalTextPool.warningSecrecy);
		
		else if (town.population <= 20)
			warningPanel.ShowWindow(generalTextPool.warningPopulation);

	}
	
	/// <summary>
	/// Switches to the endgame snapshot, hides the overlay and plays the game-over animation, then
	/// opens the defeat screen after 15 seconds. The text is kept in defeatMessage so
	/// ShowDefeatScreen can also be called on its own.
	/// </summary>
	private IEnumerator DefeatAnimation(string text)
	{
		endgameSnapshot.TransitionTo(.5f);
		overlayCanvas.SetActive(false);
		
		defeatText.text = text;
		defeatMessage = text;
		
		gameOverAnimation.SetActive(true);
		
		yield return new WaitForSeconds(15f);
		
		ShowDefeatScreen();
	}

	public void ShowDefeatScreen()
	{
		gameOverPanel.ShowWindow(defeatMessage);
	}
	
	
	/// <summary>
	/// Checks defeat against the current stats before advancing the season. The season wraps from
	/// past Winter back to Spring.
	/// </summary>
	private void EndTurn()
	{
		Debug.Log("Ending turn");
		StartNewTurn();
		townPanel.gameObject.SetActive(true);
		sacrificeResultsPanel.gameObject.SetActive(false);
		CheckForDefeat();
		//Tick through the seasons here

		town.season++;
		if(town.season > Season.Winter)
		{
			town.season = Season.Spring;
		}
		
		UpdateTownStat.Invoke(town);
	}
	
	/// <summary>
	/// Builds five candidates, the i-th tied to family i.
	/// </summary>
	private void GenerateSacrifices()
	{
		sacrificeDataList = new List<SacrificeData>();
		for(int i = 0; i < 5; ++i)
		{
			//Select a NPC here
			bool isFemale = Random.Range(0, 100) > 50;
			// The gender roll above is female for values 51 to 99 out of 0 to 99, about 49 percent
			// of the time.
			List<string> names = isFemale ? generalTextPool.femaleNames : generalTextPool.maleNames;
			List<Sprite> sprites = isFemale ? femaleSprites : maleSprites;
			string name = names[Random.Range(0, names.Count)];
			Sprite portrait = sprites[Random.Range(0, sprites.Count)];
			
			//Create a new sacrifice data using the NPC info and a family from the town
			sacrificeDataList.Add(new SacrificeData(name, portrait, familyDataList[i], traitPool));
		}
		
		//Send the new list of sacrifices to the sacrifice panel
		sacrificePanel.SetupSacrifices(sacrificeDataList);
	}

	/// <summary>
	/// Ignored while the sacrifice animation runs. The chosen candidate marks its family
	/// devastated, adds to its happiness and replaces its productivity. Its town changes plus the
	/// decay are then applied in the same four-stat order as totalChanges, with population applied
	/// separately.
	/// </summary>
	public void SelectSacrifice(int sacrificeID)
	{
		if(animStarted) return;
		//Sacrifice ID is +1 from the list number, so remove 1
		SacrificeData sd = sacrificeDataList[sacrificeID-1];

		//Update the family data
		sd.family.isDevastated = true;
		sd.family.happiness += sd.familyHappiness;
		sd.family.productivity = sd.familyProductivity;
		
		//Store this data for later to be shown in the results screen.
		lastSacrifice = sd;
		
		int[] townChanges = sd.GetTownChangeValues();
		townChanges[0] += townDecayData.foodDecay;
		townChanges[1] += townDecayData.shelterDecay;
		townChanges[2] += townDecayData.happinessDecay;
		townChanges[3] += townDecayData.secrecyDecay;
		
		town.UpdateTownStat(townChanges);
		town.population += sd.populationChange;
		
		
		UpdateTownStat.Invoke(town);
		
		//Stop since you are starting a new animation process
		StopCoroutine("WaitForSacrificeStartAnim");
		
		//Start the animation for the ending of the sacrifice panel
		StartCoroutine("WaitForSacrificeStartAnim", sd);
	}
	
	
	/// <summary>
	/// Started by name so the StopCoroutine call above can cancel an earlier run. Holds animStarted
	/// for about two seconds with the fade triggered halfway, then moves from Sacrifice to
	/// SacrificeResults and shows the chosen candidate's results.
	/// </summary>
	private IEnumerator WaitForSacrificeStartAnim(SacrificeData sd)
	{
		animationSnapshot.TransitionTo(1f);
		animStarted = true;
		//Play FMOD sound
		actionAPM.Play("GEM_SacrificeChosen");
		//play animation
		//wait for animation to finish
		yield return new WaitForSeconds(1.0f);
		
		
		//Start fade animation
		fadePanel.GetComponent<Animator>().SetTrigger("Fade");
		
		//Wait for fade to cover the screen before deactivating the sacrifice panel
		yield return new WaitForSeconds(1f);

		NextPhase();
		overlayCanvas.SetActive(false);
		sacrificeResultsPanel.ShowResults(sd);
		animStarted = false;
	}
	
	/// <summary>
	/// Button IDs are 1-based, so familyID 1 shows familyDataList[0].
	/// </summary>
	public void SelectFamily(int familyID)
	{
		Debug.Log("Selected family " + familyID);
		//Assuming id is 1 + the list number
		familyPanel.ShowPanel(familyDataList[familyID-1], lastSacrifice);

	}
	
	
	public void StartGame()
	{
		titlePanel.GetComponent<Animator>().SetTrigger("Exit");
		fadePanel.GetComponent<Animator>().SetTrigger("Fade");
		StartCoroutine("WaitUntilAnimFinished");
	}

	public void ShowCredits()
	{
		creditsPanel.SetActive(true);
	}
	public void CloseCredits()
	{
		creditsPanel.SetActive(false);
	}

	private IEnumerator WaitUntilAnimFinished()
	{
		yield return new WaitForSeconds(1);
		townPanel.gameObject.SetActive(true);
		titlePanel.SetActive(false);
		tutorialPanel.SetActive(true); 
		
	}

	public void RestartGame()
	{
		Application.LoadLevel("main");
		
	}
	
	

	
}
