using PofyTools;
using UnityEngine.UI;

/// <summary>
/// Shows the counters of the running StreakManager, refreshed on every streak change, cooldown
/// tick and end.
/// </summary>
public class StreakView : StateableActor {
	public Text label;

	public override bool Subscribe() {
		if (base.Subscribe()) {
			GlobalEventManager.Events.streakChanged += OnStreak;
			GlobalEventManager.Events.streakCooldown += OnStreak;
			GlobalEventManager.Events.streakEnded += OnStreak;
			return true;
		}
		return false;
	}

	public override bool Unsubscribe() {
		if (base.Unsubscribe()) {
			GlobalEventManager.Events.streakChanged -= OnStreak;
			GlobalEventManager.Events.streakCooldown -= OnStreak;
			GlobalEventManager.Events.streakEnded -= OnStreak;
			return true;
		}
		return false;
	}

	void OnStreak(StreakManager.Counter counter) {
		label.text = StreakManager.active_instance.print;
	}
}
