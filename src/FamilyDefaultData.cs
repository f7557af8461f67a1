/*
 * Asset wrapping the starting FamilyData that GameManager copies per family.
 */
using UnityEngine;

public class FamilyDefaultData : ScriptableObject {
	public FamilyData familyData;
	
	
}
