/*
 * Describes one trait: its text, its effects on the family and the town, and the names of traits
 * it cannot be paired with.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TraitData
{
    public string name;

    public string description;
    public string chosenDescription;
    public int familyHappiness;
    public float familyProductivity;

    public int townfood;
    public int townShelter;
    public int townHappiness;
    public int townSecrecy;
    /// <summary>
    /// Defaults to -1, so a sacrifice built from two default traits changes population by -2.
    /// </summary>
    public int townPopulation = -1;

    public List<string> incompatibleTraits = new List<string>();
}
