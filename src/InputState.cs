/*
 * A player controller state whose only per-frame work is to run the controller's keyboard input
 * processing. UpdateState always returns false.
 */
using UnityEngine;
using PofyTools;

public class InputState : PofyTools.StateObject <PlayerController>{
	public InputState (){
		InitializeState ();
	}

	public InputState ( PlayerController co ){
		_controlledObject = co;
		InitializeState ();
	}

	public override void InitializeState (){
		base.InitializeState ();

		_hasUpdate = true;
	}

	public override bool UpdateState (){
		_controlledObject.ProccessKeyboardInput ();
		return false;
	}
}
