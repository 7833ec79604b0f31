/*
 * Applies the named sticker to this object's renderer through Texer each time Space is pressed.
 */
using UnityEngine;

public class DelayedTexerTest : MonoBehaviour
{
	public string sticker_identifier;

	void Start ()
	{
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Space))
			_action();
	}
	
	void _action()
	{
		Texer.enforce(this.GetComponent<Renderer>() as MeshRenderer, sticker_identifier);
	}
}
