/// <summary>
/// Four seasons; StatPanel uses each value as an index into seasonSprites.
/// </summary>
public enum Season
{
	Spring,
	Summer,
	Autumn,
	Winter
}
