/*
 * Asset holding the positive and negative traits that SacrificeData draws from.
 */
using UnityEngine;
using System.Collections.Generic;

public class TraitPool : ScriptableObject {

    public List<TraitData> positiveTraits = new List<TraitData>();
    public List<TraitData> negativeTraits = new List<TraitData>();

}
