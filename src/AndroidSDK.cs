/*
 * Forwards ad load and play requests from Unity to methods on the current Android activity, found
 * once when the component starts.
 */
using UnityEngine;

public class AndroidSDK : MonoBehaviour
{
    AndroidJavaClass jc = null;
    AndroidJavaObject androidInstance = null;

    void Start()
    {
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        androidInstance = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public void LoadAD()
    {
        // Needs Start to have run first, since androidInstance stays null until then.
        androidInstance.Call("LoadAD");
    }

    public void PlayAD()
    {
        androidInstance.Call("PlayAD");
    }
   
}
