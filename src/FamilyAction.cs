/// <summary>
/// Actions a family can take; TownPanel keeps its end button disabled while any family has None.
/// </summary>
public enum FamilyAction {
	None,
	Forage,
	Build,
	Evangelize,
}
