/*
 * Applies a sticker to this renderer at start, then removes the component. An id containing ';' is
 * split, and one entry is picked at random.
 */
using System;
using UnityEngine;

[AddComponentMenu("Atlas Stuff/Select sticker on start")]
public class SelectStickerOnStart : MonoBehaviour
{
	public string sticker_id;

	void Start() 
	{
		// A ';' at index 0 does not count, so such an id is used whole.
		if(sticker_id.IndexOf(';') > 0)
		{
			var available = sticker_id.Split(';');
			 
			Texer.enforce(GetComponent<Renderer>(), available.GetRandom());
		}
		else
			Texer.enforce(GetComponent<Renderer>(), sticker_id);
		
		GameObject.Destroy(this);
	}
}
