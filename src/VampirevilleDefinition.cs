/// <summary>
/// Base of the definitions bound from XML: a unique id, and a hook that runs once every
/// definition file has been parsed.
/// </summary>
public abstract class VampirevilleDefinition
{
	[XMLBind("", XMLBindType.single, true)]
	public string id;

	public virtual void on_parse_complete()
	{
	}
}
