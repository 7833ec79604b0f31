/*
 * Assigns a random sticker to this renderer at start, passing min and max through to Texer.
 */
using System;
using UnityEngine;

[AddComponentMenu("Atlas Stuff/Random Sticker")]
public class RandomSticker : MonoBehaviour
{
	public int min;
	public int max = int.MaxValue;
	
	void Start() 
	{
		Texer.enforce_random(GetComponent<Renderer>(), min, max);
	}
}
