/// <summary>
/// Kind of surface under the hero, which picks the step, landing and crawl sounds.
/// </summary>
public enum eGroundType
{
	None,
	Ground,
	Street,
	Metal,
	Wood
}
