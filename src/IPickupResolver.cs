using UnityEngine;

/// <summary>
/// Who collects pickups. OnPickup answers whether the pickup was taken.
/// </summary>
public interface IPickupResolver
{
	bool OnPickup(Pickup pickup);
	Transform selfTransform { get; }
}
