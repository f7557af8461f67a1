/*
 * Shows TownData on screen: four stat bars, the population count, and an image for the current
 * season.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StatPanel : MonoBehaviour {

    public Image seasonImage;
    public Text populationText;

    public List<StatBar> bars = new List<StatBar>();
    public List<Sprite> seasonSprites = new List<Sprite>();

    public void UpdateStats(TownData town)
    {
        Debug.Log("Stats updating");
        // The bars must be assigned in the order food, shelter, happiness, secrecy.
        bars[0].UpdateBar(town.food);
        bars[1].UpdateBar(town.shelter);
        bars[2].UpdateBar(town.happiness);
        bars[3].UpdateBar(town.secrecy);

        populationText.text = "Population: " + town.population;
        // The cast uses the enum order, so seasonSprites needs four entries in the order Spring,
        // Summer, Autumn, Winter.
        seasonImage.sprite = seasonSprites[(int)town.season];
    }
}
