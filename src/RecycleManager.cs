/*
 * Keeps per-identity lists of shelved Recycler handles, reached through a static instance that is
 * set in Start. It also holds the flag that decides whether Recycler objects may be destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
public class RecycleManager : MonoBehaviour {

	private static RecycleManager _instance;
	public static RecycleManager instance {
		get {
			return _instance;
		}
	}

	void Start () {
		_instance = this;
	}

	Dictionary<string, List<Recycler> > _pool = new Dictionary<string, List<Recycler>>();

	/// <summary>
	/// The bucket is made on its first use.
	/// </summary>
	internal void shelf_object(string bucket_id, Recycler handle)
	{
		if(!_pool.ContainsKey(bucket_id))
			_pool[bucket_id] = new List<Recycler>();
		_pool[bucket_id].Add (handle);
	}

	internal void destroy_shelved_object(string bucket_id, Recycler to_remove)
	{
	}

	public bool allow_external_destruction  { get; set; }

}
