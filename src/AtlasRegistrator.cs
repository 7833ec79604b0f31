/*
 * Registers each configured atlas path with Texer at start, then removes this component.
 */
using UnityEngine;

[AddComponentMenu("Atlas Stuff/Registrator")]
public class AtlasRegistrator : MonoBehaviour
{
	[SerializeField] public string[] atlas_paths;

	void Start() 
	{
		foreach(var ap in atlas_paths)
		{
			Texer.register_atlas(ap);
		}
		
		GameObject.Destroy(this);
	}
}
