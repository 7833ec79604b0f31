using System;
using System.Collections.Generic;

/// <summary>
/// A power the player can equip and use; each upgrade level has its cooldown in seconds.
/// </summary>
[Serializable]
public class PowerDefinition
{
	[Serializable]
	public class PLevel
	{
		public float cooldown;
		/// <summary>Damage dealt to every enemy within radius of the player on use.</summary>
		public int damage;
		public float radius;
	}

	public string id = string.Empty;
	public List<PLevel> levels = new List<PLevel>();
}
