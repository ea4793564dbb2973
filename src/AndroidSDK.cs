using UnityEngine;

public class AndroidSDK : MonoBehaviour
{
    AndroidJavaClass jc = null;
    AndroidJavaObject androidInstance = null;

    void Start()
    {

    }

    public void LoadAD()
    {
        androidInstance.Call("LoadAD");
    }

    public void PlayAD()
    {
        androidInstance.Call("PlayAD");
    }
   
}
