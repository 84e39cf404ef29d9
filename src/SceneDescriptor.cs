[System.Serializable]
public class SceneDescriptor
{
	public string fullName;
	public string sceneDataPath;
}
