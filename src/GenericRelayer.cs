using UnityEngine;

//Usage : Put this component on a HUD button,and setup it's property values in object that you want to recieve events from your HUD
//You need to specify the object to invoke your method on, and name of the method. You can also specified one int parameter that your method will recieve when event is invoked.
[AddComponentMenu("HUD/Relayers/Generic Relayer")]
public class GenericRelayer : MonoBehaviour 
{
	public GameObject target_object;
	public string call_this;
	public int param;

	private void execute()
	{
		if(target_object){			
			target_object.SendMessage(call_this,param);
		}
	}
	
}
