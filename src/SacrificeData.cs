/*
 * Builds one sacrifice candidate from a random negative trait and a compatible positive trait
 * drawn from a TraitPool. The two traits' effects are summed into family and town changes.
 * GetTownChangeValues packs the town changes into the array order that TownData.UpdateTownStat
 * reads.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SacrificeData {

    public string name;
    public Sprite portrait;
    public bool gender;
    public FamilyData family;

    public int familyHappiness;
    public float familyProductivity;
    
    public int foodChange;
    public int shelterChange;
    public int happinessChange;
    public int secrecyChange;

    public int populationChange;

    public List<TraitData> traits = new List<TraitData>();

    public SacrificeData(string randomName, Sprite portrait, FamilyData fd, TraitPool tp)
    {
        name = randomName;
        this.portrait = portrait;
        if(portrait == null)
        {
            Debug.Log(" portrait is null");
        }

        foodChange = Random.Range(-10, 10);
        shelterChange = Random.Range(-10, 0);
        happinessChange = Random.Range(-10, 10);
        secrecyChange = Random.Range(0, 10);

        family = fd;

        // Random.Range with ints excludes the upper bound, so any index in the list can come up;
        // the list must not be empty.
        TraitData negative = tp.negativeTraits[Random.Range(0, tp.negativeTraits.Count)];
        TraitData positive = null; 

        // At least one positive trait must leave the negative trait's name off its
        // incompatibleTraits, or this loop never exits.
        while(positive == null)
        {
            TraitData p = tp.positiveTraits[Random.Range(0, tp.positiveTraits.Count)];
            if (!p.incompatibleTraits.Contains(negative.name))
            {
                positive = p;
            }
        }

        familyHappiness = positive.familyHappiness + negative.familyHappiness;
        // Averages the two traits and scales the result down by 10%: 1.0 and 0.6 give 1.6 / 2 *
        // 0.9 = 0.72.
        familyProductivity = (positive.familyProductivity + negative.familyProductivity)/2 * 0.9f;

        foodChange = positive.townfood + negative.townfood;
        shelterChange = positive.townShelter + negative.townShelter;
        // A fixed 8 is taken from happiness and 3 from secrecy on top of the traits: townHappiness
        // values of 5 and -2 give 5 - 2 - 8 = -5.
        happinessChange = positive.townHappiness + negative.townHappiness - 8;
        secrecyChange = positive.townSecrecy + negative.townSecrecy - 3;

        populationChange = positive.townPopulation + negative.townPopulation;

        // The positive trait goes in at index 0 and the negative at index 1; SacrificeButton and
        // SacrificeResultsPanel read the traits in that order.
        traits.Add(positive);
        traits.Add(negative);
    }


    /// <summary>
    /// Gives food, shelter, happiness and secrecy, in the order UpdateTownStat reads by index;
    /// populationChange is not included.
    /// </summary>
    public int[] GetTownChangeValues()
    {
        Debug.Log("Returning food change of " + foodChange);
        return new int[] { foodChange, shelterChange, happinessChange, secrecyChange };
    }
}
