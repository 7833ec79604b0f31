/*
 * Shows a scrollable achievements list and hides it again when the exit button is tapped or
 * clicked. The screen is made on demand from the "achievements_screen" resource prefab, and its
 * Awake stacks the plates and starts hidden. Show turns it on and can open sharing for one plate.
 * Update reads the mouse in the editor and touches elsewhere. On touch, a single tracked finger
 * both drags the list and decides whether a release counts as a tap on the exit button.
 */
using UnityEngine;
using System;

public class AchievementsScreen : MonoBehaviour
{
	private static AchievementsScreen _instance = null;
	public static AchievementsScreen instance
	{
		get
		{
			// Created lazily: Instantiate runs Awake, which sets _instance, and Create then sets
			// it again from the new object's component.
			if(_instance == null)
			{
				Create();
				Debug.Log("instance is: "+_instance);
			}
			return(_instance);
		}
		private set
		{}
	}

	private static void Create()
	{
		var prefab = ResourceManager.get_resource("achievements_screen") as GameObject;
		var instantiated = (GameObject)GameObject.Instantiate(prefab);
		instantiated.transform.position = Vector3.zero;
		_instance = instantiated.GetComponent<AchievementsScreen>();
	}

	public GameObject list;
	public GameObject header;

	public AchievementPlate[] achievementsList;

	public float itemYStep = 150;
	public float listYMax = 4690;

	public Camera myCamera;

	Vector3 listStart;
	Transform listTransform;
	Vector3 hudCamPos;
	public float scrollTreshold = 20;

	Vector3 originalCamPos;
	bool camPosSet;

	public GameObject exitButton;

	private int fingerId = int.MaxValue;
	float listYStart;
	GameObject hitObject;

	public Vector3 messageDialogPos_3X2;
	public Vector3 messageDialogPos_4X3;
	public Vector3 messageDialogPos_16X9;

	/// <summary>
	/// Plates are stacked downward from the list's start y, each itemYStep lower. With a start of 0
	/// and a step of 150, they sit at 0, -150 and -300. The screen then hides until Show is called.
	/// </summary>
	private void Awake()
	{
		_instance = this;

		listTransform = list.transform;
		listStart = listTransform.localPosition;

		float y = listStart.y;
		foreach(AchievementPlate achievement in achievementsList)
		{
			achievement.gameObject.transform.localPosition = new Vector3(0,y,0);
			y -= itemYStep;
		}

		Hide();
	}

	private void OnDestroy()
	{
		Debug.Log("destroying!");
		instance = null;
	}

	void Update () 
	{
		if(Application.isEditor)
			MouseInput();
		else
			TouchInput();
	}

	void MouseInput()
	{
			if(Input.GetMouseButtonDown(0))
			{
				GameObject hit = ObjectFromTouchPos(Input.mousePosition);
				if(hit == exitButton)
				{
					Hide();
				}	
			}
	}

	void TouchInput()
	{
		// A fingerId of int.MaxValue means no finger is tracked, so the next Began touch is
		// captured.
		if(fingerId != int.MaxValue)
		{
			if(Input.touchCount > 0)
			{
				foreach (Touch touch in Input.touches) 
				{
					if(touch.phase == TouchPhase.Moved && touch.fingerId == fingerId)
					{	
						// The list scrolls up only while below listYMax, and down only while at or
						// above its start y.
						if( (listTransform.localPosition.y < listYMax && touch.deltaPosition.y>0) ||
							(listTransform.localPosition.y >= listStart.y && touch.deltaPosition.y<0))
						{
							listTransform.localPosition = new Vector3(listTransform.localPosition.x, listTransform.localPosition.y+touch.deltaPosition.y, listTransform.localPosition.z);
							if(hitObject != null)
							{
								// A drag longer than scrollTreshold cancels the tap. For example,
								// with a threshold of 20, moving from y 100 to 125 clears
								// hitObject.
								if(Mathf.Abs(listTransform.localPosition.y-listYStart) > scrollTreshold)
								{
									hitObject = null;
								}
							}
						}
					}
					else if (touch.phase == TouchPhase.Canceled && touch.fingerId == fingerId)
					{
						fingerId = int.MaxValue;
					}
					else if (touch.phase == TouchPhase.Ended && touch.fingerId == fingerId)
					{
						fingerId = int.MaxValue;
						GameObject hit = ObjectFromTouchPos(touch.position);
						// Hides only when the finger both pressed and released on the exit button
						// without scrolling too far.
						if(hit != null && hit == hitObject && hit == exitButton)
							Hide();
					}
				}
			}
		}
		else
		{
			if(Input.touchCount > 0)
			{
				for (int i = 0; i < Input.touchCount; i++)
				{
					Touch touch = Input.GetTouch(i);
					// If several touches begin in the same frame, the last one in the loop is the
					// one tracked.
					if(touch.phase == TouchPhase.Began)
					{
						fingerId = touch.fingerId;
						hitObject = ObjectFromTouchPos(touch.position);
						listYStart = listTransform.localPosition.y;
					}
				}
			}
		}
	}

	/// <summary>
	/// Casts a ray from myCamera through the screen point and returns the hit collider's
	/// GameObject, or null.
	/// </summary>
	GameObject ObjectFromTouchPos(Vector2 toucpos)
	{
		Ray ray = myCamera.ScreenPointToRay(new Vector3(toucpos.x,toucpos.y,0));
		RaycastHit hit;
		return Physics.Raycast(ray, out hit) ? hit.collider.gameObject : null;
	}

	public void Show()
	{
		GlobalEventManager.Events.requestDialog(string.Empty, DialogView.Type.Confirm, null);

		gameObject.SetActiveRecursively(true);
		header.SetActiveRecursively(true);

		string sharingAchievement = string.Empty;
		// The flag is consumed here, so the stored sharingAchId is used only on the first Show
		// after it was set.
		if(PersistantData.Data.goToAchievements)
		{
			PersistantData.Data.goToAchievements = false;
			sharingAchievement = PlayerPrefs.GetString("sharingAchId");
		}

		list.SetActive(true);
		foreach(AchievementPlate achievement in achievementsList)
		{
			achievement.Show();
			// An empty id never matches, so no plate shares. Otherwise the plate whose GameObject
			// name equals the id also runs Share.
			if(sharingAchievement.Length > 0 && achievement.gameObject.name == sharingAchievement)
			{
				achievement.Share();
			}
		}
	}

	public void Hide()
	{
		gameObject.SetActiveRecursively(false);
	}

	public void MessageCallback(object param)
	{
		int result = (int)param;

		Debug.Log("called back with: "+result);
	}


}
