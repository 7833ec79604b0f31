/// <summary>
/// What a dying enemy may leave: a dispenser prefab that spawns amount pickups, with a chance in
/// percent.
/// </summary>
public class DropOption
{
	[XMLBind]
	public string dispenser;

	[XMLBind]
	public int chance = 100, amount = 1;
}
