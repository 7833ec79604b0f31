/*
 * Forwards the player controller's state hooks to it. Update calls UpdatePC, LateUpdate calls
 * LateUpdatePC and FixedUpdate calls MovementBlockerChecker, and each call's result is returned
 * unchanged.
 */
using UnityEngine;
using PofyTools;

public class OldPlayerCharacterSet : PofyTools.StateObject <PlayerController>{
	public OldPlayerCharacterSet (){
		InitializeState ();
	}

	public OldPlayerCharacterSet ( PlayerController co ){
		_controlledObject = co;
		InitializeState ();
	}

	public override void InitializeState (){
		base.InitializeState ();

		_hasUpdate = true;
	}

	public override bool UpdateState (){
		return _controlledObject.UpdatePC ();
	}

	public override bool LateUpdateState (){
		return _controlledObject.LateUpdatePC ();
	}

	public override bool FixedUpdateState (){
		return _controlledObject.MovementBlockerChecker ();
	}
}
