using UnityEngine;

public class FlurryManager : MonoBehaviour {

    public string flurryKey;

    void Start () {
      DontDestroyOnLoad(gameObject);
        #if UNITY_ANDROID
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activityObject = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject objFlurryBuilder = new AndroidJavaObject("com.flurry.android.FlurryAgent$Builder");
            objFlurryBuilder = objFlurryBuilder.Call<AndroidJavaObject>("withLogEnabled", true);
            objFlurryBuilder.Call ("build", activityObject, flurryKey);
        #endif
    }
}
