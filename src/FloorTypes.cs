/// <summary>
/// The step sounds of a floor have the name in upper case as their type, e.g. "STONE".
/// </summary>
public enum FloorTypes
{
	Stone,
	Wood,
	Grass,
	Water
}
