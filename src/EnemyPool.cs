using UnityEngine;
using System.Collections;
using System.Collections.Generic;


//singletone,temporize
public class EnemyPool : MonoBehaviour {

	private static EnemyPool _instance;
	public static EnemyPool instance {
		get {
			return EnemyPool._instance;
		}
	}

	/// <summary>
	/// Buckets must exist for every enemy prefab before the pool is used, or lookups throw on
	/// unknown ids.
	/// </summary>
	void Start () {

		EnemyPool._instance = this;
		foreach (EnemyDefinition def in Definitions.all_enemies) {
			inactive_bucket[def.prefab_id] = new Queue<GameObject>();
		}




	}


	public void on_enemy_became_inactive(Enemy e)
	{
		inactive_bucket[e.definition.prefab_id].Enqueue(e.gameObject);
	}


	private Dictionary<string, Queue<GameObject> > inactive_bucket = new Dictionary<string, Queue<GameObject>>();

	/// <summary>
	/// Reuses an inactive enemy when one is queued, moved to x on the tray; otherwise a new one is
	/// placed there.
	/// </summary>
	public GameObject instantiate_enemy(EnemyDefinition definition, float x)
	{
		Queue<GameObject> bucket = inactive_bucket[definition.prefab_id];
		GameObject result = bucket.Count > 0 ? bucket.Dequeue() : null;
		if(result == null){ //need to create one
			result = spawn_new_enemy(definition, x);
		}
		else
			result.AddToTray(x);

		return result;
	}

	GameObject spawn_new_enemy(EnemyDefinition definition, float init_x){
		GameObject prefab = ResourceManager.get_resource(definition.prefab_id, ResType.prefab) as GameObject;
		return Level.current.instantiate_to_tray(prefab, init_x, 0);

	}

}
