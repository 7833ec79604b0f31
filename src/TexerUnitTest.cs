/*
 * Schedules its empty _list method to run half a second after Start.
 */
using UnityEngine;

public class TexerUnitTest : MonoBehaviour 
{
	void Start () 
	{
		Invoke("_list",0.5f);
	}

	void _list()
	{
	}
}
