/*
 * Keeps a Text label set to the localized title of the selected location. It reads the saved
 * selection at start and follows locationSelected after that. The _isSubscribed flag stops the
 * handler from being added twice or removed when it is not attached.
 */
using UnityEngine;
using UnityEngine.UI;
using DortadexTools;

[RequireComponent(typeof(Text))]
public class LocationLabelView : MonoBehaviour, ISubscribable
{
	#region ISubscribable implementation
	private Text _label;
	protected bool _isSubscribed;	
	
	public bool Subscribe ()
	{	
		if (!_isSubscribed)
		{
			GlobalEventManager.Events.locationSelected += OnLocationSelected;
			
			_isSubscribed = true;
			
			return true;
		}
		return false;
	}
	
	public bool Unsubscribe ()
	{
		if (_isSubscribed)
		{
			GlobalEventManager.Events.locationSelected -= OnLocationSelected;
			
			_isSubscribed = false;
			
			return true;
		}
		return false;
	}
	
	public bool isSubscribed
	{
		get
		{
			return _isSubscribed;
		}
	}
	#endregion
	
	protected virtual void OnDestroy()
	{
		if (_isSubscribed)
		{
			Unsubscribe();
		}
	}

	void Awake()
	{
		_label = GetComponent<Text>();
	}

	void Start()
	{
		Subscribe();
		OnLocationSelected(PersistantData.Data.selectedLocation);
	}

	public void OnLocationSelected(string location)
	{
		// Looks the id up in the campaign's locationDictionary and localizes that entry's title.
		_label.text = Locales.get(Campaign.instance.locationDictionary[location].title);
	}
}
