using UnityEngine;
using System.Reflection;

[AddComponentMenu("HUD/Relayers/Toggle Relayer")]
public class ToggleRelayer : MonoBehaviour {
	
	public MonoBehaviour target_object;
	public string call_this;

	/// <summary>
	/// Calls the public method named by call_this on the target.
	/// </summary>
	public void execute(bool state)
	{
		if(target_object){
			object[] param = {(state)};
			target_object.GetType().GetMethod(call_this).Invoke(target_object, param);
		}
	}
}
