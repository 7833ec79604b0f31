/// <summary>
/// A shot that travels: speed along x, delta_y (plus up to spread) along y, pulled by gravity, spun
/// by rotation, scaled by 1 ± variation; it waits standstill seconds and lives life seconds.
/// </summary>
public class MaterialBulletDefinition : BulletDefinition
{
	[XMLBind]
	public float speed, delta_y, spread, gravity, rotation, variation, standstill, life, knockback;
}
