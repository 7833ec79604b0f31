using UnityEngine;

/// <summary>
/// One achievement on the achievements screen, named after the achievement's id: shows its
/// progress, whether it is achieved, and the share button until it has been shared.
/// </summary>
public class AchievementPlate : MonoBehaviour {
	public TextMesh progressLabel;
	public GameObject achievedMark;
	public GameObject shareButton;

	AchievementsManager.AchievementDefinition definition {
		get { return AchievementsManager.instance.GetAchievementById(gameObject.name); }
	}

	public void Show() {
		AchievementsManager.AchievementDefinition ach = definition;
		progressLabel.text = Mathf.Min(ach.progress, ach.maxValue) + "/" + ach.maxValue;
		achievedMark.SetActive(ach.IsAchieved());
		shareButton.SetActive(ach.IsAchieved() && !ach.socialPerformed);
	}

	/// <summary>Marks the achievement shared (saved with its progress) and hides the share button.</summary>
	public void Share() {
		definition.PerformSocial();
		Show();
	}
}
