/*
 * Finds the object's IRecyclable component in Start. When recycled, it shelves itself with the
 * manager under that component's identity before calling its recycle. OnDestroy throws unless the
 * manager allows external destruction.
 */
using UnityEngine;
using System;
public class Recycler : MonoBehaviour {

	private IRecyclable recyclable_component;

	void Start () {
		MonoBehaviour[] behaviours = gameObject.GetComponents<MonoBehaviour>();
		foreach (MonoBehaviour bm in behaviours) {
			if(bm is IRecyclable){
				recyclable_component = bm as IRecyclable;
			}
		}
	}

	internal void recycle_this_object()
	{
		RecycleManager.instance.shelf_object(recyclable_component.recycler_identity, this);
		recyclable_component.recycle();
	}

	void OnDestroy()
	{
		if(!RecycleManager.instance.allow_external_destruction)
		{
			throw new Exception("You are not allowed to destroy recyclable objects manually!");
		}
	}

}
