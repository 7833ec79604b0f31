using System;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Serializable so each weapon's animation names and muzzle points can be set in the inspector.
/// </summary>
[Serializable]
public class WeaponAnimationSet
{
	///<summary>Weapon reference</summary>
	public WeaponDefinition weapon;

	///<summary>Animation used when the character is shooting while moving</summary>
	[SpineAnimation]
	public string[] blendShoot;

	///<summary>Animation used when the character is shooting without moving</summary>
	[SpineAnimation]
	public string[] fullShoot; 

	///<summary>Animation used when the character dies</summary>
	[SpineAnimation]
	public string fullDeath; 

	///<summary>Animation used when the character is idle</summary>
	[SpineAnimation]
	public string fullIdle; 

	///<summary>Animation used when the character is melee attacking</summary>
	[SpineAnimation]
	public string fullKick; 

	///<summary>Animation used when the character is throwing</summary>
	[SpineAnimation]
	public string fullShake; 

	///<summary>Animation used when the character is walking</summary>
	[SpineAnimation]
	public string fullWalk; 
	
	///<summary>Animation used when the character is wounded</summary>
	[SpineAnimation]
	public string fullWound; 

	///<summary>Weapon muzzle points</summary>
	public Transform[] muzzlePoints;
}
