using UnityEngine;
using System.Reflection;

[AddComponentMenu("HUD/Relayers/Toggle Relayer")]
public class ToggleRelayer : MonoBehaviour {
	
	public MonoBehaviour target_object;
	public string call_this;

	/// <summary>
	/// Calls a fixed method name on the target, whatever call_this holds.
	/// </summary>
	public void execute(bool state)
	{
		if(target_object){
			object[] param = {(state)};
			target_object.GetType().GetMethod("notificationToggle").Invoke(target_object, param);
		}
	}
}
