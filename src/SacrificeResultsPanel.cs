/*
 * Plays the sacrifice animation and then shows a text summary of the outcome. ShowResults hides
 * the overlay canvas, triggers the animator and stores the data. A coroutine waits for the
 * SacrificeScene state to end, fades the mixer back to the gameplay snapshot, restores the overlay
 * and builds the text. The text comes from GeneralTextPool lines plus the two traits' chosen
 * descriptions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class SacrificeResultsPanel : MonoBehaviour {

    public AudioMixerSnapshot gameplaySnapshot;

    [SerializeField]
    GeneralTextPool generalTextPool;

    [SerializeField]
    Image image;
    [SerializeField]
    Text text;

    [SerializeField]
    Animator sacrificeAnim;

    [SerializeField]
    GameObject overlayCanvas;

    SacrificeData sacrificeData;

    public void ShowResults(SacrificeData sd)
    {
        sacrificeAnim.gameObject.SetActive(true);
        overlayCanvas.SetActive(false);
        sacrificeAnim.SetTrigger("Play");
        sacrificeData = sd;

        // The coroutine is started by name, so the string must match the method name exactly.
        StartCoroutine("WaitTillAnimFinished");
    }

    IEnumerator WaitTillAnimFinished()
    {
        //wait till the current animation is finished
        yield return new WaitForSeconds(0.2f);
        // The short delay lets the trigger move the animator into SacrificeScene first; without
        // it, the check could see the previous state and stop waiting at once.
        while (sacrificeAnim.GetCurrentAnimatorStateInfo(0).IsName("SacrificeScene") == true)
            yield return null;

        //then turn off the animation
        
        gameplaySnapshot.TransitionTo(2.0f);        
        sacrificeAnim.gameObject.SetActive(false);
        overlayCanvas.SetActive(true);
        ShowResultsText(sacrificeData);
    }

    void ShowResultsText(SacrificeData sd)
    {
        //Create a results string
        string s = generalTextPool.sacrificeDesc;

        s += "\n" + generalTextPool.sacrificeFamilyDesc + "\n";

        // A zero change adds no line, and the same holds for secrecy below.
        if(sd.happinessChange > 0)
        {
            s += "\n" + generalTextPool.sacrificeHappinessIncrease;

        }
        else if(sd.happinessChange < 0)
        {
            s += "\n" + generalTextPool.sacrificeHappinessDecrease;
        }

        if (sd.secrecyChange > 0)
        {
            s += "\n" + generalTextPool.sacrificeSecrecyIncrease;

        }
        else if (sd.secrecyChange < 0)
        {
            s += "\n" + generalTextPool.sacrificeSecrecyDecrease;
        }

        // Index 0 is the positive trait and index 1 the negative; a null chosenDescription is left
        // out.
        if(sd.traits[0].chosenDescription != null)
        {
            s += "\n" + sd.traits[0].chosenDescription;
        }

        if (sd.traits[1].chosenDescription != null)
        {
            s += "\n" + sd.traits[1].chosenDescription;
        }

        // Placeholders are replaced only after every piece is joined, so both pool strings and
        // trait texts can use %name and %family.
        s = s.Replace("%name", sd.name);
        s = s.Replace("%family", sd.family.familyName);
        text.text = s;
    }
}
