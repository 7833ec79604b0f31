/*
 * Forwards a float through reflection to the target's public method named call_this, and does
 * nothing when no target is set.
 */
using UnityEngine;
using System.Reflection;

[AddComponentMenu("HUD/Relayers/Slider Relayer")]
public class SliderRelayer : MonoBehaviour 
{
	public MonoBehaviour target_object;
	public string call_this;
	
	public void execute(float val)
	{
		if(target_object){
			object[] param = {(val)};
			target_object.GetType().GetMethod(call_this).Invoke(target_object, param);
		}
	}
	
}
