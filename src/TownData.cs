/*
 * Holds the town's stats and current season. It applies a four-value change array and reports
 * whether the town still survives.
 */
using UnityEngine;

[System.Serializable]
public class TownData {
    public int food;
    public int shelter;
    public int happiness;
    public int secrecy;
    public int population = 1000;

    public Season season;

    /// <summary>
    /// Adds the changes in the order food, shelter, happiness, secrecy and caps each stat at 100
    /// (95 + 10 becomes 100); there is no lower bound, so stats can go to zero or below.
    /// </summary>
    public void UpdateTownStat(int[] statChanges)
    {
        food += statChanges[0];
        shelter += statChanges[1];
        happiness += statChanges[2];
        secrecy += statChanges[3];

        food = Mathf.Min(food, 100);
        shelter = Mathf.Min(shelter, 100);
        happiness = Mathf.Min(happiness, 100);
        secrecy = Mathf.Min(secrecy, 100);
    }

    /// <summary>
    /// Every stat and the population must be above zero; a value of exactly 0 counts as failing.
    /// </summary>
    public bool IsSurviving {
        get {
            return (food > 0 && shelter > 0 && happiness > 0 && secrecy > 0 && population > 0);
        }
    }
}
