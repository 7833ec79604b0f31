using UnityEngine;

/// <summary>
/// Parallax calculator component.
/// <para>Usage: Put this as a component to a gameObject.
/// In the inspector window you will have options
/// available. One of the options is the depth which
/// you can enter a float value for or you can have the
/// depth imported from the gameObject's z position.</para>
/// </summary>
[AddComponentMenu("Parallax Controller")]
public class OldParallax : MonoBehaviour
{
	/// <summary>
	/// Depth of the gameObject. This is replaced with
	/// the gameObject's z position accoring to the
	/// depth_from_z boolean value. If depth_from_z
	/// is true, this is replaced at the Start() of the
	/// gamepaly.
	/// <p> if depth_from_z==false, the value should be
	/// set in Unity's editor.</p>
	/// </summary>
	public float depth;
	
	/// <summary>
	/// This value determines if the depth is replaced
	/// with the gameObject's z position at the Start()
	/// </summary>
	public bool depth_from_z;
	
	/// <summary>
	/// Camera variable for the gameObject to be used for
	/// calculating the x position on the game.
	/// </summary>
	internal Camera cam;
	
	public bool animate_offset;
	public Vector2 delta_offset;
	
	/// <summary>
	/// Start() is called on initialization.
	/// <para>It gets a reference to the camera in the
	/// scene and if the depth_from_z boolean value is true
	/// updates the depth with the objects z position.</para>
	/// </summary>
	void Start()
	{
		if(depth_from_z)
			depth = transform.position.z;
		
		cam = Camera.main;
	}
	
	/// <summary>
	/// Depth at which the parallax modifier reaches 1.
	/// </summary>
	float max_depth {
		get{
			return 150;
		}
	}
	
	/// <summary>
	/// A signed square-root falloff: a depth of 37.5 gives 0.5, and -150 gives -1.
	/// </summary>
	float modifier {
		get{
			var raw = depth/max_depth;
			var sign = Mathf.Sign(raw);
			var abs = Mathf.Abs(raw);
			return sign*Mathf.Sqrt(abs);
		}	
	}
	
	void Update()
	{
		// Reading .material makes a per-renderer material instance, so the scroll does not affect
		// other objects.
		if(animate_offset)
			GetComponent<Renderer>().material.mainTextureOffset = GetComponent<Renderer>().material.mainTextureOffset + delta_offset*Time.deltaTime;
		
		// The camera is re-read every frame, so camera swaps are picked up.
		cam = Camera.main;
		if(cam == null)
			return;

		// Parallax applies only to an orthographic camera.
		if(!cam.orthographic)
			return;
		var oldpos = transform.position;
		// Only x is changed. The object follows the camera at modifier times its x, so a depth of
		// 0 stays at x 0.
		oldpos.x = cam.transform.position.x*modifier;
		transform.position = oldpos;
	}	
}
