using UnityEngine;

/// <summary>
/// The achievement pop-up prefab's script: the pop-up removes itself after it has shown for a few
/// seconds, and its end lets AchievementsManager show the next queued one.
/// </summary>
public class AchievementPopup : MonoBehaviour
{
	public float duration = 3f;

	void Start()
	{
		Destroy(gameObject, duration);
	}

	void OnDestroy()
	{
		AchievementsManager.instance.AchievementDestroyed(gameObject);
	}
}
