/*
 * Shows the selected location's icon and fades it in each time the selection changes.
 * LocationIconView listens for locationSelected and swaps the sprite. It then restarts its
 * IconFadeState by removing it from the state stack it inherits and adding it back. IconFadeState
 * raises the icon's alpha from 0 to 1 over fadeDuration seconds and makes the icon fully opaque
 * when it exits.
 */
using UnityEngine;
using UnityEngine.UI;
using DortadexTools;
using System.Collections.Generic;

public class LocationIconView : StateableActor 
{

	[Header("Images")]
	public Image background;
	public Image icon;
	public Image socket;

	public IconFadeState fadeState;

	[Header("Fade Parameters")]
	public float fadeDuration = 1.0f;

	protected override void Start ()
	{
		base.Start ();
		// Applies the saved selection once at start, because the event only reports later changes.
		OnLocationSelected(PersistantData.Data.selectedLocation);
	}
	
	#region ISubscribable implementation
	public override bool Subscribe ()
	{
		if (base.Subscribe())
		{
			GlobalEventManager.Events.locationSelected += OnLocationSelected;
			return true;
		}
		return false;
	}
	public override bool Unsubscribe ()
	{
		if (base.Unsubscribe())
		{
			GlobalEventManager.Events.locationSelected -= OnLocationSelected;
			return true;
		}
		return false;
	}
	#endregion

	private void OnLocationSelected(string locationId)
	{
		// Removing the state first means AddState below enters it anew, so a selection made during
		// a running fade restarts it from transparent.
		RemoveState(fadeState);

		// The EMPTY sprite is set first, so an id with no icon shows that placeholder rather than
		// the previous location's icon.
		Sprite locationIcon = UIResourceManager.Resources.locations["EMPTY"];
		icon.sprite = locationIcon;

		if (UIResourceManager.Resources.locations.TryGetValue(locationId, out locationIcon))
		{
			icon.sprite = locationIcon;
		}

		AddState(fadeState);
	}

	#region implemented abstract members of StateableActor

	public override void ConstructAvailableStates ()
	{
		fadeState = new IconFadeState(this);


	}

	public override void InitializeStateStack ()
	{
		_stateStack = new List<IState>(1);
	}
	#endregion
}


public class IconFadeState : StateObject<LocationIconView>
{
	private Color _iconColor;
	
	private float _duration;
	private float _timer;
	
	public IconFadeState()
	{
		InitializeState();
	}
	
	public IconFadeState(LocationIconView co)
	{
		_controlledObject = co;
		
		InitializeState();
	}
	
	#region implemented abstract members of StateObject
	
	public override void InitializeState()
	{
		_hasUpdate = true;
	}
	
	public override void EnterState()
	{
		_duration = _controlledObject.fadeDuration;
		_timer = _duration;
		_iconColor = new Color(1f, 1f, 1f, 0f);
		_controlledObject.icon.color = _iconColor;
	}
	
	public override bool	UpdateState()
	{
		// Uses unscaled time, so the fade still runs when the game's time scale is zero.
		_timer -= Time.unscaledDeltaTime;
		
		if (_timer < 0)
		{
			_timer = 0.0f;
		}
		
		// Example with fadeDuration 1: after 0.25 s the timer is 0.75 and alpha is 0.25. Once the
		// timer is clamped to 0, alpha is exactly 1.
		var alpha = 1.0f - _timer / _duration;
		
		_iconColor.a = alpha;
		
		_controlledObject.icon.color = _iconColor;
		
		if (_timer <= 0)
		{
			return true;
		}
		
		return false;
	}

	public override void ExitState()
	{
		// Leaves the icon fully opaque even when the state is removed before the fade finishes.
		_iconColor.a = 1.0f;
		_controlledObject.icon.color = _iconColor;
	}
	#endregion
}
