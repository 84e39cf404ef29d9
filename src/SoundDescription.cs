[System.Serializable]
public class SoundDescription
{
	public string name;
	public string category;
	public string type;
}
