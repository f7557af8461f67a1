/*
 * Shows a family's details panel, lets the player assign it an action, and closes through an
 * animation. ShowPanel stores the family and the last sacrifice, then fills text, images and
 * dialogue. Each action button writes its action into the stored FamilyData, which raises that
 * family's change event, and then triggers the close animation. The end of that animation
 * deactivates the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class FamilyPanel : MonoBehaviour {
	
	[SerializeField] private GeneralTextPool generalTextPool;
	
	[SerializeField] private Text leaderNameText;
	[SerializeField] private Text familyNameText;
	[SerializeField] private Text actionNameText;
	[SerializeField] private Text dialogueText;
	[SerializeField] private Text specialtyLabel;
	[SerializeField] private Text specialtyText;

	[SerializeField] private Image portraitImage;
	[SerializeField] private Image crestImage;
	[SerializeField] private Image specialtyImage;
	
	[SerializeField] private AudioPairManager apm;
	
	private SacrificeData lastSacrifice;
	private Animator animator;
	private FamilyData curFamilyData;
	
	public void ShowPanel(FamilyData familyData, SacrificeData lastSacrifice)
	{
		// The Animator is fetched lazily here, so ClosePanel depends on ShowPanel having run
		// first.
		if(animator == null)
		{
			animator = GetComponent<Animator>();
		}
		this.lastSacrifice = lastSacrifice;
		
		curFamilyData = familyData;
		
		leaderNameText.text = familyData.familyLeaderName;
		familyNameText.text = familyData.familyName + " Family";
		
		// Re-assigning the current action refreshes the label and also fires the family's change
		// event.
		UpdateActionText(curFamilyData.Action);
		
		UpdateDialogueText();
		
		gameObject.SetActive(true);
		
		crestImage.sprite = familyData.familyIconSprite;
		crestImage.SetNativeSize();
		portraitImage.sprite = familyData.familyHeadSprite;
		portraitImage.SetNativeSize();
		

		// A Generalist family hides the specialty label and icon but still shows its specialty
		// name text.
		if(familyData.familySpecialtyName != "Generalist")
		{
			specialtyLabel.enabled = true;
			specialtyImage.enabled = true;
			specialtyImage.sprite = familyData.familySpecialtySprite;
			specialtyImage.SetNativeSize();
		}
		else
		{
			specialtyLabel.enabled = false;
			specialtyImage.enabled = false;
		}
		specialtyText.text = familyData.familySpecialtyName;

		if(apm) apm.Play(familyData.familyStingerID);
		
	}
	
	public void ClosePanel()
	{
		animator.SetTrigger("Close");
	}
	
	public void OnCloseAnimationFinished()
	{
		gameObject.SetActive(false);
	}
	
	public void OnForageClick()
	{
		Debug.Log("Forage");
		UpdateActionText(FamilyAction.Forage);
		
		
		ClosePanel();
	}
	public void OnBuildClick()
	{
		Debug.Log("Build");
		UpdateActionText(FamilyAction.Build);
		
		
		ClosePanel();
	}
	
	public void OnEvangelizeClick()
	{
		Debug.Log("Evangelize");
		UpdateActionText(FamilyAction.Evangelize);
		
		
		ClosePanel();
	}
	
	private void UpdateActionText(FamilyAction action)
	{
		actionNameText.text = "Action: " + Util.ConvertActionToString(action);
		curFamilyData.Action = action;
	}
	
	private void UpdateDialogueText()
	{
		// The family's own lines are tried first, and the shared pool is used when they yield an
		// empty string. %name is then replaced with the last sacrifice's name.
		string response = curFamilyData.GetDialogue();
		if(string.IsNullOrEmpty(response))
		{
			response = generalTextPool.GetDialogue(curFamilyData);
		}
		
		response = response.Replace("%name", lastSacrifice.name);
		
		
		Debug.Log("Updating dialogue text: " + response);
		dialogueText.text = response;
	}
	
	
	
	
}
