/*
 * Lazily creates one shared instance: the iOS subclass on iPhone players and the base class on
 * every other platform, whose PostEvent does nothing.
 */
using UnityEngine;

public class Flurry {

	protected static Flurry instance = null;

	public static Flurry sharedFlurry{
		get{
			if(instance == null)
			{
				if(Application.platform == RuntimePlatform.IPhonePlayer)
				{
					instance	= new Flurry_ios();

				}
				else if(Application.isEditor){
					instance = new Flurry();
				}
				else
				{
					instance	= new Flurry();
				}
			}
			
			return instance;
		}

		protected set	{}
	}

	public virtual void PostEvent(string eventName)
	{
		return;
	}
}

public class Flurry_ios: Flurry{


}
