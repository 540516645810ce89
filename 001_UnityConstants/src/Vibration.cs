using UnityEngine;

public static class Vibration{

	public static AndroidJavaClass unityPlayer = isAndroid() ? new AndroidJavaClass("com.unity3d.player.UnityPlayer") : null;
	public static AndroidJavaObject currentActivity = isAndroid() ? unityPlayer.GetStatic<AndroidJavaObject>("currentActivity") : null;
	public static AndroidJavaObject vibrator = isAndroid() ? currentActivity.Call<AndroidJavaObject>("getSystemService", "vibrator") : null;
	private const long DEFAULT_VIBRATION = 200L;

	public static void Vibrate()
	{
		if(isAndroid())
		{
			vibrator.Call("vibrate",DEFAULT_VIBRATION);
		}
		else
			Handheld.Vibrate();
	}

	public static void Vibrate(long milliseconds)
	{
		if(isAndroid())
		{
			vibrator.Call("vibrate",milliseconds);
		}
		else
			Handheld.Vibrate();
	}

	public static void Vibrate(long[] pattern, bool repeat)
	{
		if(isAndroid())
		{
			vibrator.Call("vibrate",pattern,repeat?0:-1);
		}
		else
			Handheld.Vibrate();
	}

	public static void Cancel()
	{
		if(isAndroid())
		vibrator.Call("cancel");
	}

	private static bool isAndroid()
	{
#if UNITY_ANDROID && !UNITY_EDITOR
		return true;
#else
		return false;
#endif
	}
}
