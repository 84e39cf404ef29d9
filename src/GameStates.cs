/// <summary>
/// Instructions, Menu, NULL and Combat have their own GameState class; Explore and Cinematic run a
/// plain GameState.
/// </summary>
public enum GameStates
{
	Explore,
	Cinematic,
	Combat,
	Instructions,
	Menu,
	NULL
}
