/// <summary>
/// A component of a scene prefab that is told when its scene opens and closes.
/// </summary>
public interface ScenePrefab
{
	void open();
	void close();
}
