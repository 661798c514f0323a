/*
 * Thin static wrapper over the GameAnalytics SDK. init starts the SDK, and design events are sent
 * as colon-joined IDs. Level start, complete and fail are sent as progression events under the
 * fixed names GamePlay and Level.
 */
using UnityEngine;

public static class Analytics
{

	public static void init()
	{
		GameAnalyticsSDK.GameAnalytics.Initialize ();//Initialize GA
	}

	public static void LogScreen (string screenName)
	{
		// design:screenName
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("screenName:"+screenName);//Log custom event

	}

	public static void LogEvent (string eventCategory, string eventName, float value)
	{
		// design:eventcategory:eventName, value
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent (eventCategory+":"+eventName+":"+value);//Log custom event
	}

	public static void LogLevelStart (int levelNo)
	{
		GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start,"GamePlay","Level",levelNo);//Log custom event
	}
	public static void LogLevelComplete (int levelNo)
	{
		GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete,"GamePlay","Level",levelNo);//Log custom event

	}
	public static void LogLevelFail (int levelNo)
	{
		
		GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Fail,"GamePlay","Level",levelNo);//Log custom event
	
	}

}
