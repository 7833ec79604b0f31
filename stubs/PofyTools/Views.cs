// Stand-in for the outside UI/state toolkit (PofyTools): panels, button views and the floating screen info.
using UnityEngine;
using UnityEngine.UI;
using PofyTools.Pool;

namespace PofyTools
{
	/// <summary>A StateableActor shown by Open and hidden by Close.</summary>
	public class Panel : StateableActor
	{
		public virtual void Open() { gameObject.SetActive(true); }
		public virtual void Close() { gameObject.SetActive(false); }
	}

	/// <summary>Wires the Button on its object to OnClick while subscribed: subscribes in Start, unsubscribes
	/// in OnDestroy.</summary>
	[RequireComponent(typeof(Button))]
	public class ButtonView : MonoBehaviour, ISubscribable
	{
		Button _button;
		bool _isSubscribed;

		public bool isSubscribed { get { return _isSubscribed; } }

		protected virtual void Awake() { _button = GetComponent<Button>(); }
		protected virtual void Start() { Subscribe(); }
		protected virtual void OnDestroy() { Unsubscribe(); }
		protected virtual void OnClick() { }

		public virtual bool Subscribe()
		{
			if (_isSubscribed) return false;
			if (_button == null) _button = GetComponent<Button>();
			_button.onClick.AddListener(OnClick);
			_isSubscribed = true;
			return true;
		}

		public virtual bool Unsubscribe()
		{
			if (!_isSubscribed) return false;
			if (_button != null) _button.onClick.RemoveListener(OnClick);
			_isSubscribed = false;
			return true;
		}
	}

	/// <summary>A pooled message (the Text on it or its children) shown at a transform's screen point for
	/// duration seconds, following the transform when asked, then freed back to its pool.</summary>
	public class ScreenInfo : MonoBehaviour, IPoolable<ScreenInfo>
	{
		public float duration = 1f;
		Transform _target;
		bool _follow;
		float _timer;

		public Pool<ScreenInfo> pool { get; set; }

		public void ResetFromPool() { gameObject.SetActive(true); }

		public void ResetFromPool(string message, Color color, Transform parent, bool follow)
		{
			ResetFromPool();
			Text label = GetComponentInChildren<Text>(true);
			label.text = message;
			label.color = color;
			_target = parent;
			_follow = follow;
			_timer = duration;
			Place();
		}

		void Update()
		{
			if (_follow) Place();
			_timer -= Time.deltaTime;
			if (_timer <= 0f) Free();
		}

		void Place()
		{
			if (_target == null) return;
			Camera cam = Camera.main;
			transform.position = cam != null ? cam.WorldToScreenPoint(_target.position) : _target.position;
		}

		public void Free()
		{
			if (pool != null) pool.Free(this);
			else gameObject.SetActive(false);
		}
	}
}
