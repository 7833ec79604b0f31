/// <summary>
/// Who fired a bullet; its damage is scaled by damage_multiplier.
/// </summary>
public interface IShooter
{
	float damage_multiplier { get; }
}
