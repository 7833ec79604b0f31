/*
 * When HUD_execute runs, shifts the tracked camera rig along x by move_by scaled by frame time.
 */
using UnityEngine;

/// <summary>
/// Camera reimplementation button.
/// </summary>
public class CamButton : MonoBehaviour
{
	public float move_by;
	
	private void HUD_execute() 
	{
		TestCamControl.instance.move(new Vector3(move_by
		                                         * Time.deltaTime,0,0));
	}
}
