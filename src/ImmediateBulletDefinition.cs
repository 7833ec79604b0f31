/// <summary>
/// Beams cast from min_range to max_range; penetration is the 0-1 chance that a beam hits everything
/// on its path, and damage_falloff is lost per unit of distance.
/// </summary>
public class ImmediateBulletDefinition : BulletDefinition
{
	[XMLBind]
	public int num_beams = 1;

	[XMLBind]
	public float min_range, max_range, penetration, damage_falloff, knockback, cam_shake;
}
