/*
 * While this state is on the revive screen's stack, it checks every frameInterval-th frame (60 by
 * default) whether an ad video is available. When one is, it switches the screen to the video
 * offer and returns true.
 */
using UnityEngine;
using PofyTools;

public class PullRewardVideoState : PofyTools.StateObject <ReviveScreenView>{
	public int frameInterval = 60;
	public PullRewardVideoState (){
		InitializeState ();
	}
	
	public PullRewardVideoState ( ReviveScreenView co ){
		_controlledObject = co;
		InitializeState ();
	}
	
	public override void InitializeState (){
		_hasUpdate = true;
	}
	
	public override bool UpdateState (){
		if (Time.frameCount % frameInterval == 0 && AdsProvider.instance.HasVideo ()) {
			_controlledObject.Setup (ReviveScreenView.Type.Video);
			return true;
		}
		return false;
	}
}
