/*
 * Forwards push-notification calls to the current Android activity through Unity's Java bridge.
 * The activity is looked up once from the UnityPlayer class and cached. The alias and device-token
 * calls then reach it by method name.
 */
using UnityEngine;

public class JPushForUnity
{
	//设置是否打印log
	public const bool EnableLog = true;
	
	private static AndroidJavaObject _javaObject;

	private static AndroidJavaClass jc = null;
	/// <summary>
	/// Lazily fetches currentActivity on first use. Every later call reuses the cached object, so
	/// the lookup runs at most once per process.
	/// </summary>
	private static AndroidJavaObject javaObject
	{
		get
		{
			if(_javaObject == null)
			{
				jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				_javaObject = jc.GetStatic<AndroidJavaObject>("currentActivity");
			}
			return _javaObject;
		}
	}
	
	public static void SetAlias(string alias)
	{
		Debug.Log("set alias:" + alias);
		javaObject.Call("SetJPushAlias",alias);
	}
	
	/// <summary>
	/// Asks the activity to run GetDeviceToken, then returns whatever PlayerPrefs holds under
	/// AndroidPasuedoID at that moment. The read does not wait on anything the Java side may do
	/// afterwards.
	/// </summary>
	public static string GetDeviceToken()
	{
		
		javaObject.Call("GetDeviceToken");
		string tolen = PlayerPrefs.GetString("AndroidPasuedoID");
		Debug.Log("AndroidPasuedoID:"+tolen);
		return tolen;
	}
	
}
