/*
 * Holds the tunable amounts that town stats decay by and produces a randomized decay array for the
 * four stats.
 */
using UnityEngine;

public class TownDecayData : ScriptableObject
{
    public int sacrificeFoodDecay;
    public int sacrificeShelterDecay;

    public int foodDecay = -15;
    public int shelterDecay = -15;
    public int happinessDecay = -15;
    public int secrecyDecay = -10;

    public int decayVariance = 5;

    public int sacrificeHappinessDecay = -8;
    public int sacrificeSecrecyDecay = -3;

    public int[] CalculateTownDecay()
    {
        // The int Random.Range excludes its upper bound, so a variance of 5 adds 0 to 4: food
        // decay of -15 becomes -15 to -11. The order matches UpdateTownStat.
        return new int[] { foodDecay + Random.Range(0, decayVariance), shelterDecay + Random.Range(0, decayVariance),
             happinessDecay + Random.Range(0, decayVariance), secrecyDecay + Random.Range(0, decayVariance)};
    }
}
