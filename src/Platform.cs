/*
 * Static helpers for device setup and platform services: quality and resource fallbacks per
 * platform, screen-ratio classification, achievement reporting, frame rate, and opening links or
 * native dialogs. Native functions are imported from __Internal and called only on an iPhone
 * player. Other platforms fall back to Unity calls or do nothing.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;
using Random = UnityEngine.Random;

public class Platform
{
	private static UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform gc = new UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform();
    static System.Action<bool> fv;

	public enum Quality
	{
		NOT_SET,	
		LOW,
		MEDIUM,
		HIGH
	}

	public static Quality quality {get; private set; }

	private static Platform _instance = null;
	public static Platform sharedPlatform
	{
		get{
			if(_instance == null)
			{
				_instance = new Platform();

			}

			return _instance;
		}
	}

	public static void PostAchievement(string achPlatfromId , int progress)
	{

		if(!Application.isEditor){


			// Outside the editor, a new achievement is created with percentCompleted set to 100
			// and reported with an empty result callback.
			UnityEngine.SocialPlatforms.IAchievement ach = gc.CreateAchievement();
			ach.percentCompleted = 100;
			ach.id = achPlatfromId;
			ach.ReportProgress((bool result)=>{/*some handler here if needed*/});
		}
	}

	public enum ScreenRatio
	{
		RATIO_16X9 = 0,
		RATIO_4X3  = 1,
		RATIO_3X2  = 2,
	}
	
	public static ScreenRatio  GetScreenRatio()
	{
		// Width over height picks the listed ratio within 0.1. For example, 1024x768 gives 1.33,
		// so 4X3; 960x640 gives 1.5, so 3X2. 1136x640 gives 1.78 and matches neither, so it falls
		// to 16X9, as does any portrait screen.
		float currentRatio = ((float)Screen.width)/((float)Screen.height);
		
		if( Mathf.Abs(currentRatio - 1.3f ) < 0.1f )
		{
			return ScreenRatio.RATIO_4X3;
		}
		else if(Mathf.Abs(currentRatio - 3f/2f ) < 0.1f )
		{
			return ScreenRatio.RATIO_3X2;
		}
		else
		{
			return ScreenRatio.RATIO_16X9;
		}
	}

	public static void SetPlatform()
	{
		// Quality is reset before the platform checks; in this method only the editor branch
		// assigns it, setting HIGH after registering the resource fallback options.
		quality = Quality.NOT_SET;//forcing reselect
		if(Application.isEditor)
		{
			ResourceManager.AddFallBackOption("IPHONE4");
			ResourceManager.AddFallBackOption("IPAD");
			ResourceManager.AddFallBackOption("UNIVERSAL");
			ResourceManager.AddFallBackOption("IPAD3");
			quality = Quality.HIGH;
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			SetupIphone();
		}

	}

	private static void SetupIphone()
	{
	}



	public static int DesiredFrameRate()
	{
		return 60;
	}

	public static void OpenLink(string link)
	{
		Application.OpenURL(link);
	}

	/// <summary>
	/// __Internal binds to native code linked into the iOS app itself, which is why the wrappers
	/// below call these functions only on an iPhone player and otherwise open the web link or do
	/// nothing.
	/// </summary>
	[DllImport ("__Internal")]
	private static extern void LBOpenFacebook(string fbAppLink, string fbWebLink);
	
	public static void OpenFacebook(string fbAppLink, string fbWebLink)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			LBOpenFacebook(fbAppLink, fbWebLink);
		}
		else
		{
			Application.OpenURL(fbWebLink);
		}
	}	
	

	
	[DllImport ("__Internal")]
	private static extern void LBChartboostShowAtLocation(string location);
	
	[DllImport ("__Internal")]
	private static extern void LBChartboostShowMoreGames();
	
	[DllImport ("__Internal")]
	private static extern void LBInitChartBoostWithUniyResponseObjectName(string unityObjectName , string methodName);
	
	[DllImport ("__Internal")]
	private static extern void LBChartboostBlockAds();
	
	[DllImport ("__Internal")]
	private static extern void LBChartboostAllowAds();


	[DllImport ("__Internal")]
	private static extern void LBInitApirater();
	
	[DllImport ("__Internal")]
	private static extern void LBAppiraterShowDialog();
	public static void RateApp()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			LBAppiraterShowDialog();
		}
	}

    [DllImport("__Internal")]
    private static extern void LBInitPlugin();
}
