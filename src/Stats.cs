[System.Serializable]
public class Stats
{
	public int boughtLives;
}
