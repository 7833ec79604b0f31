/// <summary>
/// Kind of asset ResourceManager.get_resource loads; any takes whatever the path holds.
/// </summary>
public enum ResType
{
	any,
	prefab,
	text
}
