/*
 * Singleton that pays out rewards into PersistantData and builds the reward lists the UI offers.
 * GenerateLevelReward draws weighted picks with SelectReward and asks for an offer through
 * requestRewardOffer. GenerateCurrencyReward instead fills one gold or gems item and returns this
 * object as the IRewardable. A requestRewaredClaim event then reaches ClaimReward(IRewardable),
 * which reads GetReward, pays each item, resets the multipliers, saves and raises rewardClaimed.
 * The static daily-streak pair needs ResolveSpinCount called before OnDailyRewardClaimed, since
 * the latter saves the values the former computes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class RewardController : MonoBehaviour, PofyTools.ISubscribable, IRewardable
{
	public const string TAG = "<color=green><b>RewardController:</b></color> ";
	/// <summary>
	/// Set by the first instance to wake; the static streak methods keep their working values on
	/// it.
	/// </summary>
	public static RewardController Rewards;
	protected bool _isSubscribed;
	/// <summary>
	/// Current reward list; both Generate methods clear it, and GetReward copies it out.
	/// </summary>
	List<LevelReward> _rewards = new List<LevelReward>();
	DateTime _now;
	int _spinCount;

	void Awake ()
	{
		// The first instance wins; a later duplicate destroys its object and returns before
		// DontDestroyOnLoad, so only the kept one survives scene loads.
		if (Rewards == null)
			Rewards = this;
		else
		if (Rewards != this)
		{
			Destroy (gameObject);
			return;
		}

		DontDestroyOnLoad (gameObject);
		Debug.Log (TAG + "Instance created.");
	}

	void Start ()
	{
		Subscribe ();
	}
					
	public bool isSubscribed {
		get {
			return _isSubscribed;
		}
	}

	public virtual bool Subscribe ()
	{
		// The flag keeps the handler from being added twice, and the result is true only when the
		// subscription state actually changes.
		if (!_isSubscribed) {
			// Subscribe to events
			GlobalEventManager.Events.requestRewaredClaim += ClaimReward;

			_isSubscribed = true;
			return true;
		}
		return false;
	}

	public virtual bool Unsubscribe ()
	{
		if (_isSubscribed) {
			// Unsubscribe from events
			GlobalEventManager.Events.requestRewaredClaim -= ClaimReward;

			_isSubscribed = false;
			return true;
		}
		return false;
	}

	protected virtual void OnDestroy() {
		// Detaching here stops the global event from calling into a destroyed component.
		Unsubscribe();
	}

	public void ClaimReward(LevelReward item)
	{
		// Null entries can come from SelectReward returning null, so they pay nothing. Each branch
		// pays amount times multiplier, e.g. amount 50 with multiplier 2 adds 100.
		if (item == null) return;
		if (item.rewardType == LevelReward.Type.GOLD) {
			PersistantData.Data.gold += item.amount * item.multiplier;
		}else
		if (item.rewardType == LevelReward.Type.GEMS) {
			PersistantData.Data.gems += item.amount * item.multiplier;
		}else
		if (item.rewardType == LevelReward.Type.AMMO) {
			PersistantData.WeaponData weaponData;
			// Ammo for a weapon id not in the saved data is dropped without a message.
			if (PersistantData.Data.weapons.TryGetValue (item.rewardItemId, out weaponData))
				weaponData.ammo += (item.amount * item.multiplier);
		}else
		if (item.rewardType == LevelReward.Type.COSTUME_SCRAPS) {
			PersistantData.CostumeData costumeData;
			if (PersistantData.Data.costumes.TryGetValue(item.rewardItemId, out costumeData)) {
				var scraps = item.amount * item.multiplier;
				// The last level index is Count-1: with 5 levels, a costume at level 4 gets the
				// same number of gems instead of scraps.
				if (costumeData.level < costumeData.costumeDefinition.levels.Count-1)
				{
					costumeData.scraps += scraps;
				}else {
					PersistantData.Data.gems += scraps;
				}
				// Raised with the scrap count even when it was paid as gems.
				GlobalEventManager.Events.costumeScrapsGained(costumeData, scraps);
			}else {
				// An unknown costume id still pays, as gems, before the error is logged.
				PersistantData.Data.gems += item.amount * item.multiplier;
				Debug.LogError("No Costume with id: " + item.rewardItemId);
			}
		}
	}

	public void ClaimReward(IRewardable rewardable)
	{
		// GetReward returns a new array, but its items are the same objects the rewardable holds,
		// so the multiplier reset below reaches them.
		LevelReward[] items = rewardable.GetReward ();
		int itemsCount = items.Length;
		for (int i = 0; i < itemsCount; i++) {
			ClaimReward (items [i]);
		}
		// Multipliers go back to 1 only once every item is paid, so an item drawn more than once
		// pays each copy doubled.
		for (int i = 0; i < itemsCount; i++) {
			if (items [i] != null) items [i].multiplier = 1;
		}
		PersistantData.Data.Save ();
		// Listeners such as the one GenerateLevelReward attaches run after the save.
		GlobalEventManager.Events.rewardClaimed (rewardable);
	}

	public LevelReward SelectReward(List<LevelReward> _currentList)
	{
		int size = _currentList.Count;
		// For chances 50, 30, 20: allChance 100, target 1..100 (Range's int max is exclusive),
		// running sums 50, 80, 100 pick the first for 1..50, the second for 51..80, the third for
		// 81..100.
		int allChance = 0;
		// Walks backwards so RemoveAt does not shift entries not yet visited. Ammo rewards for
		// locked weapons are removed from the caller's own list and add nothing to allChance.
		for (int i = size -1; i >= 0 ; i--) {
			if (_currentList[i].rewardType == LevelReward.Type.AMMO)
			{
				PersistantData.WeaponData tweapon = PersistantData.Data.weapons[_currentList[i].rewardItemId];
				if (!tweapon.unlocked)
				{
					_currentList.RemoveAt(i);
					continue;
				}
			}
			allChance += _currentList[i].percentChance;
		}

		// Highest chance first; ties have no guaranteed order.
		_currentList.Sort ((LevelReward x, LevelReward y) => {
			     if (x.percentChance > y.percentChance) return -1;
				else
				if (x.percentChance < y.percentChance) return 1;
				else
					return 0;
		}
		);

		int rando = 0;
		int targetRando = UnityEngine.Random.Range (1, allChance + 1);
		for (int i = 0; i < _currentList.Count; i++) {
			rando += _currentList [i].percentChance;
			if (rando >= targetRando) {
				return _currentList [i];
			}
		}
		// Reached when the list is empty or all chances are zero: Range(1, 1) returns 1 and no
		// running sum reaches it.
		return null;
	}

	public void GenerateLevelReward(List<LevelReward> list, int count)
	{
		_rewards.Clear ();

		// Draws count times with replacement, so the same LevelReward object can be added more
		// than once.
		for (int i = 0; i < count; i++)
		{
			_rewards.Add (SelectReward(list));
		}
		// One-shot handler: OnRewardClaimed detaches itself on the next rewardClaimed and then
		// completes the level.
		GlobalEventManager.Events.rewardClaimed += OnRewardClaimed;
		GlobalEventManager.Events.requestRewardOffer (this, RewardOfferType.AllowDouble);
	}

	public IRewardable GenerateCurrencyReward(int amount, CurrencyType type = CurrencyType.Soft)
	{
		// Cleared first, so a null return leaves the list empty.
		_rewards.Clear ();
		if (amount == 0) {
			Debug.LogError("Value is ZERO!");
			return null;
		}
		LevelReward item = new LevelReward ();
		item.amount = amount;
		item.multiplier = 1;
		item.rewardItemId = string.Empty;
		switch(type)
		{
		case CurrencyType.Soft:
			item.rewardType = LevelReward.Type.GOLD;
			break;
		case CurrencyType.Hard:
			item.rewardType = LevelReward.Type.GEMS;
			break;
		// Any other currency type, such as Real, yields no reward.
		default:
			return null;
		}
		_rewards.Add (item);

		// The controller itself is the rewardable; its GetReward hands back the single item.
		return this;
	}

	void OnRewardClaimed(IRewardable rewardable)
	{
		GlobalEventManager.Events.rewardClaimed -= OnRewardClaimed;
		LevelLogic.instance.level_complete (null);
	}

	/// <summary>
	/// Requires Rewards to exist. The streak rises by one on the next calendar day, resets to 1 when
	/// a day or more was skipped, and is capped at 7. Example: last check Monday 23:00, now Wednesday
	/// 01:00 skips Tuesday, so the streak resets.
	/// </summary>
	public static int ResolveSpinCount() {
		var when = PlayerPrefs.GetString("when", string.Empty);
		Rewards._spinCount = PlayerPrefs.GetInt("streak", 0);
		Rewards._now = System.DateTime.Now;
		var today = Rewards._now.ToString("d MMM yyyy");
		// The new timestamp is stored before the comparison, so a second call on the same day
		// finds 0 days elapsed and returns 0. The streak itself is saved only by
		// OnDailyRewardClaimed.
		PlayerPrefs.SetString("checked", today);
		PlayerPrefs.SetString("when", Rewards._now.ToOADate().ToString());

		if (when.Length == 0) {
			// A first run with no saved time returns 0; if OnDailyRewardClaimed then saves that,
			// the next day's run gives 1.
			Rewards._spinCount = 0;
		} else {
			var lastTime = double.Parse(when);
			var date = System.DateTime.FromOADate(lastTime);
			var elapsed = Rewards._now.Date - date.Date;
			// Calendar days are compared. The same day returns 0 and leaves the saved streak
			// unchanged.
			if (elapsed.Days != 0) {
				if (elapsed.Days > 1) {
					Rewards._spinCount = 1;
				} else {
					Rewards._spinCount++;
				}
			} else {
				return 0;
			}
		}
		if (Rewards._spinCount > 7) {
			Rewards._spinCount = 7;
		}
		return Rewards._spinCount;
	}

	public static void OnDailyRewardClaimed() {
		// Uses the _now and _spinCount left by the last ResolveSpinCount call.
		PlayerPrefs.SetString("when", Rewards._now.ToOADate().ToString());
		PlayerPrefs.SetInt("streak", Rewards._spinCount);
	}

	// IRewardable interface
	public LevelReward[] GetReward()
	{
		// ToArray copies the list, not the items.
		return _rewards.ToArray ();
	}
}
