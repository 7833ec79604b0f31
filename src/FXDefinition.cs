/// <summary>
/// A visual effect; prefab_id is the Resources path of its prefab.
/// </summary>
public class FXDefinition : VampirevilleDefinition
{
	[XMLBind]
	public string prefab_id;
}
