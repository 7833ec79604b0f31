using UnityEngine;
using System.Collections;
using System.Collections.Generic;
//singletone,temporize
public class FXPool : MonoBehaviour {

	private static FXPool _instance;
	public static FXPool instance{
		get{
			return _instance;
		}
	}

	/// <summary>
	/// One queue per effect id is created at start; lookups before Start or with an unknown id
	/// throw.
	/// </summary>
	void Start () {
		_instance = this;
		foreach (FXDefinition def in Definitions.all_effects) {
			inactive_bucket[def.id] = new Queue<GameObject>();
		}

	}

	private Dictionary<string, Queue<GameObject> > inactive_bucket = new Dictionary<string, Queue<GameObject>>();

	/// <summary>
	/// Hands out a waiting effect, or makes a new one from the definition's prefab when none waits.
	/// </summary>
	public GameObject get_effect(FXDefinition fx)
	{
		Queue<GameObject> bucket = inactive_bucket[fx.id];
		return bucket.Count > 0 ? bucket.Dequeue () : (GameObject)Instantiate(ResourceManager.get_resource(fx.prefab_id, ResType.prefab));
	}

}
