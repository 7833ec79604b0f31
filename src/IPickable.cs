/// <summary>
/// An entry of a weighted random pick; a higher weight is picked more often.
/// </summary>
public interface IPickable
{
	int weighted_probability { get; }
}
