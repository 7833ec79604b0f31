using System;
using UnityEngine;
using LTGui;

[AddComponentMenu("HUD/Relayers/Relay To Object By Name")]
public class NamedObjectRelayer : MonoBehaviour
{	
	public string object_name;
	public string call_this;
	public int param;

	/// <summary>
	/// The lookup is retried while null, so a target created later is still found.
	/// </summary>
	private GameObject _target_object = null; //name is slow, don't want to use it every time.

	private void execute()
	{
		if(_target_object == null){
			_target_object = GameObject.Find(object_name);
		}

		if(_target_object){			
			_target_object.SendMessage(call_this,param);
		}
	}
}
