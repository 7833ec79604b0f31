/// <summary>
/// Something modifiers attach to, through its status.
/// </summary>
public interface IModifiable
{
	Status status { get; }
	bool Immune(ModifierDefinition definition);
}
