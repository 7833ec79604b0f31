/*
 * Sends call_this with string_param to target_object through SendMessage, when a target is set.
 */
using UnityEngine;

public class StringRelayer : MonoBehaviour 
{
	public GameObject target_object;
	public string call_this;
	public string string_param;

	private void execute()
	{
		if(target_object){			
			target_object.SendMessage(call_this,string_param);
		}
	}
	
}
